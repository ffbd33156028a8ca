/*
 * Builds the second nail popup. Lv5NailPopup.Root makes the canvas, mask, container and preload
 * list. The Lv5NailPopup constructor builds the nail, benches, icon bars and buttons with this
 * controller's handlers. The built parts are then copied into the controller's fields.
 */
using UnityEngine;

namespace Player.Prefabs
{
	// Resources "Lv5HandNailPopup2": the foot's nail, painted, stamped and decorated (Lv5HandNailPopupController2).
	public static class Lv5HandNailPopup2Prefab
	{
		public static GameObject Build()
		{
			Lv5HandNailPopupController2 p = Lv5NailPopup.Root<Lv5HandNailPopupController2>("Lv5HandNailPopup2", "Lv5/hand_popup/bg.png", "Lv5/foot_popup/model.png");
			Lv5NailPopup n = new Lv5NailPopup(p, p.OnBenchClick, p.OnPenCuIconClick, p.OnPenXiIconClick, p.OnYingzhangIconClick, p.OnZhuangshiIconClick, p.OnClickApplyAll);
			p.m_paintCanvas = n.paint;
			p.m_paintBg = n.paintBg;
			p.m_paintCover = n.paintCover;
			p.m_yingzhang = n.yingzhang;
			p.m_zhuangshi = n.zhuangshi;
			// m_model takes the nail transform, while the model image goes to m_model2.
			p.m_model = n.nail;
			p.m_bg = n.bg;
			p.m_model2 = n.model;
			p.m_sideBar = n.sideBar;
			p.m_sideBar2nd = n.sideBar2nd;
			p.m_sideBar2ndContent = n.content;
			p.m_lv5HandNailPenCuIcons = n.penCu;
			p.m_lv5HandNailPenXiIcons = n.penXi;
			p.m_lv5HandNailYingzhangIcons = n.seals;
			p.m_lv5HandNailDecorateIcons = n.decorations;
			p.m_closeBtn = n.closeBtn;
			p.m_applyAllBtn = n.applyAllBtn;
			return p.gameObject;
		}
	}
}
