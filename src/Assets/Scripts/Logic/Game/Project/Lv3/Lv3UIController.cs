/*
    UI controller of lv3
*/
using UnityEngine;

public class Lv3UIController : BaseSpaUI {
    
    /// <summary>
    /// Step tools, unlocked one at a time by ActiveTools with indexes 2 (m_anceTool) to 5
    /// (m_stoneTool).
    /// </summary>
    public Transform m_anceTool;
    public Transform m_anceCreamTool;
    public Transform m_oilTool;
    public Transform m_stoneTool;
    
    public override void OnInit() {
        base.OnInit();
        // All four tools start greyed out and undraggable.
        ActiveTools(false);
    }
    
    public override void OnStart() {
        base.OnStart();
        BlockLayer.Show("BlockLayer2");
        // The side bar appears after one second, with input blocked until it does.
        PerformKit.performWithDelay(() => {
            ShowToolSideBar();
            BlockLayer.Remove();
        }, 1f);
    }
    
    // Active the step tool
    // Paramters: index means step number, active means whether the tool could be drag or not
    public void ActiveTools(bool active, int index = 0) {
        // Enabling touches only the tool for the given index and leaves the others as they are, so
        // tools unlocked earlier stay usable; an index outside 2 to 5, including the default 0,
        // changes nothing.
        if (active) {
            // Index 2 comes from foam clean finishing, 3 from exfoliant, 4 from cream and 5 from
            // oil popup success, all in Lv3ViewController.
            if (index == 2) {
                m_anceTool.GetComponent<UGUIDrag>().enabled = true;
                m_anceTool.Find("Target").GetComponent<UnityEngine.UI.Image>().color = new Color(1f, 1f, 1f, 1f);
            }
            if (index == 3) {
                m_anceCreamTool.GetComponent<UGUIDrag>().enabled = true;
                m_anceCreamTool.Find("Target").GetComponent<UnityEngine.UI.Image>().color = new Color(1f, 1f, 1f, 1f);
            }
            if (index == 4) {
                m_oilTool.GetComponent<UGUIDrag>().enabled = true;
                m_oilTool.Find("Target").GetComponent<UnityEngine.UI.Image>().color = new Color(1f, 1f, 1f, 1f);
            }
            if (index == 5) {
                m_stoneTool.GetComponent<UGUIDrag>().enabled = true;
                m_stoneTool.Find("Target").GetComponent<UnityEngine.UI.Image>().color = new Color(1f, 1f, 1f, 1f);
            }
        }
        else {
            // Disabling resets every tool at once: drag off and the Target image tinted grey at
            // 120/255 (about 0.47) per channel with full alpha.
            m_anceTool.GetComponent<UGUIDrag>().enabled = false;
            m_anceTool.Find("Target").GetComponent<UnityEngine.UI.Image>().color = new Color(120f/255f, 120f/255f, 120f/255f, 1f);
            m_anceCreamTool.GetComponent<UGUIDrag>().enabled = false;
            m_anceCreamTool.Find("Target").GetComponent<UnityEngine.UI.Image>().color = new Color(120f/255f, 120f/255f, 120f/255f, 1f);
            m_oilTool.GetComponent<UGUIDrag>().enabled = false;
            m_oilTool.Find("Target").GetComponent<UnityEngine.UI.Image>().color = new Color(120f/255f, 120f/255f, 120f/255f, 1f);
            m_stoneTool.GetComponent<UGUIDrag>().enabled = false;
            m_stoneTool.Find("Target").GetComponent<UnityEngine.UI.Image>().color = new Color(120f/255f, 120f/255f, 120f/255f, 1f);
        }
    }
}
