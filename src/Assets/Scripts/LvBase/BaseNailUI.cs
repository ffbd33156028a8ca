/*
 * Nail screen UI that only holds a reference to its nail view.
 */
using UnityEngine;
using UnityEngine.UI;

public class BaseNailUI : BaseSalonUI
{
	public BaseNailView m_nailView;
}
