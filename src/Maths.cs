/*
 * Static 2D geometry helpers: points on circles, facing rotations, perpendiculars, centroids,
 * nearest points, and sorting points by clockwise angle around an origin.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static class Maths
{
	/// <summary>
	/// Float values of π/4, π/2 and 2π.
	/// </summary>
	public const float quarterPi = 0.7853982f;
	public const float halfPi = 1.5707964f;
	public const float twoPi = 6.2831855f;

	/// <summary>
	/// The angle is in radians, and z is 0.
	/// </summary>
	public static Vector3 GetCoordinateOnCircle(Vector2 origin, float radius, float angle)
	{
		return new Vector3 (origin.x + radius * Mathf.Cos (angle), origin.y + radius * Mathf.Sin (angle));
	}

	public static Quaternion GetOrientationInDirectionOfMovement(Vector2 velocity)
	{
		// Atan2 gives radians counterclockwise from +x, so a velocity of (0,1) faces 90 degrees.
		return Quaternion.Euler (0, 0, (Mathf.Atan2 (velocity.y, velocity.x)) * Mathf.Rad2Deg);
	}

	public static Vector2 GetClockwisePerpendicular(Vector2 v)
	{
		 // (1,0) becomes (0,−1), a quarter turn clockwise.
		 return new Vector2(v.y, v.x * -1);
	}

	public static Vector2 GetCentroid(Vector2[] vectors)
	{
		Vector2 sum = Vector2.zero;
		foreach (Vector2 v in vectors) 
		{
			sum += v;
		}
		// An empty array divides zero by zero and yields NaN.
		return (sum / vectors.Length);
	}

	public static Vector2 GetClosestPosition(Vector2 originPos, Vector2[] positions)
	{
		float minSqrMag = float.MaxValue;
		// With no positions, this max-value point is returned; on a tie, the first closest point
		// wins.
		Vector2 best = new Vector2(float.MaxValue,float.MaxValue);
		foreach (Vector2 pos in positions) 
		{
			float sqrMag = (pos-originPos).sqrMagnitude;
			if (sqrMag < minSqrMag)
			{
				minSqrMag = sqrMag;
				best = pos;
			}
		}
		return best;
	}

	public static float Angle(Vector2 from, Vector2 to)
	{
		// Vector2.Angle is unsigned, 0–180. A positive cross z means 'to' lies counterclockwise,
		// so the result is measured clockwise through 0–360: from (1,0) to (0,1) gives 270, and to
		// (0,−1) gives 90.
		return (Vector3.Cross (from, to).z > 0) ? 360 - Vector2.Angle (from, to) : Vector2.Angle (from, to);
	}

	public static List<Vector3> ReorderPointsAccordingToAngle(List<Vector3> originalList, Vector3 origin, Vector3 startAngle)
	{
		List<KeyValuePair<int, float>> angleDict = new List<KeyValuePair<int, float>>();

		for (int i = 0; i < originalList.Count; i++)
		{
			angleDict.Add(new KeyValuePair<int, float>(i, Angle(startAngle, originalList[i] - origin)));
		}
		// Indices are sorted by clockwise angle from startAngle, and the points are then copied in
		// that order. List.Sort isn't stable, so points with equal angles may come in any order.
		angleDict.Sort((x, y) => x.Value.CompareTo(y.Value));
		List<Vector3> newList = new List<Vector3> ();
		for (int i = 0; i < originalList.Count; i++) 
		{
			newList.Add(originalList[angleDict[i].Key]);
		}
		return newList;
	}

	public static List<Vector2> ReorderPointsAccordingToAngle(List<Vector2> originalList, Vector2 origin, Vector2 startAngle)
	{
		List<KeyValuePair<int, float>> angleDict = new List<KeyValuePair<int, float>>();
		
		for (int i = 0; i < originalList.Count; i++)
		{
			angleDict.Add(new KeyValuePair<int, float>(i, Angle(startAngle, originalList[i] - origin)));
		}
		angleDict.Sort((x, y) => x.Value.CompareTo(y.Value));
		List<Vector2> newList = new List<Vector2> ();
		for (int i = 0; i < originalList.Count; i++) 
		{
			newList.Add(originalList[angleDict[i].Key]);
		}
		return newList;
	}

	public static List<GameObject> ReorderPointsAccordingToAngle(List<GameObject> originalList, Vector3 origin, Vector3 startAngle)
	{
		List<KeyValuePair<int, float>> angleDict = new List<KeyValuePair<int, float>>();
		
		for (int i = 0; i < originalList.Count; i++)
		{
			// Objects are ordered by their positions; z is dropped when passed to Angle.
			angleDict.Add(new KeyValuePair<int, float>(i, Angle(startAngle, originalList[i].transform.position - origin)));
		}
		angleDict.Sort((x, y) => x.Value.CompareTo(y.Value));
		List<GameObject> newList = new List<GameObject> ();
		for (int i = 0; i < originalList.Count; i++) 
		{
			newList.Add(originalList[angleDict[i].Key]);
		}
		return newList;
	}
}
