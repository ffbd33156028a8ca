using UnityEngine;

// A guide arrow on a tool's target; finish once the target is done, so the tool shows it no more.
public class ArrowController : MonoBehaviour
{
    public bool finish = false;
}
