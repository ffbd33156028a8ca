/*
 * Keeps an overlay instantiated from Resources but hidden: Init creates it inactive, and Show and
 * Remove toggle its active state instead of destroying it.
 */
using UnityEngine;

public class BlockLayerAds : MonoBehaviour
{
    public bool isAdBlock = false;

    private static bool isAdBlockShow = false;

    public void Show()
    {
        gameObject.SetActive(true);
    }

    public static BlockLayerAds Init(string name)
    {
        BlockLayerAds go=Instantiate(Resources.Load<BlockLayerAds>(name));
        go.gameObject.SetActive(false);

        return go;
    }

    public void Remove()
    {
        gameObject.SetActive(false);
    }
}
