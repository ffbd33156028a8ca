/*
 * Popup that plays a squeeze step and then a splash animation, and reports the outcome to the
 * callback set through SetCloseDelegate. OnStart swaps in loaded textures and sprites. It first
 * saves the hand material's texture so OnDestroy can put it back. OnShow fades in the mask, plays
 * the finger animation and points the squeeze's finish delegate at OnSqueeze. OnSqueeze runs the
 * splash frames and completes with true; the close button completes with false instead.
 */
using UnityEngine.UI;
using UnityEngine;
using System;
using System.Collections;
using DG.Tweening;
using UnityEngine.Events;

public class AncePopupController : BasePopUp {

    public Material handMat;
    private Texture handTex;

    public Bone2D.Armature m_fingerSk;

    public Transform ance;
    public Image[] m_anceAnims;

    public AnceSqueeze squeeze;
    private bool m_isCompleted = false;

    public int currentCount = 0;

    /// <summary>
    /// Set in Awake to the latest instance, so a second popup would overwrite it.
    /// </summary>
    public static AncePopupController Instance;

    public event Action<bool> OnSqueezeFinish;

    public bool isComplete
    {
        get { return m_isCompleted; }
    }

    public Image glass ;
    void Awake()
    {
        Instance = this;
    }

    protected override void OnStart()
    {
        base.OnStart();
        handTex = handMat.mainTexture;
        handMat.mainTexture = loadedTexture2D["MC/ance/hand.png"];


        glass.sprite = loadedSprite["MC/ance/glass.png"];


        ance.GetComponent<Image>().sprite = loadedSprite["MC/ance/ance1.png"];

        // Frames are assigned in reverse, so AnceAnim shows splash4 first and splash1 last; the
        // array needs at least four entries.
        m_anceAnims[0].sprite = loadedSprite["MC/ance/splash4.png"];
        m_anceAnims[1].sprite = loadedSprite["MC/ance/splash3.png"];
        m_anceAnims[2].sprite = loadedSprite["MC/ance/splash2.png"];
        m_anceAnims[3].sprite = loadedSprite["MC/ance/splash1.png"];
    }

    protected override void OnShow()
    {
        base.OnShow();
        gameObject.SetActive(true);
        mask.DOFade(128.0f / 255.0f, 0.25f).SetEase(Ease.OutBack);
        container.DOScale(1, 0.25f).SetEase(Ease.OutBack);

        StartCoroutine(ShowFingetAnim());

        squeeze.SetFinishDelegete(() =>
        {
            OnSqueeze();
        });
        squeeze.Reset();
    }

    IEnumerator Complete(bool finish)
    {
        yield return new WaitForSeconds(0);
        BlockLayer.Remove();
        // The result goes out through the close event rather than directly, so the callback runs
        // whenever Close raises that event.
        this.onCloseEvent.AddListener(() =>
        {
            if (OnSqueezeFinish != null)
                OnSqueezeFinish(finish);
        });
        m_isCompleted = true;
        Close();
    }

    public void OnClickClose()
    {
        BlockLayer.Show();
        StartCoroutine(Complete(false));
    }

    public IEnumerator ShowFingetAnim()
    {
        yield return new WaitForSeconds(0);
        Animator modelAnim = m_fingerSk.GetComponent<Animator>();
        modelAnim.Play("newAnimation", 0, 0);
    }

    public IEnumerator AnceAnim()
    {
        // Input stays blocked through every frame until Complete removes the block. Four frames at
        // 0.25 s each take 1 s.
        BlockLayer.Show();
        ance.GetComponent<Image>().enabled = false;
        for (int i = 0; i < m_anceAnims.Length; i++)
        {
            if (i > 0)
            {
                m_anceAnims[i - 1].gameObject.SetActive(false);
            }
            m_anceAnims[i].gameObject.SetActive(true);
            if (i == 0)
            {
                AudioManager.Instance.PlaySoundEffect("blast");
            }
            if (i == 1)
            {
                GameAudio.Instance.PlayVO(15);
            }
            yield return new WaitForSeconds(0.25f);

        }
        m_anceAnims[m_anceAnims.Length - 1].gameObject.SetActive(false);
        StartCoroutine(Complete(true));
    }

    public void SetCloseDelegate(Action<bool> callback)
    {
        // Replaces any earlier subscribers, so only this callback receives the result.
        OnSqueezeFinish = null;
        OnSqueezeFinish = callback;
    }

    public void OnSqueeze()
    {
        StartCoroutine(AnceAnim());
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        if (handTex && handMat)
        {
            handMat.mainTexture = handTex;
        }

    }
}
