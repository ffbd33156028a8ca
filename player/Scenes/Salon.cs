using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Player.Scenes
{
	// What every salon level's scene holds: the camera, the manager with its particles, the view, and the UI
	// canvas (tagged "Canvas") with the tool side bar, the second side bar, the progress bar and the menu list.
	public static class Salon
	{
		public static Transform Build(BaseSalonManager manager, BaseSalonView view, BaseSalonUI ui)
		{
			manager.viewController = view;
			manager.uiController = ui;
			manager.m_fullParticle = Player.Build.Particle("fullParticle", manager.transform);
			manager.m_partParticle = Player.Build.Particle("partParticle", manager.transform);
			return Ui(ui);
		}

		// the UI's own parts: a level with a second UI (Lv5's foot) builds that one with this alone
		public static Transform Ui(BaseSalonUI ui)
		{
			Transform c = ui.transform;
			ToolSidebar bar = Player.Build.Ui("ToolSideBar", c, 0, 0, 160, Screen.height).AddComponent<ToolSidebar>();
			Pivot(bar.transform, 0, 0.5f);
			ui.m_toolSideBar = bar;

			ui.m_sideBar2nd = (RectTransform)Player.Build.Ui("SideBar2nd", c, 160, 0, 160, Screen.height).transform;
			Pivot(ui.m_sideBar2nd, 1, 0.5f);
			ui.m_closeSprite = Resources.Load<Sprite>("UI/close");
			ui.m_okSprite = Resources.Load<Sprite>("UI/ok");
			Button close = Player.Build.Button("Close", ui.m_sideBar2nd, -80, 320, ui.HideSideBar2nd);
			ui.m_sideBar2ndClose = close.GetComponent<Image>();

			ui.m_progressBar = Player.Build.Anchor(Player.Build.Image("ProgressBar", c, 0, -50, 400, 40), 0.5f, 1).gameObject.AddComponent<ProgressBar>();
			ui.m_progressBar.m_fill = Player.Build.Image("fill", ui.m_progressBar.transform, 0, 0, 400, 40);

			MenuListController menu = Player.Build.Anchor(Player.Build.Ui("MenuList", c, -60, -60, 100, 100).transform, 1, 1).gameObject.AddComponent<MenuListController>();
			menu.m_finishBtn = Player.Build.Image("Btn_finish", menu.transform).transform;
			ui.m_menuList = menu.transform;
			return c;
		}

		// anchors a bar to a screen edge, its pivot on that edge: x 0 shows it, off by its width hides it
		static void Pivot(Transform t, float x, float y)
		{
			RectTransform rt = (RectTransform)t;
			rt.anchorMin = rt.anchorMax = rt.pivot = new Vector2(x, y);
			rt.anchoredPosition = x == 0 ? new Vector2(-rt.sizeDelta.x, 0) : new Vector2(rt.sizeDelta.x, 0);
		}

		// a drag tool in the tool side bar: an Image taking the touch, its UGUIDrag, the tool, and the child
		// "Target" the finger carries (the tool's picture), with its tip "trigger"
		public static T Tool<T>(BaseSalonUI ui, string name, float y) where T : Component
		{
			ToolSidebar bar = ui.m_toolSideBar;
			Image image = Player.Build.Image(name, bar.transform, 80, y);
			image.color = new Color(1, 1, 1, 0);
			Image target = Player.Build.Image("Target", image.transform);
			target.sprite = Resources.Load<Sprite>("Tools/" + name);
			UGUIDrag drag = image.gameObject.AddComponent<UGUIDrag>();
			drag.dragTarget = target.transform;
			drag.triggerPos = Player.Build.Go("trigger", target.transform, 0, 40).transform;
			drag.triggerRadius = 0.2f;
			T tool = image.gameObject.AddComponent<T>();
			BaseTool baseTool = tool as BaseTool;
			if (baseTool != null) baseTool.tool_default_Image = target;
			System.Array.Resize(ref bar.m_toolTransforms, bar.m_toolTransforms.Length + 1);
			bar.m_toolTransforms[bar.m_toolTransforms.Length - 1] = image.transform;
			return tool;
		}

		// the foam tool, and the rinse that takes the foam away (hidden until the foam is done; its "Normal" picture
		// shows at rest, its "Target" while dragged), both wired to the view's handlers
		public static FoamCleanTool FoamAndRinse(BaseSpaView view, float y, ScribbleCheckData points, string foamPrefab, Transform foams, out FoamTool foam)
		{
			BaseSalonUI ui = view.m_spaUI;
			FoamTool f = foam = Tool<FoamTool>(ui, "Tool_foam", y);
			f.checkData = points;
			f.foamPrefab = Resources.Load<Transform>(foamPrefab);
			f.foamAddContainer = foams;
			f.onToolStart.AddListener(() => view.OnFoamToolStart(f));
			f.onToolEnd.AddListener(view.OnFoamToolEnd);
			f.onAddProgress.AddListener(() => view.OnFoamToolProgress(f));
			f.onAddComplete.AddListener(() => view.OnFoamToolComplete(f));

			FoamCleanTool rinse = Tool<FoamCleanTool>(ui, "Tool_foamClean", y);
			rinse.foamTools = new[] { f };
			rinse.GetComponent<UGUIDrag>().dragTarget.gameObject.SetActive(false);
			Player.Build.Image("Normal", rinse.transform).sprite = Resources.Load<Sprite>("Tools/Tool_foamClean");
			rinse.onToolStart.AddListener(() => view.OnFoamCleanToolStart(rinse));
			rinse.onToolEnd.AddListener(() => view.OnFoamCleanToolEnd(rinse));
			rinse.onCleanProgress.AddListener(() => view.OnFoamCleanToolProgress(rinse));
			rinse.onCleanComplete.AddListener(() => view.OnFoamCleanToolComplete(rinse));
			rinse.gameObject.SetActive(false);
			return rinse;
		}

		// a tap tool in the tool side bar: its picture "Image" and a UITouchScale whose click runs onClick
		public static UITouchScale TapTool(BaseSalonUI ui, string name, float y, UnityAction onClick)
		{
			ToolSidebar bar = ui.m_toolSideBar;
			Image image = Player.Build.Image(name, bar.transform, 80, y);
			image.color = new Color(1, 1, 1, 0);
			Player.Build.Image("Image", image.transform).sprite = Resources.Load<Sprite>("Tools/" + name);
			UITouchScale touch = image.gameObject.AddComponent<UITouchScale>();
			if (onClick != null) touch.onTouchClick.AddListener(onClick);
			System.Array.Resize(ref bar.m_toolTransforms, bar.m_toolTransforms.Length + 1);
			bar.m_toolTransforms[bar.m_toolTransforms.Length - 1] = image.transform;
			return touch;
		}

		// icons for the second side bar, named "0", "1", ... (or from `first`), each a ToolIconButton passing itself to onClick
		public static RectTransform Icons(BaseSalonUI ui, string name, int count, UnityAction<Transform> onClick, int first = 0)
		{
			RectTransform icons = (RectTransform)Player.Build.Ui(name, ui.m_sideBar2nd, -80, 0, 160, Screen.height).transform;
			for (int i = 0; i < count; i++)
			{
				Image image = Player.Build.Image((first + i).ToString(), icons, 0, 250 - i * 110);
				image.sprite = Resources.Load<Sprite>("Icons/" + name + "/" + (first + i));
				ToolIconButton icon = image.gameObject.AddComponent<ToolIconButton>();
				icon.id = name + "_" + (first + i);
				Transform t = icon.transform;
				icon.onClickEvent.AddListener(() => onClick(t));
			}
			icons.gameObject.SetActive(false);
			return icons;
		}
	}
}
