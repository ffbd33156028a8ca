/*
 * Runs the foot stage of the level-five nail game with the same flow as the hand view: tool
 * callbacks play voice lines, bursts, ticks and finish checks. Zhijiajian icon picks set a style
 * from 1 to 5 and load sprites from the foot folders. Closing the polish popup copies its paint
 * onto one nail or all nails, and style-specific mask materials and foot-sized masks are applied.
 * It still takes its star burst from an Lv5Manager.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;


public class Lv5ViewController2 : BaseNailView
{
	public SpriteRenderer m_zhijiajian;
	/// <summary>
	/// Foot nail transforms; names must parse as 1 to 5, the index into the material arrays and the
	/// size table.
	/// </summary>
	public Transform[] m_zhijias;
	public Transform m_footModel;
	public SpriteRenderer m_cover;
	/// <summary>
	/// Per-style material arrays indexed by nail index minus one.
	/// </summary>
	public Material[] m_styleMat_1;
	public Material[] m_styleMat_2;
	public Material[] m_styleMat_3;
	public Material[] m_styleMat_4;
	public Material[] m_styleMat_5;


	private Transform m_zhijiajianTool;
	/// <summary>
	/// Current style, 1 until an icon with a number of 1 or more is picked.
	/// </summary>
	private int m_zhijianjianStyle = 1;
	private bool m_zhijiajinaHadCheckFinish;
	/// <summary>
	/// Flags for nails painted singly; all five must be set before the polish tool is ticked.
	/// </summary>
	private bool[] m_markZhijiaFinish = new bool[5];

	protected override void OnDirtyZhijiaToolStartDoOnce(Transform tool)
	{
		GameAudio.Instance.PlayVO(36);
	}

	/// <summary>
	/// Assumes BaseSalonManager.Instance is an Lv5Manager, or the cast gives null and the call
	/// throws.
	/// </summary>
	protected override void OnDirtyZhijiaToolCompleteOnce(Transform tool)
	{
		(BaseSalonManager.Instance as Lv5Manager).m_starBlinkSmall.transform.position = tool.GetComponent<CollisionTriggerTool>().currentCollider.transform.position;
		(BaseSalonManager.Instance as Lv5Manager).m_starBlinkSmall.Play();
		GameAudio.Instance.PlayToolComplete();
	}

	protected override void OnDirtyZhijiaToolComplete(Transform tool)
	{
		BaseSalonManager.Instance.ShowFullParticle();
	}

	/// <summary>
	/// Disabling the drag comes before the tick and the finish check, so the tool can't be reused.
	/// </summary>
	protected override void OnDirtyZhijiaToolBackCall(UGUIDrag drager)
	{
		drager.enabled = false;
		TickController.Instance.AddTo(drager.transform);
		BaseSalonManager.Instance.CheckLevelFinish();
	}

	protected override void OnZhouwenToolStartDoOnce()
	{
		GameAudio.Instance.PlayVO(37);
	}

	protected override void OnZhouwenToolComplete(Transform tool)
	{
		BaseSalonManager.Instance.ShowFullParticle();
	}

	protected override void OnZhouwenToolBackCall(UGUIDrag drager)
	{
		drager.enabled = false;
		TickController.Instance.AddTo(drager.transform);
		BaseSalonManager.Instance.CheckLevelFinish();
	}

	protected override void OnPosunZhijiaToolStartDoOnce(Transform tool)
	{
		GameAudio.Instance.PlayVO(38);
	}

	protected override void OnPosunZhijiaToolCompleteOnce(Transform tool)
	{
		(BaseSalonManager.Instance as Lv5Manager).m_starBlinkSmall.transform.position = tool.GetComponent<CollisionTriggerTool>().currentCollider.transform.position;
		(BaseSalonManager.Instance as Lv5Manager).m_starBlinkSmall.Play();
		GameAudio.Instance.PlayToolComplete();
	}

	protected override void OnPosunZhijiaToolComplete(Transform tool)
	{
		BaseSalonManager.Instance.ShowFullParticle();
	}

	protected override void OnPosunZhijiaToolBackCall(UGUIDrag drager)
	{
		drager.enabled = false;
		TickController.Instance.AddTo(drager.transform);
		BaseSalonManager.Instance.CheckLevelFinish();
	}

	// 指甲油使用
	// 指甲油纸
	public void OnZhijiajianToolTouch(Transform tool)
	{
		m_nailUI.GetComponent<Lv5UIController2>().OnZhijiajianToolTouch();

		// 记录第一次点击的纸片
		if (null == m_zhijiajianTool)
			m_zhijiajianTool = tool;
	}
	public void OnZhijiajianToolIconClick(Transform icon)
	{
		// A value below 1 hides the paper sprite and returns without changing the style; a name
		// that isn't a number throws.
		int style = int.Parse( icon.name );
		if (style < 1)
		{
			m_zhijiajian.enabled = false;
			return;
		}
		m_zhijianjianStyle = style;

		m_nailUI.ShowSideBar2ndCloseOK(true);
		Lv5UIController2 controller = m_nailUI as Lv5UIController2;
		controller.OnZhijiajianToolIconClick(icon);

		GameAudio.Instance.PlayRandomSound();

		// 显示选选中的纹理
		string path = "Lv5/foot/zhijiajian/fingernail_" + style + ".png";
		// The renderer is enabled only after loading, so a paper hidden by a style-0 pick shows
		// again with its new sprite.
		StartCoroutine( LoadSpriteAndReplace(path , m_zhijiajian, (tex) => 
			{
				m_zhijiajian.enabled = true;
			 }) 
		);

		// 第一次选择纹理后，将露白替换成所选纹理吧。。策划需求
		if (!m_zhijiajinaHadCheckFinish)
		{
			m_zhijiajinaHadCheckFinish = true;
		}

		string path2 = "Lv5/foot/cover/"  + style + ".png";
		StartCoroutine( LoadSpriteAndReplace(path2 , m_cover, (tex) => 
			{
			}) 
		);
	}

	/// <summary>
	/// Depends on a paper piece having been touched first, so that m_zhijiajianTool is set.
	/// </summary>
	public void OnZhijiajianIconClickCloseCallBack()
	{
		// 指甲油关闭动画
		TickController.Instance.AddTo(m_zhijiajianTool);
		BaseSalonManager.Instance.CheckLevelFinish();
		m_zhijiajianTool.GetComponent<UITouchScale>().enabled = false;
	}

	// 指甲油使用
	// 指甲油
	public void OnZhijiayouToolHover(CollisionTriggerTool tool)
	{
		// The tool is disabled and its drag target hidden while the popup opens;
		// OnZhijiayouRefreshOne shows the target again.
		tool.SetDragEnable(false);
		tool.enabled = false;
		tool.GetComponent<UGUIDrag>().dragTarget.gameObject.SetActive(false);
		SpriteRenderer zhijia = tool.currentCollider.GetComponent<SpriteRenderer>();

		// 弹窗
		Lv5HandNailPopupController2 ctrl = BasePopUp.ShowPopupCanvas<Lv5HandNailPopupController2>("Lv5HandNailPopup2", zhijia.transform);
		ctrl.m_style = m_zhijianjianStyle;
		ctrl.SetCloseDelegate( (finish) => {
			// currentCollider and m_applyAll are read when the popup closes.
			OnZhijiayouRefresh(ctrl, tool.currentCollider.transform, tool, ctrl.m_applyAll);
		});

		tool.drager.BackPosition();
		tool.SetDragEnable(true);
		tool.enabled = true;
	}

	/// <summary>
	/// Apply-all paints all nails without the effect and ticks at once. Single mode flags the
	/// painted nail, e.g. after nails 1 to 4 are flagged, painting nail 5 makes tickCount 5 and
	/// adds the tick.
	/// </summary>
	private void OnZhijiayouRefresh(Lv5HandNailPopupController2 ctrl, Transform zhijia, CollisionTriggerTool tool, bool applyAll = false)
	{
		// 全部应用
		if (applyAll)
		{
			for (int i = 0; i < m_zhijias.Length; ++i)
			{
				// 刷新贴图
				OnZhijiayouRefreshOne(ctrl, m_zhijias[i], tool);
			}

			// 完成
			TickController.Instance.AddTo(tool.transform);
			BaseSalonManager.Instance.CheckLevelFinish();
		}
		else // 只是应用当前
		{
			// 刷新贴图
			OnZhijiayouRefreshOne(ctrl, zhijia, tool, true);

			// 记录指甲
			for (int i = 0; i < m_zhijias.Length; ++i)
			{
				// A reference match; i also indexes m_markZhijiaFinish, so more than five nails
				// would overrun it.
				if (zhijia == m_zhijias[i])
					m_markZhijiaFinish[i] = true;
			}
			int tickCount = 0;
			for (int i = 0; i < m_markZhijiaFinish.Length; ++i)
			{
				if (m_markZhijiaFinish[i])
					tickCount++;
			}

			// 判断是否完成
			if (tickCount == m_markZhijiaFinish.Length)
			{
				// 完成
				TickController.Instance.AddTo(tool.transform);
				BaseSalonManager.Instance.CheckLevelFinish();
			}
		}
	}

	/// <summary>
	/// Builds the painted sprite from the popup texture, copies the optional stamp and decoration,
	/// then sets the foot mask material and size for the current style and nail index.
	/// </summary>
	private void OnZhijiayouRefreshOne(Lv5HandNailPopupController2 ctrl, Transform zhijia, CollisionTriggerTool tool, bool showEffect = false)
	{
		tool.GetComponent<UGUIDrag>().dragTarget.gameObject.SetActive(true);

		Transform design = zhijia.Find("design").Find("mask");
		Texture2D tex = ctrl.m_paintFinalTex;

		SpriteRenderer sp = design.Find("PaintFinal").GetComponent<SpriteRenderer>();
		sp.sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), Vector2.one*0.5f);

		var sr_yingzhang = design.Find("Yingzhang").GetComponent<SpriteRenderer>();
		var sr_zhuangshi = design.Find("Zhuangshi").GetComponent<SpriteRenderer>();
		// Reset first so a layer missing from this popup hides any sprite left from an earlier
		// paint.
		sr_yingzhang.enabled = false;
		sr_zhuangshi.enabled = false;
		if (ctrl.m_yingzhangHadSprite)
		{
			sr_yingzhang.enabled = true;
			sr_yingzhang.sprite = ctrl.m_yingzhang.sprite;
		}
		if (ctrl.m_zhaungshiHadSprite)
		{
			sr_zhuangshi.enabled = true;
			sr_zhuangshi.sprite = ctrl.m_zhuangshi.sprite;
		}

		// 评定闪烁
		if (showEffect)
		{
			(BaseSalonManager.Instance as Lv5Manager).m_starBlinkSmall.transform.position = zhijia.position;
			(BaseSalonManager.Instance as Lv5Manager).m_starBlinkSmall.Play();
			GameAudio.Instance.PlayToolComplete();
		}

		int style = m_zhijianjianStyle;
		// e.g. name "4" with style 2 selects m_styleMat_2[3] and sizes[1,3], a 0.40 by 0.49 mask.
		// A style outside 1 to 5 leaves maskMaters null.
		int index = int.Parse(zhijia.transform.name);
		Material[] maskMaters = null;
		if (style == 1) maskMaters = m_styleMat_1;
		if (style == 2) maskMaters = m_styleMat_2;
		if (style == 3) maskMaters = m_styleMat_3;
		if (style == 4) maskMaters = m_styleMat_4;
		if (style == 5) maskMaters = m_styleMat_5;
		Material maskMat = maskMaters[index-1];

		// Foot mask sizes: rows are styles, columns are nail indices, and each entry has a zero
		// origin.
		Rect[,] sizes = new Rect[,]{
										{ new Rect(0,0, 0.33f, 0.53f), new Rect(0,0, 0.39f, 0.57f), new Rect(0,0,0.37f,0.51f), new Rect(0,0,0.40f,0.57f), new Rect(0,0,0.64f,0.78f) }, //1
										{ new Rect(0,0, 0.33f, 0.45f), new Rect(0,0, 0.38f, 0.49f), new Rect(0,0,0.37f,0.45f), new Rect(0,0,0.40f,0.49f), new Rect(0,0,0.64f,0.77f) }, //2
										{ new Rect(0,0, 0.32f, 0.55f), new Rect(0,0, 0.39f, 0.61f), new Rect(0,0,0.37f,0.55f), new Rect(0,0,0.40f,0.62f), new Rect(0,0,0.64f,0.87f) }, //3
										{ new Rect(0,0, 0.33f, 0.50f), new Rect(0,0, 0.38f, 0.57f), new Rect(0,0,0.37f,0.51f), new Rect(0,0,0.40f,0.59f), new Rect(0,0,0.64f,0.93f) }, //4
										{ new Rect(0,0, 0.32f, 0.52f), new Rect(0,0, 0.38f, 0.56f), new Rect(0,0,0.37f,0.49f), new Rect(0,0,0.40f,0.55f), new Rect(0,0,0.64f,0.80f) }  //5
									};
		SpriteMask mask = design.GetComponent<SpriteMask>();
		// Only material slot 0 of the mask is replaced.
		mask.maskMaterials[0] = maskMat;
		mask.maskSize = sizes[style-1, index-1];

		// 恢复材质
		sp.material = maskMat;
		// The stamp and decoration take the same material as the mask and the painted layer.
		sr_yingzhang.material = maskMat;
		sr_zhuangshi.material = maskMat;
	}
}
