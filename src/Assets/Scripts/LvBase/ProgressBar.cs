using UnityEngine;
using UnityEngine.UI;

// A bar that fills from 0 to 1.
public class ProgressBar : MonoBehaviour
{
	public Image m_fill;

	private float m_progress;

	public float progress
	{
		get { return m_progress; }
		set
		{
			m_progress = Mathf.Clamp01(value);
			m_fill.fillAmount = m_progress;
		}
	}
}
