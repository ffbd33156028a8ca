using UnityEngine;

// A tip shown on a tool's target: it blinks while the tool is dragged, until the target is done.
public class BaseTip : MonoBehaviour
{
    public float m_speed = 1;
    public float m_intervalTime = 0.2f;
    /// <summary>
    /// -1 loops the blink without end; ToolDotLineTip passes it straight to SetLoops.
    /// </summary>
    public int m_times = -1;

    public bool finish = false;

    public void SetFinish()
    {
        finish = true;
    }

    public virtual void OnInit()
    {
    }

    public virtual void StartAnim()
    {
    }

    public virtual void StopAnim()
    {
    }

    public virtual void StopAnimAndHide()
    {
    }

    public virtual void HideTip()
    {
    }
}
