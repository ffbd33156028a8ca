/*
 * Holds a tip Transform; its Start and Update are empty.
 */
using UnityEngine;

public class GameObjectBindingTip : MonoBehaviour
{
    public Transform m_tip;

    void Start()
    {

    }

    void Update()
    {

    }
}
