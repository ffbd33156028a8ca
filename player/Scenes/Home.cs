/*
 * Builds the home scene from three parts: a camera; a HomeManager root holding the preload list
 * and scene references; a View with HomeViewController carrying the world sprites, model and
 * particles; and a Canvas tagged "Canvas" with HomeUIController for the title, Play and menu
 * buttons. The manager and UI controller point at the same logo and Play objects, the manager
 * through RawImage fields and the UI through their RectTransforms.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Player.Scenes
{
	// The home screen: the salon, the model, the title, Play and the menu buttons.
	public static class Home
	{
		public static void Build()
		{
			Player.Build.Camera();

			GameObject root = Player.Build.Go("HomeManager");
			HomeManager manager = root.AddComponent<HomeManager>();
			manager.preLoadTextures = Player.Build.Preload(new[] { "Home/bg.png", "Home/safa_left.png" },
				"Home/ui_title_1.png", "Home/ui_title_2.png", "Home/home_play.png", "Home/home_model.png");

			GameObject view = Player.Build.Go("View");
			manager.viewController = view.AddComponent<HomeViewController>();
			manager.m_bg = Player.Build.Sprite("bg", view.transform);
			manager.m_safa = Player.Build.Sprite("safa", view.transform, -3.5f, -1.5f);
			// The model is an armature at (8, -0.5) with an Animator on its child "anim", and the
			// UI controller reaches it through m_modelSk.
			Bone2D.Armature model = Player.Build.Go("model", view.transform, 8, -0.5f).AddComponent<Bone2D.Armature>();
			Player.Build.Go("anim", model.transform).AddComponent<Animator>();
			manager.m_modelMat = new Material(Shader.Find("Sprites/Default"));
			manager.m_modelMat.name = "home_model";
			manager.togetherParticle = Player.Build.Particle("togetherParticle", view.transform);

			Canvas canvas = Player.Build.Canvas("Canvas");
			canvas.tag = "Canvas";
			Transform c = canvas.transform;
			HomeUIController ui = canvas.gameObject.AddComponent<HomeUIController>();
			manager.uiController = ui;
			ui.m_modelSk = model;
			// These particles sit under the world View rather than the canvas, though the UI
			// controller holds them.
			ui.logoParticle = Player.Build.Particle("logoParticle", view.transform);
			ui.playAppearParticle = Player.Build.Particle("playAppearParticle", view.transform);
			ui.m_sprayParticle = Player.Build.Particle("sprayParticle", view.transform);

			RawImage logo1 = Player.Build.RawImage("logo1", c, 0, 220, 500, 160);
			RawImage logo2 = Player.Build.RawImage("logo2", c, 0, 110, 300, 80);
			ui.logo1 = logo1.rectTransform;
			ui.logo2 = logo2.rectTransform;
			manager.m_t1 = logo1;
			manager.m_t2 = logo2;

			RawImage play = Player.Build.RawImage("btnPlay", c, 0, -120, 200, 200);
			play.gameObject.AddComponent<Button>().onClick.AddListener(ui.OnPlayButton);
			Player.Build.Ui("particle", play.transform).AddComponent<Particle2DUGUI>();
			ui.btnPlay = play.rectTransform;
			manager.m_btnPlay = play;

			ui.btn_fb = Player.Build.Anchor(Player.Build.Button("btn_fb", c, -450, 60, ui.OnFacebookClick), 0.5f, 1).GetComponent<RectTransform>();
			ui.btn_privacy = Player.Build.Anchor(Player.Build.Button("btn_privacy", c, -340, 60, ui.OnPrivacyClick), 0.5f, 1).GetComponent<RectTransform>();

			GameObject audio = Player.Build.Anchor(Player.Build.Ui("btnAudio", c, 450, 60).transform, 0.5f, 1).gameObject;
			audio.AddComponent<Image>();
			audio.AddComponent<Toggle>();
			// The audio button clicks through UITouchScale rather than a Button, with
			// m_defaultSoundConfig turned off, and its "select" RawImage child is kept as
			// btnAudioSelect.
			UITouchScale touch = audio.AddComponent<UITouchScale>();
			touch.m_defaultSoundConfig = false;
			touch.onTouchClick.AddListener(ui.OnAudioButtonClick);
			ui.btnAudio = audio.GetComponent<RectTransform>();
			ui.btnAudioSelect = Player.Build.RawImage("select", audio.transform);

			ui.btn_rateus = Player.Build.Anchor(Player.Build.Button("btn_rateus", c, -150, -100, ui.OnClickRateus), 0.5f, 0).GetComponent<RectTransform>();
			ui.btn_shop = Player.Build.Anchor(Player.Build.Button("btn_shop", c, 150, -100, ui.OnClickShop), 0.5f, 0).GetComponent<RectTransform>();
			// More games is a plain Image with MoreGameButton and no click listener added here;
			// the UI controller keeps it twice, as btn_mg and _btnMoreGame.
			GameObject moreGame = Player.Build.Anchor(Player.Build.Image("btn_mg", c, 400, -100), 0.5f, 0).gameObject;
			moreGame.AddComponent<MoreGameButton>();
			ui.btn_mg = moreGame.GetComponent<RectTransform>();
			ui._btnMoreGame = moreGame.transform;

			// Made last, the shadow is the canvas's last child, so it draws over every button made
			// before it.
			manager.adsShadow = Player.Build.Blocker("adsShadow", c).gameObject;
		}
	}
}
