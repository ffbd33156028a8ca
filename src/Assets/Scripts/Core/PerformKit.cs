using System;
using DG.Tweening;

public static class PerformKit
{
	public static void performWithDelay(Action action, float delay)
	{
		DOTween.Sequence().AppendInterval(delay).AppendCallback(() => action());
	}
}
