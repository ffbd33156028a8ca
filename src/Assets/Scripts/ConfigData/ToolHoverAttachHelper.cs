/*
 * Snaps a dragged tool onto a target object, then sends the tool back, as a one-shot component
 * that destroys its own GameObject when done. AttachGameObject disables dragging, tweens the drag
 * target onto the target's position and rotation, and reveals the target's sprite, optionally
 * after loading a replacement image. It then returns the tool and listens for the drag component's
 * tween-over event. OnToolTweenBack restores the tool and calls the finish callback. Both
 * callbacks must be set before those moments to take effect.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ToolHoverAttachHelper : MonoBehaviour
{
    
    /// <summary>
    /// A non-null imagePath also needs bseView, because the load runs as a coroutine on it. The
    /// collider removal at the end runs immediately, not after the tween.
    /// </summary>
    public void AttachGameObject(CollisionTriggerTool tool, GameObject target ,bool removeCollider = true ,string imagePath = null ,BaseView bseView= null)
    {
        Transform colliderTF = target.transform;
        tool.drager.enabled = false;

        Sequence mySequence = DOTween.Sequence();
        mySequence.SetAutoKill(true);

        mySequence.Append(tool.drager.dragTarget.transform.DOMove(colliderTF.position, 0.6f).SetEase(Ease.OutBounce));
        // Join runs the rotation alongside the 0.6 s move instead of after it.
        mySequence.Join(tool.drager.dragTarget.transform.DORotate(colliderTF.rotation.eulerAngles, 0.6f));

        mySequence.AppendCallback(delegate ()
        {
            if ( imagePath != null)
            {
                string m_imagePath = imagePath;
                SpriteRenderer m_sr = colliderTF.GetComponent<SpriteRenderer>();
                bseView.StartCoroutine
                (
                 bseView.LoadSpriteAndReplace(m_imagePath, m_sr, (Texture2D obj) =>
                 {
                     m_sr.enabled = true;
                     tool.drager.dragTarget.GetComponent<Image>().enabled = false;
                     tool.BackPosition();
                     if (replaceCallback != null)
                     {
                         replaceCallback();
                     }
                 })
                );
            }
            else
            {
                colliderTF.GetComponent<SpriteRenderer>().enabled = true;
                tool.drager.dragTarget.GetComponent<Image>().enabled = false;
                tool.BackPosition();
            }
            // Subscribed as soon as this callback runs, which in the image branch is before the
            // sprite load completes.
            tool.drager.OnTweenOverAction += OnToolTweenBack;
        });
        mySequence.Play();

        if (removeCollider)
        {
            Collider2D removeColldier = target.GetComponent<Collider2D>();
            List<Collider2D> colliders = new List<Collider2D>();
            for (int i = 0; i < tool.colliders.Length; i++)
            {
                if (removeColldier != tool.colliders[i])
                {
                    colliders.Add(tool.colliders[i]);
                }
            }
            tool.colliders = colliders.ToArray();
        }
    }
    void OnToolTweenBack(UGUIDrag drager)
    {
        // Unsubscribing first keeps later tween-over events from reaching this helper after it is
        // destroyed.
        drager.OnTweenOverAction -= OnToolTweenBack;
        drager.dragTarget.GetComponent<Image>().enabled = true;
        drager.GetComponent<Image>().raycastTarget = true;
        drager.enabled = true;
        if (callback != null)
        {
            callback();
        }
        Destroy(gameObject);
    }

    System.Action callback = null;

    public void SetFinishCallBack(System.Action aCallback)
    {
        callback= aCallback;
    }

  System.Action replaceCallback = null;

    public void SetReplaceCallBack(System.Action aCallback)
    {
        replaceCallback = aCallback;
    }
}
