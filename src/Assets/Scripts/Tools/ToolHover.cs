public class ToolHover
{
	private float m_deltaTimeCount;

	public float m_keepTime = 4f;

	public System.Action<float> m_progressUpdateAction;

	public System.Action m_progressFinishAction;

	public float m_finishProgress = 0.1f;

	public bool m_isFade = true;

	public float m_progress = 1f;

	public bool m_isFinish;

	/// <summary>
	/// Call once a frame while hovered. With m_keepTime 4 and m_finishProgress 0.1, the finish
	/// action fires once: after 3.6 s when fading, after 0.4 s otherwise. The update action gets a
	/// value rising from 0 to 1 either way.
	/// </summary>
	public void OnHover()
	{
		// The check comes before the add, so the count can pass m_keepTime by one frame.
		if (this.m_deltaTimeCount > this.m_keepTime)
		{
			return;
		}
		this.m_deltaTimeCount += UnityEngine.Time.deltaTime;
		if (this.m_isFade)
		{
			this.m_progress = (this.m_keepTime - this.m_deltaTimeCount) / this.m_keepTime;
		}
		else
		{
			this.m_progress = this.m_deltaTimeCount / this.m_keepTime;
		}
		if (this.m_progressUpdateAction != null)
		{
			if (this.m_isFade)
			{
				this.m_progressUpdateAction(1f - this.m_progress);
			}
			else
			{
				this.m_progressUpdateAction(this.m_progress);
			}
		}
		bool isOkToEnd = false;
		if (this.m_isFade)
		{
			isOkToEnd = (this.m_progress < this.m_finishProgress);
		}
		else
		{
			isOkToEnd = (this.m_progress > this.m_finishProgress);
		}
		// m_isFinish is only set when a finish action exists.
		if (isOkToEnd && this.m_progressFinishAction != null && !this.m_isFinish)
		{
			this.m_progressFinishAction();
			this.m_isFinish = true;
		}
	}
}
