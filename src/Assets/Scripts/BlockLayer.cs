/*
 * Input-blocking overlays kept on a static stack: each instance adds itself in Awake and leaves on
 * destroy. Show instantiates a Resources prefab, and Remove destroys the newest one, optionally
 * after delay seconds; with an empty stack it does nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
public class BlockLayer : MonoBehaviour
{
    void Awake()
    {
        blocks.Add(this);
    }

    void OnDestroy()
    {
        blocks.Remove(this);
    }


    public static void Show(string name = "BlockLayer2")
    {
        Instantiate(Resources.Load<BlockLayer>(name));
    }


    static List<BlockLayer> blocks = new List<BlockLayer>();

    public static void Remove(float delay = 0)
    {
        if (blocks.Count > 0)
        {
            BlockLayer bl = blocks[blocks.Count - 1];
            blocks.RemoveAt(blocks.Count - 1);

            if (delay > 0)
            {
                Destroy(bl.gameObject, delay);
            }
            else
            {
                Destroy(bl.gameObject);
            }
        }
    }
}
