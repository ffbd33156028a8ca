/*
 * Level map UI holding its map view; Init does nothing.
 */
using UnityEngine;

public class BaseLevelMapUI : BaseView
{
    public BaseLevelMapView m_mapView;

    public void Init()
    {

    }
}
