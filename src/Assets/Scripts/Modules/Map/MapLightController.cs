/*
 * Fades randomly chosen child sprites out and back in, starting a new pick every three seconds.
 * Awake collects the child renderers, and Start begins a self-restarting coroutine that drives the
 * picks.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class MapLightController : MonoBehaviour
{
    private List<SpriteRenderer> m_lightSprite = new List<SpriteRenderer>();
    private float animateSpeed = 0.75f;
    private void Awake()
    {
        for (int i = 0; i < this.transform.childCount; i++)
        {
            SpriteRenderer renderer = this.transform.GetChild(i).GetComponent<SpriteRenderer>();
            m_lightSprite.Add(renderer);
        }
    }

    // Use this for initialization
    void Start()
    {
        StartCoroutine(UpdateLightTrigger());
    }

    // Update is called once per frame
    void Update()
    {

    }

    IEnumerator UpdateLightTrigger(float delay = 0f)
    {
        UpdateLight();
        yield return new WaitForSeconds(delay);
        // Each run starts a fresh coroutine instead of looping, with a 3 s wait after the first.
        StartCoroutine(UpdateLightTrigger(3f));
    }

    void UpdateLight()
    {
        ShowLightAnim();
    }

    void ShowLightAnim()
    {
        // The last valid index is passed as the upper bound, so the results can index
        // m_lightSprite.
        List<int> mapLights = NumberKit.GetNRandomFromZone(1, 0, m_lightSprite.Count - 1);
        RunLight(mapLights);
    }

    void StopLightAnim()
    {

    }

    void RunLight(List<int> lights)
    {
        for (int i = 0; i < lights.Count; i++)
        {
            SpriteRenderer sprite = m_lightSprite[lights[i]];
            RunOneLight(sprite);
        }
    }

    void RunOneLight(SpriteRenderer sprite)
    {
        // Fade out, fade in, hold 10 s, fade out: 12.25 s per light, so with a pick every 3 s
        // several overlap, and each light ends transparent.
        Sequence seq = DOTween.Sequence();
        seq.Append(sprite.DOFade(0f, animateSpeed));
        seq.Append(sprite.DOFade(1f, animateSpeed));
        seq.AppendInterval(10f);
        seq.Append(sprite.DOFade(0f, animateSpeed));
        seq.AppendCallback(() =>
        {
            seq.Kill(true);
        });
        seq.Play<Sequence>();
    }
}
