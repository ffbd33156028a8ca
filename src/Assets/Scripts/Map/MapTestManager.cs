/*
 * Once the loading overlay is removed, waits one second and then starts loading the Map scene
 * through Loading.Create with a second argument of 0.
 */
using UnityEngine;
using System.Collections;

public class MapTestManager : GamePageManager
{
    public static MapTestManager Instance;

    void Awake()
    {
        Instance = this;
    }

    protected override void Init()
    {
    }

    protected override void OnLoadingRemoved()
    {
        StartCoroutine(StartAnim());
    }

    IEnumerator StartAnim()
    {
        yield return new WaitForSeconds(1);

        Loading.Create ("Map", 0);
    }
}
