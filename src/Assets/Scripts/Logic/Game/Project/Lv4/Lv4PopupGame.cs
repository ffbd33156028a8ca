/*
 * Runs a level-4 popup minigame as a fixed chain of drag-and-drop steps, each gated by the one
 * before it. InitGame caches the stir tool's position and assigns sprites, and StartGame unlocks
 * only the honey tool. The honey, lemon and sugar steps each bump a shared counter, and once all
 * three are done the stir tool slides in. Stirring opens the box and unlocks the bowl. Dropping
 * the bowl in closes the box and arms the on button, which starts a per-frame progress bar with a
 * looping sound. The off button then plays the removal animation and the success sequence.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class Lv4PopupGame : BasePopupGame
{
    public Transform m_shatangAnim;
    public Transform m_fengmiAnim;
    public Transform m_ningmengAnim;
    public Transform m_jiaobanAnim;
    public Transform m_bowl;
    public Transform m_bowlInit;
    public Transform m_bowlFinish1;
    public Transform m_bowlFinish2;
    public Transform m_bowlFinish3;
    public Transform m_bowlDrop1;
    public Transform m_bowlDrop2;
    public Transform m_bowlDrop3;
    public Transform m_boxAnim;
    public Transform m_boxBowlAnim;
    public Transform m_boxBowlAnimFinishPosition;
    public Transform m_onBtn;
    public Transform m_offBtn;
    public ProgressBar m_progress;
    public Transform m_jiaobanTool;
    public ParticleSystem m_shatangParticle;
    public Particle2DSystem m_magicParticle;

    /// <summary>
    /// Counts finished ingredient steps; CheckBaseToolFinish acts only when it equals exactly 3.
    /// </summary>
    private int m_toolFinishCount = 0;
    /// <summary>
    /// Resting local position of the stir tool, cached before it is hidden so it can slide back to
    /// this x after starting off-screen at x 500.
    /// </summary>
    private Vector3 m_jiaobanToolPos;
    /// <summary>
    /// True while Update should advance the progress bar; cleared by reaching full progress or by
    /// the off button.
    /// </summary>
    private bool m_baking = false;
    /// <summary>
    /// Set by PlaySmokeEffect so its body runs only once.
    /// </summary>
    private bool m_isSmokePlayed = false;

    public Transform m_closeBtn;
    public Transform m_closeBtnImage;
    public Transform m_closeBtnOK;
    public FingerMoveTipController m_fengmiDragTip;
    public FingerMoveTipController m_ningDragTip;
    public FingerMoveTipController m_tangDragTip;
    public FingerMoveTipController m_driverDragTip;
    public FingerMoveTipController m_bowlDragTip;
    public Transform m_btnTip;
    public Transform m_fengmiTool;
    public Transform m_ningTool;
    public Transform m_tangTool;
    public Image m_bg;
    public Image m_box;
    public Image m_cover;
    public Image m_inner;
    public Image m_jiaoban1;
    public Image m_jiaoban2;
    public Image m_jiaoban3;
    public Image m_weibolu1;
    public Image m_weibolu2;
    public Image m_weibolu3;
    public Image m_weibolu4;

    protected override void InitGame()
    {
        // Read before SetActive(false) so the layout position is kept for the later slide-in.
        m_jiaobanToolPos = m_jiaobanTool.localPosition;
        m_jiaobanTool.gameObject.SetActive(false);

        m_bg.sprite = loadedSprite["Lv4/popup/bg.png"];
        m_box.sprite = loadedSprite["Lv4/popup/box.png"];
        m_cover.sprite = loadedSprite["Lv4/popup/cover.png"];
        m_inner.sprite = loadedSprite["Lv4/popup/inner.png"];

        m_jiaobanTool.Find("Target").GetComponent<Image>().sprite = loadedSprite["Lv4/popup/donghua/jiaoban/jbj_01.png"];

        m_jiaoban1.sprite = loadedSprite["Lv4/popup/donghua/jiaoban/jbj_01.png"];
        m_jiaoban2.sprite = loadedSprite["Lv4/popup/donghua/jiaoban/jbj_02.png"];
        m_jiaoban3.sprite = loadedSprite["Lv4/popup/donghua/jiaoban/jbj_03.png"];

        m_weibolu1.sprite = loadedSprite["Lv4/popup/donghua/weibolu/1.png"];
        m_weibolu2.sprite = loadedSprite["Lv4/popup/donghua/weibolu/2.png"];
        m_weibolu3.sprite = loadedSprite["Lv4/popup/donghua/weibolu/3.png"];
        m_weibolu4.sprite = loadedSprite["Lv4/popup/donghua/weibolu/4.png"];
    }

    protected override void StartGame()
    {
        GameAudio.Instance.PlayVO(33);

        // Only the honey tool starts usable; lemon and sugar drags are disabled here and
        // re-enabled in turn by the earlier step's coroutine, which fixes the order honey, lemon,
        // sugar.
        m_fengmiDragTip.gameObject.SetActive(true);
        m_fengmiDragTip.Show(1);
        m_ningTool.GetComponent<UGUIDrag>().enabled = false;
        m_tangTool.GetComponent<UGUIDrag>().enabled = false;
    }

    public void OnShatangToolHover(CollisionTriggerTool tool)
    {
        StartCoroutine(OnShatangToolHoverAnim(tool));
    }

    IEnumerator OnShatangToolHoverAnim(CollisionTriggerTool tool)
    {
        // Blocks input for the length of the animation; the matching BlockLayer.Remove(0) runs
        // once the tool has returned.
        BlockLayer.Show("BlockLayer2");

        tool.SetDragEnable(false);
        var targetImage = m_shatangAnim.Find("Image");
        // Snaps the dragged item onto the target image over 0.5 s before the pouring animation
        // replaces it.
        yield return tool.drager.dragTarget.DOMove(targetImage.position, 0.5f).WaitForCompletion();
        m_shatangAnim.gameObject.SetActive(true);
        tool.drager.dragTarget.gameObject.SetActive(false);

        m_shatangParticle.Play();

        // Sugar has no tween of its own: the animation object and particle effect just run for a
        // fixed 3 s.
        yield return new WaitForSeconds(3);

        m_shatangAnim.gameObject.SetActive(false);
        tool.drager.dragTarget.gameObject.SetActive(true);
        tool.BackPosition();

        m_magicParticle.Play();

        GameAudio.Instance.PlayToolComplete();

        // Sugar shows drop layer 3, honey 2 and lemon 1, so each ingredient adds its own layer to
        // the bowl.
        ChangeBowlState(3);

        BlockLayer.Remove(0);

        // Incremented after BlockLayer.Remove, so the stir tool can appear as soon as the third
        // step's input block is lifted.
        m_toolFinishCount++;
        CheckBaseToolFinish();
    }

    public void OnFengmiToolHover(CollisionTriggerTool tool)
    {
        StartCoroutine(OnFengmiToolHoverAnim(tool));
    }

    IEnumerator OnFengmiToolHoverAnim(CollisionTriggerTool tool)
    {

        BlockLayer.Show("BlockLayer2");

        tool.SetDragEnable(false);
        var targetImage = m_fengmiAnim.Find("Image");
        yield return tool.drager.dragTarget.DOMove(targetImage.position, 0.5f).WaitForCompletion();
        m_fengmiAnim.gameObject.SetActive(true);
        tool.drager.dragTarget.gameObject.SetActive(false);

        // Raises the pour image 50 units in local y over 0.5 s as the pouring motion.
        yield return targetImage.DOLocalMoveY(50, 0.5f).WaitForCompletion();
        tool.BackPosition();

        m_magicParticle.Play();

        GameAudio.Instance.PlayToolComplete();

        // Keeps the pour animation visible for 1 s after the tool has been sent back.
        yield return new WaitForSeconds(1);

        m_fengmiAnim.gameObject.SetActive(false);
        tool.drager.dragTarget.gameObject.SetActive(true);

        ChangeBowlState(2);

        BlockLayer.Remove(0);

        m_toolFinishCount++;
        CheckBaseToolFinish();

        // Unlocks the next step in the chain: the lemon drag and its finger tip.
        m_ningDragTip.gameObject.SetActive(true);
        m_ningDragTip.Show(1);
        m_ningTool.GetComponent<UGUIDrag>().enabled = true;
    }

    public void OnNingmengToolHover(CollisionTriggerTool tool)
    {
        StartCoroutine(OnNingmengToolHoverAnim(tool));
    }

    IEnumerator OnNingmengToolHoverAnim(CollisionTriggerTool tool)
    {
        BlockLayer.Show("BlockLayer2");

        tool.SetDragEnable(false);
        var targetImage = m_ningmengAnim.Find("Image");
        yield return tool.drager.dragTarget.DOMove(targetImage.position, 0.5f).WaitForCompletion();
        m_ningmengAnim.gameObject.SetActive(true);
        tool.drager.dragTarget.gameObject.SetActive(false);

        yield return targetImage.DOLocalMoveY(50, 0.5f).WaitForCompletion();
        tool.BackPosition();

        m_magicParticle.Play();

        GameAudio.Instance.PlayToolComplete();

        yield return new WaitForSeconds(1);

        m_ningmengAnim.gameObject.SetActive(false);
        tool.drager.dragTarget.gameObject.SetActive(true);

        ChangeBowlState(1);

        BlockLayer.Remove(0);

        m_toolFinishCount++;
        CheckBaseToolFinish();

        // Unlocks the sugar drag, the last ingredient step.
        m_tangDragTip.gameObject.SetActive(true);
        m_tangDragTip.Show(1);
        m_tangTool.GetComponent<UGUIDrag>().enabled = true;
    }

    /// <summary>
    /// Turns on one bowl drop layer for state 1 to 3; any other value changes nothing, and no layer
    /// is ever hidden here.
    /// </summary>
    void ChangeBowlState(int state)
    {
        switch (state)
        {
            case 1:
                m_bowlDrop1.gameObject.SetActive(true);
                break;
            case 2:
                m_bowlDrop2.gameObject.SetActive(true);
                break;
            case 3:
                m_bowlDrop3.gameObject.SetActive(true);
                break;
        }
    }

    /// <summary>
    /// Brings in the stir tool when the third ingredient step finishes; for counts 1 and 2 it does
    /// nothing.
    /// </summary>
    public void CheckBaseToolFinish()
    {
        if (m_toolFinishCount == 3)
        {
            // Starts off-screen at local x 500 and tweens back to the cached x over 1 s.
            m_jiaobanTool.SetLocalPosX(500);
            m_jiaobanTool.gameObject.SetActive(true);
            m_jiaobanTool.DOLocalMoveX(m_jiaobanToolPos.x, 1);

            // The 1 s delay matches the slide tween, so the drag tip appears once the tool has
            // arrived.
            PerformKit.performWithDelay(() => 
            {
                m_driverDragTip.gameObject.SetActive(true);
                m_driverDragTip.Show(1);
            }, 1.0f);
        }
    }

    public void OnJiaobanToolHover(CollisionTriggerTool tool)
    {
        StartCoroutine(OnJiaobanToolHoverAnim(tool));
    }

    IEnumerator OnJiaobanToolHoverAnim(CollisionTriggerTool tool)
    {
        BlockLayer.Show("BlockLayer2");

        tool.SetDragEnable(false);
        // The stir tool is moved onto the first of the three frame children "1", "2" and "3".
        var targetImage = m_jiaobanAnim.Find("1");
        yield return tool.drager.dragTarget.DOMove(targetImage.position, 0.5f).WaitForCompletion();
        m_jiaobanAnim.gameObject.SetActive(true);
        tool.drager.dragTarget.gameObject.SetActive(false);

        // Each call runs a 0.75 s three-frame cycle and is restarted every 1 s, so three calls
        // give three stirs in 3 s, each last frame held 0.25 s.
        StartJiaobanToolAnim(m_jiaobanAnim);
        yield return new WaitForSeconds(1);
        StartJiaobanToolAnim(m_jiaobanAnim);
        yield return new WaitForSeconds(1);
        StartJiaobanToolAnim(m_jiaobanAnim);
        yield return new WaitForSeconds(1);
        
        tool.BackPosition();
        m_jiaobanAnim.gameObject.SetActive(false);
        tool.drager.dragTarget.gameObject.SetActive(true);

        // Not awaited: the box opens while the bowl drag is unlocked and the stir tool leaves.
        StartCoroutine(BoxOpenAnim(true));

        m_bowlDragTip.gameObject.SetActive(true);
        m_bowlDragTip.Show(1);
        m_bowl.GetComponent<UGUIDrag>().enabled = true;

        BlockLayer.Remove(0);

        // Slides the tool back to x 500 over 1 s and deactivates it only after that same second,
        // so it is not cut off mid-slide.
        m_jiaobanTool.DOLocalMoveX(500, 1);

        PerformKit.performWithDelay(() => m_jiaobanTool.gameObject.SetActive(false), 1.0f);

        m_magicParticle.Play();

        GameAudio.Instance.PlayToolComplete();
    }

    /// <summary>
    /// Queues a DOTween sequence that shows the frames "1", "2", "3" one at a time for 0.25 s each;
    /// it returns at once without waiting.
    /// </summary>
    void StartJiaobanToolAnim(Transform tf)
    {
        Transform anim1 = tf.Find("1");
        Transform anim2 = tf.Find("2");
        Transform anim3 = tf.Find("3");
        Sequence seq = DOTween.Sequence();
        seq.AppendCallback(() => 
        {
            anim1.gameObject.SetActive(true);
            anim2.gameObject.SetActive(false);
            anim3.gameObject.SetActive(false);
        });
        seq.AppendInterval(0.25f);
        seq.AppendCallback(() =>
        {
            anim1.gameObject.SetActive(false);
            anim2.gameObject.SetActive(true);
            anim3.gameObject.SetActive(false);
        });
        seq.AppendInterval(0.25f);
        seq.AppendCallback(() =>
        {
            anim1.gameObject.SetActive(false);
            anim2.gameObject.SetActive(false);
            anim3.gameObject.SetActive(true);
        });
        seq.AppendInterval(0.25f);
    }

    /// <summary>
    /// Steps the box through frames "1" to "4" to open (0.35, 0.35, 0.25 s) or "4" back to "1" to
    /// close with the same 0.95 s total; the last frame stays shown.
    /// </summary>
    IEnumerator BoxOpenAnim(bool open)
    {
        Transform anim1 = m_boxAnim.Find("1");
        Transform anim2 = m_boxAnim.Find("2");
        Transform anim3 = m_boxAnim.Find("3");
        Transform anim4 = m_boxAnim.Find("4");
        if (open)
        {
            anim1.gameObject.SetActive(true);
            anim2.gameObject.SetActive(false);
            anim3.gameObject.SetActive(false);
            anim4.gameObject.SetActive(false);

            yield return new WaitForSeconds(0.35f);

            anim1.gameObject.SetActive(false);
            anim2.gameObject.SetActive(true);

            yield return new WaitForSeconds(0.35f);

            anim2.gameObject.SetActive(false);
            anim3.gameObject.SetActive(true);

            yield return new WaitForSeconds(0.25f);

            anim3.gameObject.SetActive(false);
            anim4.gameObject.SetActive(true);
        }
        else
        {
            anim1.gameObject.SetActive(false);
            anim2.gameObject.SetActive(false);
            anim3.gameObject.SetActive(false);
            anim4.gameObject.SetActive(true);

            yield return new WaitForSeconds(0.25f);

            anim4.gameObject.SetActive(false);
            anim3.gameObject.SetActive(true);

            yield return new WaitForSeconds(0.35f);

            anim3.gameObject.SetActive(false);
            anim2.gameObject.SetActive(true);

            yield return new WaitForSeconds(0.35f);

            anim2.gameObject.SetActive(false);
            anim1.gameObject.SetActive(true);
        }
    }

    public void OnBowlToolHoverBox(CollisionTriggerTool tool)
    {
        StartCoroutine(OnBowlToolHoverBoxAnim(tool));
    }

    /// <summary>
    /// Hides the dragged bowl and shows the bowl-in-box object in its place, then closes the box.
    /// </summary>
    IEnumerator OnBowlToolHoverBoxAnim(CollisionTriggerTool tool)
    {
        BlockLayer.Show("BlockLayer2");

        tool.SetDragEnable(false);
        tool.drager.dragTarget.gameObject.SetActive(false);

        m_boxBowlAnim.gameObject.SetActive(true);
        yield return new WaitForSeconds(0.5f);

        // Not awaited; the 1 s wait after it outlasts the 0.95 s close, so the button appears on a
        // closed box.
        StartCoroutine(BoxOpenAnim(false));

        yield return new WaitForSeconds(1);

        m_onBtn.gameObject.SetActive(true);
        m_offBtn.gameObject.SetActive(false);
        m_btnTip.gameObject.SetActive(true);

        BlockLayer.Remove(0);

        // Arms both buttons: before this point onButtonOnClick and onButtonOffClick return early.
        m_canBaking = true;

        PerformKit.performWithDelay(()=> m_btnTip.gameObject.SetActive(false), 2); 
    }

    /// <summary>
    /// Starts baking and swaps to the off button with its touch scale disabled; BakingFinish
    /// enables it again.
    /// </summary>
    public void onButtonOnClick(Transform btn)
    {
        if (!m_canBaking)
        {
            return;
        }

        StartBake();

        m_offBtn.gameObject.SetActive(true);
        m_onBtn.gameObject.SetActive(false);
        m_offBtn.GetComponent<UITouchScale>().enabled = false;
    }

    public void onButtonOffClick(Transform btn)
    {
        if (!m_canBaking)
        {
            return;
        }

        // Stops Update from advancing the bar, leaving progress at whatever value it had reached.
        m_baking = false;
        Debug.Log("####  m_progress.progress  ####" + m_progress.progress);
        
        StartCoroutine(onButtonOffClickAnim(btn));
    }

    IEnumerator onButtonOffClickAnim(Transform btn)
    {
        BlockLayer.Show("BlockLayer2");

        yield return new WaitForSeconds(0.5f);

        // yield return on StartCoroutine waits for the whole open animation before the bowl moves.
        yield return StartCoroutine(BoxOpenAnim(true));

        // Reparents the bowl to the popup container, keeping its world position, so it can move
        // and scale apart from the box.
        m_boxBowlAnim.SetParent(container.transform);
        // Runs alongside the 1.5 s move below, which is the one awaited.
        m_boxBowlAnim.DOScale(1.6f, 1.5f);
        yield return m_boxBowlAnim.DOMove(m_boxBowlAnimFinishPosition.position, 1.5f).WaitForCompletion();

        yield return new WaitForSeconds(0.5f);

        yield return StartCoroutine(BoxOpenAnim(false));

        m_closeBtnImage.gameObject.SetActive(false);
        m_closeBtnOK.gameObject.SetActive(true);

        BlockLayer.Remove(0);

        ShowSuccess();
    }

    void StartBake()
    {
        m_baking = true;

        // Keeps the looping track's GUID so BakingFinish or OnDestroy can stop it.
        m_bakingSoundId = AudioManager.Instance.PlayMusic("Project/microwave", 1, true);
        m_progress.gameObject.SetActive(true);
    }

    void Update()
    {
        if (m_baking)
        {
            // Adds a fixed step per frame, not per second: from 0 it takes about 1000 frames to
            // fill, so real time depends on frame rate.
            m_progress.progress += 0.001f;
            if (m_progress.progress >= 1)
            {
                // Clamps overshoot and clears m_baking first, so BakingFinish runs only once.
                m_progress.progress = 1;
                m_baking = false;
                BakingFinish();
            }
        }
    }

    protected string m_bakingSoundId;

    /// <summary>
    /// Stops the loop by GUID and clears it so OnDestroy will not stop it again, then plays a chime
    /// and shows the off button with its tip for 2 s.
    /// </summary>
    void BakingFinish()
    {
        Debug.Log("####  BakingFinish  ####");

        if (!string.IsNullOrEmpty(m_bakingSoundId))
        {
            AudioManager.Instance.StopMusicByGUID(m_bakingSoundId);
            m_bakingSoundId = null;
        }
        GameAudio.Instance.PlaySound("Project/ding");

        m_onBtn.gameObject.SetActive(false);
        m_offBtn.gameObject.SetActive(true);
        m_offBtn.GetComponent<UITouchScale>().enabled = true;

        m_btnTip.gameObject.SetActive(true);
        PerformKit.performWithDelay(() => m_btnTip.gameObject.SetActive(false), 2);
    }

    /// <summary>
    /// Its body runs at most once; later calls return early.
    /// </summary>
    void PlaySmokeEffect()
    {
        if (m_isSmokePlayed)
        {
            return;
        }

        Debug.Log("####  smoke effect  ####");
        m_isSmokePlayed = true;
    }

    bool m_canBaking = false;

    void ShowFail()
    {
    }

    void ShowSuccess()
    {
        StartCoroutine(ShowSuccessAnim());
    }

    /// <summary>
    /// Shows the full-screen particles for 1 s, then starts Complete without waiting and lifts the
    /// input block at once.
    /// </summary>
    IEnumerator ShowSuccessAnim()
    {
        BlockLayer.Show("BlockLayer2");

        BaseSalonManager.Instance.ShowFullParticle(true);
        yield return new WaitForSeconds(1);

        StartCoroutine(Complete());

        BlockLayer.Remove(0);
    }

    /// <summary>
    /// Stops the baking loop if the popup is destroyed before BakingFinish has cleared the GUID.
    /// </summary>
    protected override void OnDestroy()
    {
        base.OnDestroy();
        if (!string.IsNullOrEmpty(m_bakingSoundId))
        {
            AudioManager.Instance.StopMusicByGUID(m_bakingSoundId);
            m_bakingSoundId = null;
        }
    }
}
