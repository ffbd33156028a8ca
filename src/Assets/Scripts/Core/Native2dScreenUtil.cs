using UnityEngine;

// The screen's edges in world units, seen through the main camera.
public static class Native2dScreenUtil
{
	public static Vector3 GetScreenBottomLeft()
	{
		return Camera.main.ScreenToWorldPoint(new Vector3(0, 0, 0));
	}

	public static Vector3 GetScreenBottomRight()
	{
		return Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, 0, 0));
	}

	public static float GetScreenWidth()
	{
		return GetScreenBottomRight().x - GetScreenBottomLeft().x;
	}
}
