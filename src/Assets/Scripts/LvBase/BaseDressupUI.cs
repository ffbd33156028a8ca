/*
 * Dressup screen UI that keeps a link to its view; Init is empty.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class BaseDressupUI : BaseSalonUI
{
	public BaseDressupView m_dressupView;

    public void Init()
    {
    }
}
