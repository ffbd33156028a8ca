/*
 * Dressup view that keeps a reference back to its dressup UI.
 */
using UnityEngine;
using UnityEngine.UI;

public class BaseDressupView : BaseSalonView
{
    public BaseDressupUI m_dressupUI;
}
