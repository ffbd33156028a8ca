/*
 * Blinks the dot-line tips while the tool is dragged. On drag begin, unfinished tips are activated
 * and started; on drag end or OnStop, tips are stopped.
 */
using UnityEngine;

public class ToolDotLineTipHelper : ToolBaseTipHelper
{
    void Awake()
    {
    }

    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    protected override void OnInit()
    {
        for (int i = 0; i < m_tips.Length; i++)
        {
            // Null slots in m_tips are skipped here and in both blink loops.
            if (m_tips[i])
            {
                m_tips[i].OnInit();
            }
        }
    }

    protected override void OnDragToolBegin(UGUIDrag drager)
    {
        StartBlinkTip();
    }

    protected override void OnDragToolEnd(UGUIDrag drager)
    {
        StopBlinkTip();
    }

    void StartBlinkTip()
    {
        for (int i = 0; i < m_tips.Length; i++)
        {
            if (m_tips[i] && !m_tips[i].finish)
            {
                m_tips[i].gameObject.SetActive(true);
                m_tips[i].StartAnim();
            }
        }
    }

    void StopBlinkTip()
    {
        for (int i = 0; i < m_tips.Length; i++)
        {
            // Unlike StartBlinkTip, this does not skip finished tips.
            if (m_tips[i])
            {
                m_tips[i].StopAnim();
            }
        }
    }

    public override void OnStop()
    {
        StopBlinkTip();
    }
}
