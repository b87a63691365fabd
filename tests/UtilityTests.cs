/*
 * Checks the game's helper code against the engine: angle and point maths, collection filling,
 * vector and camera extensions, and rigidbody helpers. Each test starts from Engine.Clear. Screen
 * size is static and Clear leaves it as it was, so the camera test sets its own. AssertNear
 * compares by the length of the difference, within 0.001, and Vector2 arguments convert to Vector3
 * with z 0.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

// The tests share the stand-in's one static scene.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class UtilityTests
{
	private enum Side
	{
		Left,
		Right
	}

	public UtilityTests()
	{
		Engine.Clear();
	}

	[Fact]
	public void MathsMeasuresClockwiseAnglesAndPlacesPoints()
	{
		// Angles run clockwise from the first vector: +y is 270 degrees from +x, and -y is 90.
		Assert.Equal(270, Maths.Angle(new Vector2(1, 0), new Vector2(0, 1)), 3);
		Assert.Equal(90, Maths.Angle(new Vector2(1, 0), new Vector2(0, -1)), 3);
		// A centre of (1, 1), radius 2 and a quarter turn from +x give (1, 3).
		AssertNear(new Vector2(1, 3), Maths.GetCoordinateOnCircle(new Vector2(1, 1), 2, Maths.halfPi));
		Assert.Equal(90, Maths.GetOrientationInDirectionOfMovement(new Vector2(0, 3)).eulerAngles.z, 3);
		Assert.Equal(new Vector2(0, -1), Maths.GetClockwisePerpendicular(new Vector2(1, 0)));
		Vector2[] square = { new Vector2(0, 0), new Vector2(2, 0), new Vector2(2, 2), new Vector2(0, 2) };
		Assert.Equal(new Vector2(1, 1), Maths.GetCentroid(square));
		Assert.Equal(new Vector2(2, 2), Maths.GetClosestPosition(new Vector2(3, 4), square));
	}

	[Fact]
	public void MathsOrdersPointsClockwiseFromTheStartDirection()
	{
		Vector2[] points = { new Vector2(0, 1), new Vector2(-1, 0), new Vector2(0, -1) };
		// Turning clockwise from +x, down comes at 90 degrees, left at 180 and up at 270, so the
		// order is reversed.
		Vector2[] clockwise = { points[2], points[1], points[0] };
		Vector2 origin = new Vector2(5, 5);
		List<Vector2> flat = new List<Vector2>();
		List<Vector3> deep = new List<Vector3>();
		List<GameObject> objects = new List<GameObject>();
		foreach (Vector2 point in points)
		{
			flat.Add(origin + point);
			deep.Add(origin + point);
			objects.Add(new GameObject("Point"));
			objects[objects.Count - 1].transform.position = origin + point;
		}
		// The test covers three overloads: Vector2 points, Vector3 points, and objects ordered by
		// their transform positions.
		Assert.Equal(Array.ConvertAll(clockwise, p => origin + p), Maths.ReorderPointsAccordingToAngle(flat, origin, new Vector2(1, 0)));
		Assert.Equal(Array.ConvertAll(clockwise, p => (Vector3)(origin + p)), Maths.ReorderPointsAccordingToAngle(deep, origin, new Vector3(1, 0)));
		Assert.Equal(new[] { objects[2], objects[1], objects[0] }, Maths.ReorderPointsAccordingToAngle(objects, origin, new Vector3(1, 0)));
	}

	[Fact]
	public void PopulateFillsArraysListsAndDictionaries()
	{
		int[] array = new int[3];
		array.Populate(7);
		Assert.Equal(new[] { 7, 7, 7 }, array);
		List<string> list = new List<string> { "a" };
		list.Populate("b", 2);
		Assert.Equal(new[] { "a", "b", "b" }, list);
		Dictionary<Side, int> empty = new Dictionary<Side, int>();
		// An empty enum-keyed dictionary gains a key for each enum member; a non-empty one only
		// has its existing values replaced.
		empty.Populate(1);
		Assert.Equal(new Dictionary<Side, int> { [Side.Left] = 1, [Side.Right] = 1 }, empty);
		Dictionary<Side, int> some = new Dictionary<Side, int> { [Side.Right] = 0 };
		some.Populate(5);
		Assert.Equal(new Dictionary<Side, int> { [Side.Right] = 5 }, some);
	}

	[Fact]
	public void VectorExtensionsTurnAndTestCones()
	{
		Assert.Equal(new Vector2(0, -1), new Vector2(1, 0).ClockwisePerpendicular());
		AssertNear(new Vector2(0, 1), new Vector2(1, 0).RotatedBy(90));
		// From (1, 1), the point (3, 2) lies 26.6 degrees off +x and falls inside, while (2, 3)
		// lies 63.4 degrees off and falls outside, so 90 is the full width of the cone.
		Assert.True(new Vector2(3, 2).WithinAngle(new Vector2(1, 1), new Vector2(1, 0), 90));
		Assert.False(new Vector2(2, 3).WithinAngle(new Vector2(1, 1), new Vector2(1, 0), 90));
		Assert.Equal(new Vector2(1, 2), new Vector3(1, 2, 3).ToVector2());
	}

	[Fact]
	public void CameraExtensionsGiveOrthographicBoundsAndRefusePerspective()
	{
		Screen.width = 1600;
		Screen.height = 900;
		GameObject view = new GameObject("Camera");
		view.transform.position = new Vector3(10, 20, -10);
		Camera camera = view.AddComponent<Camera>();
		camera.orthographic = true;
		// At 1600 by 900 with the default size 5, the half height is 5 and the half width is 5 ×
		// 1600 / 900 ≈ 8.889; the bounds are the camera position minus and plus these.
		AssertNear(new Vector2(8.889f, 5), camera.Extents());
		AssertNear(new Vector2(1.111f, 15), camera.BoundsMin());
		AssertNear(new Vector2(18.889f, 25), camera.BoundsMax());

		camera.orthographic = false;
		// The engine's Debug.LogError writes to Console.Error, so the test swaps it for a
		// StringWriter to read the message.
		TextWriter console = Console.Error;
		StringWriter errors = new StringWriter();
		Console.SetError(errors);
		Assert.Equal(new Vector2(10, 20), camera.BoundsMin());
		Console.SetError(console);
		Assert.Contains("Camera is not orthographic!", errors.ToString());
	}

	[Fact]
	public void AddForceChangesVelocityAsEachModeDoes()
	{
		Rigidbody2D body = new GameObject("Body").AddComponent<Rigidbody2D>();
		body.mass = 2;
		ForceMode[] modes = { ForceMode.Force, ForceMode.Impulse, ForceMode.Acceleration, ForceMode.VelocityChange };
		// With mass 2, force 2 along x and one 0.02-second frame: Force gives 2 / 2 × 0.02 = 0.02,
		// Impulse 2 / 2 = 1, Acceleration 2 × 0.02 = 0.04, and VelocityChange 2.
		float[] changes = { 0.02f, 1, 0.04f, 2 };
		for (int i = 0; i < modes.Length; i++)
		{
			body.velocity = Vector2.zero;
			body.AddForce(2, 0, modes[i]);
			Engine.RunFrames(1);
			Assert.Equal(changes[i], body.velocity.x, 4);
		}
	}

	[Fact]
	public void MoveToPositionSlowsWithinOneUnit()
	{
		Rigidbody2D body = new GameObject("Body").AddComponent<Rigidbody2D>();
		body.MoveToPosition(new Vector3(0, 3), 2);
		AssertNear(new Vector2(0, 2), body.velocity);
		// Within one unit the speed scales with distance: a target 0.5 away at speed 2 gives 1.
		body.MoveToPosition(new Vector3(0, 0.5f), 2);
		AssertNear(new Vector2(0, 1), body.velocity);
	}

	internal static void AssertNear(Vector3 expected, Vector3 actual)
	{
		Assert.True((expected - actual).magnitude < 0.001f, $"expected ({expected.x}, {expected.y}, {expected.z}), got ({actual.x}, {actual.y}, {actual.z})");
	}
}
