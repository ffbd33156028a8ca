public class ToolHoverAnimHelper : UnityEngine.MonoBehaviour
{
	private void Start()
	{
	}

	private void Update()
	{
	}

	/// <summary>
	/// Blocks input and the tool's dragging, and drops the target's collider from tool.colliders so
	/// it is not hit again. It then runs action. FinishAnim must follow to lift both.
	/// </summary>
	public void AnimGameObject(CollisionTriggerTool tool, UnityEngine.GameObject target, System.Action action, bool removeCollider = true)
	{
		BlockLayer.Show("BlockLayer2");
		UnityEngine.Transform transform = target.transform;
		tool.drager.enabled = false;
		if (removeCollider)
		{
			UnityEngine.Collider2D targetCollider = target.GetComponent<UnityEngine.Collider2D>();
			System.Collections.Generic.List<UnityEngine.Collider2D> keptColliders = new System.Collections.Generic.List<UnityEngine.Collider2D>();
			for (int i = 0; i < tool.colliders.Length; i++)
			{
				if (targetCollider != tool.colliders[i])
				{
					keptColliders.Add(tool.colliders[i]);
				}
			}
			tool.colliders = keptColliders.ToArray();
		}
		if (action != null)
		{
			action();
		}
	}

	public void FinishAnim(CollisionTriggerTool tool)
	{
		tool.BackPosition();
		// Hooked after BackPosition, so the handler runs when the tool's tween back ends.
		tool.drager.OnTweenOverAction += new System.Action<UGUIDrag>(this.OnToolTweenBack);
	}

	private void OnToolTweenBack(UGUIDrag drager)
	{
		// A new delegate for the same method and object compares equal, so this unhooks the one
		// added above.
		drager.OnTweenOverAction -= new System.Action<UGUIDrag>(this.OnToolTweenBack);
		drager.GetComponent<UnityEngine.UI.Image>().raycastTarget = true;
		drager.enabled = true;
		BlockLayer.Remove(0f);
		// The helper serves one animation and then removes itself.
		UnityEngine.Object.Destroy(base.gameObject);
	}
}
