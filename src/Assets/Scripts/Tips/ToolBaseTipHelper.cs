/*
 * Base helper that listens to the UGUIDrag on its own GameObject. It forwards drag begin and end
 * to virtual hooks, for subclasses that manage the tips in m_tips.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ToolBaseTipHelper : MonoBehaviour
{
    public BaseTip[] m_tips;

    UGUIDrag m_drag;

    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Must run before drag events are forwarded, and requires a UGUIDrag on the same object.
    /// </summary>
    public void Init()
    {
        m_drag = GetComponent<UGUIDrag>();
        m_drag.OnBeginDragAction += dragToolBegin;
        m_drag.OnEndDragAction += dragToolEnd;

        OnInit();
    }

    protected virtual void OnInit()
    {

    }

    void dragToolBegin(UGUIDrag drager, PointerEventData eventData)
    {
        OnDragToolBegin(drager);
    }

    protected virtual void OnDragToolBegin(UGUIDrag drager)
    {

    }

    void dragToolEnd(UGUIDrag drager, PointerEventData eventData)
    {
        OnDragToolEnd(drager);
    }

    protected virtual void OnDragToolEnd(UGUIDrag drager)
    {

    }

    public virtual void OnStop()
    {

    }
}
