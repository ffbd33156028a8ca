// Stand-in for the drag-and-paint kit's ScribbleCheckData (written from its callers), see README.
using System.Collections.Generic;
using UnityEngine;

// A data asset (a ScriptableObject in the kit; the engine stand-in has none, so a plain engine Object made with new):
// the check points of an area, in its container's local units, and the grid they were laid on, in pixels
// (x 0.01 gives units).
public class ScribbleCheckData : Object
{
	public List<Vector2> checkPoints = new List<Vector2>();
	public Vector2 gridSize;
}
