/*
 * Fades a sprite out, or in when m_isFade is false, while something hovers over it, reporting
 * progress and firing a finish action once. OnHover must be called on every frame of hovering. It
 * adds Time.deltaTime each call and sets alpha linearly over m_keepTime seconds. Reset re-arms the
 * finish action and restarts the clock.
 */
using System;
using UnityEngine;

public class ToolHoverFade
{
    public SpriteRenderer m_target = null;
  
    float m_deltaTimeCount = 0;
    public float m_keepTime = 4;

    public System.Action<float> m_progressUpdateAction = null;
    public System.Action m_progressFinishAction = null;
    public bool m_isFinish = false;
    public float m_finishProgress = 0.1f;
    public bool m_isFade = true;
    public float m_progress = 0;

    public void Reset()
    {
        m_isFinish = false;
        m_deltaTimeCount= 0.0f;
    }

    public void OnHover()
    {
        // Once the elapsed time passes m_keepTime, further calls do nothing until Reset.
        if(m_deltaTimeCount> m_keepTime)
        {
            return;
        }
            

        m_deltaTimeCount += Time.deltaTime;
        
        Color tColor = m_target.color;

        if (m_isFade)
        {
            // With m_keepTime 4, after 1 s of hover alpha is 0.75 when fading out and 0.25 when
            // fading in.
            tColor.a = (m_keepTime - m_deltaTimeCount) / m_keepTime;
        }
        else
        {
            tColor.a = (m_deltaTimeCount) / m_keepTime;
        }
      
        m_target.color = tColor;

        if(m_isFade)
        {
            m_progress = 1.0f-tColor.a;
        }
        else
        {
            m_progress = tColor.a;
        }

   

        if (m_progressUpdateAction != null)
        {
            if (m_isFade)
            {
                float tProgress = 1.0f - tColor.a;

                // Progress snaps to 1 once alpha crosses m_finishProgress. When fading out that
                // means below 0.1, reached after 3.6 s with keep time 4; when fading in it means
                // above 0.1.
                if (tColor.a- m_finishProgress < 0)
                {
                    tProgress = 1.0f;
                }
                m_progressUpdateAction(tProgress);
            }
            else
            {
                float tProgress = tColor.a;

                if (tColor.a - m_finishProgress > 0)
                {
                    tProgress = 1.0f;
                }
                m_progressUpdateAction(tProgress);
            }
            
        }

        bool isOkToEnd = false;
        if (m_isFade)
        {
            isOkToEnd = (tColor.a < m_finishProgress);
        }
        else
        {
            isOkToEnd = (tColor.a > m_finishProgress);
        }
        if (isOkToEnd && m_progressFinishAction != null && (m_isFinish == false))
        {
            m_progressFinishAction();
            m_isFinish = true;
        }

    }
}
