/*
 * Level map view holding its map UI; Init does nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class BaseLevelMapView : BaseView
{
    public BaseLevelMapUI m_mapUI;

    public void Init()
    {
        
    }
}
