/*
 * Adds ForceMode support to Rigidbody2D, whose AddForce here takes a plain force, plus a
 * velocity-based move toward a point.
 */
using UnityEngine;

public static class Physics2DExtensions
{
	public static void AddForce(this Rigidbody2D rigidbody2D, Vector2 force, ForceMode mode = ForceMode.Force) 
	{
		switch (mode)
		{
		case ForceMode.Force:
			rigidbody2D.AddForce(force);
			break;
		case ForceMode.Impulse:
			// The impulse is spread over one physics step, so an impulse of (1,0) with a step of
			// 0.02 becomes a force of (50,0).
			rigidbody2D.AddForce(force / Time.fixedDeltaTime);
			break;  
		case ForceMode.Acceleration:
			rigidbody2D.AddForce(force * rigidbody2D.mass);
			break;
		case ForceMode.VelocityChange:
			rigidbody2D.AddForce(force * rigidbody2D.mass / Time.fixedDeltaTime);
			break;
		}
	}
	
	public static void AddForce(this Rigidbody2D rigidbody2D, float x, float y, ForceMode mode = ForceMode.Force) 
	{
		rigidbody2D.AddForce(new Vector2(x, y), mode);
	}
	
	public static void MoveToPosition(this Rigidbody2D rigidbody2D, Vector3 position, float maxSpeed)
	{
		// Distances under 1 unit keep their length, so speed tapers near the target: 0.5 units
		// away at maxSpeed 4 gives a speed of 2.
		Vector2 vel = (position - rigidbody2D.gameObject.transform.position);
		if (vel.sqrMagnitude > 1)
		{
			vel = vel.normalized;
		}
		vel *= maxSpeed;
		Debug.DrawRay(rigidbody2D.gameObject.transform.position, vel);
		rigidbody2D.velocity = vel;
	}
}
