/*
 * Drops z to give the vector's x and y as a Vector2.
 */
using UnityEngine;
public static class Vector3Extensions
{
	public static Vector2 ToVector2(this Vector3 v)
	{
		return new Vector2 (v.x, v.y);
	}
}
