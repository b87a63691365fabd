/*
 * 2D vector helpers: clockwise perpendicular, rotation by degrees counterclockwise, and a cone
 * test where the angle is the cone's full width.
 */
using UnityEngine;
public static class Vector2Extensions
{
	public static Vector2 ClockwisePerpendicular(this Vector2 v)
	{
		return new Vector2 (v.y, v.x * -1f);
	}
	
	public static Vector2 RotatedBy(this Vector2 v, float angle)
	{
		return Quaternion.Euler(0, 0, angle) * v;
	}
	
	public static bool WithinAngle(this Vector2 v, Vector2 origin, Vector2 direction, float angle)
	{
		return Vector2.Angle(v - origin, direction) < angle * 0.5f;
	}
}
