/*
 * Slides the plate panel horizontally with DOTween between its shown and hidden positions, playing
 * a slide sound.
 */
using DG.Tweening;
using UnityEngine;

public class BaseSpaUI : BaseSalonUI
{
	public BaseSpaView m_spaView;

	public RectTransform m_plate;

	public override void OnInit()
	{
		base.OnInit();
	}

	public void ShowPlate()
	{
		if (null != m_plate)
		{
			// Killing running tweens first stops back-to-back show and hide calls from fighting
			// over the position.
			m_plate.DOKill();
			GameAudio.Instance.PlaySlideIn(0.3f);
			m_plate.DOAnchorPosX(250f, 0.5f).SetEase(Ease.OutBack);
		}
	}

	public void HidePlate()
	{
		if (null != m_plate)
		{
			m_plate.DOKill();
			GameAudio.Instance.PlaySlideIn(0.3f);
			m_plate.DOAnchorPosX(710f, 0.5f);
		}
	}
}
