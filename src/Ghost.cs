/*
 * Draws a line behind the bird, 1 unit further in z, from its start point to the start plus a
 * velocity; Initialise must run before Reset.
 */
using UnityEngine;

public class Ghost : MonoBehaviour
{
	private Vector3 zOffset = new Vector3(0, 0, 1f);
	private LineRenderer lineRenderer;
	private Vector2 startPos;
	[SerializeField] private Color lineColour;

	public void Initialise(Vector2 pos)
	{
		lineRenderer = GetComponent<LineRenderer>();
		startPos = pos;
		lineRenderer.SetWidth(0.2f, 0);
		lineRenderer.SetPosition (0, (Vector3)startPos + zOffset);
		lineRenderer.SetColors (lineColour, lineColour);
	}

	public void Reset(Vector2 velocity)
	{
		lineRenderer.SetPosition (1, (Vector3)(startPos + velocity) + zOffset);
	}
}
