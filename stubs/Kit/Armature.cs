// Stand-in for the Bones2D runtime's Bone2D.Armature (written from its callers), see README.
using UnityEngine;

namespace Bone2D
{
	// A bone-animated figure. Its callers only use its transform and the Animator on it or its children.
	public class Armature : MonoBehaviour
	{
	}
}
