/*
 * Gives an orthographic camera's world-space half size and corner points; a perspective camera
 * logs an error and gets zero extents.
 */
using UnityEngine;

public static class CameraExtensions
{
	public static Vector2 BoundsMin(this Camera camera)
	{
		return camera.transform.position.ToVector2() - camera.Extents();
	}
	
	public static Vector2 BoundsMax(this Camera camera)
	{
		return camera.transform.position.ToVector2() + camera.Extents();
	}
	
	public static Vector2 Extents(this Camera camera)
	{
		if (camera.orthographic)
		{
			// Width scales by aspect ratio, so size 5 at 1600×900 gives about 8.9.
			return new Vector2(camera.orthographicSize * Screen.width/Screen.height, camera.orthographicSize);
		}
		else
		{
			Debug.LogError("Camera is not orthographic!", camera);
			return new Vector2();
		}
	}
}
