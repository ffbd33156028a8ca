// Stand-in for the drag-and-paint kit's SpriteMask (the custom one, not Unity's; written from its callers), see README.
using UnityEngine;

// Clips the sprites under it to a rectangle through its materials. State only: the rectangle and the materials.
public class SpriteMask : MonoBehaviour
{
	public Rect maskSize;
	public Material[] maskMaterials = new Material[1];
}
