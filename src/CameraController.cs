/*
 * Places the main camera for each phase of a round. Update checks four mode flags in order, and
 * the first one set wins. Bird and Game switch the modes: a fixed start view while setting speed,
 * a wide crate view while editing the ramp, following the bird in flight, then easing to the crate
 * view.
 */
using UnityEngine;

public class CameraController : MonoBehaviour
{
	private Vector3 startPos;
	private Vector3 zOffset;
	[SerializeField] private GameObject birdObject;
	private float regularSize = 5;
	private float maxX = 80;
	private float minX;
	private float followTransitionX = 52;
	private float maxY;
	private float minY = -78;
	private Vector3 fullCrateViewPos = new Vector3(70.37022f, -72.92742f, -10);
	private float fullCrateViewSize = 12;
	private bool modeSetVelocity;
	private bool modeEditRamp;
	private bool modeFollowBird;
	private bool modeCrates;

	private void Awake()
	{
		startPos = transform.position;
		// The start position is the left and top limit while following the bird.
		minX = startPos.x;
		maxY = startPos.y;
		zOffset = new Vector3 (0, 0, transform.position.z);
		modeSetVelocity = true;
	}

	private void Update()
	{
		if(modeSetVelocity)
		{
			transform.position = startPos;
			camera.orthographicSize = regularSize;
		}
		else if(modeEditRamp)
		{
			transform.position = fullCrateViewPos;
			camera.orthographicSize = fullCrateViewSize;
		}
		else if (modeFollowBird)
		{
			Vector3 pos = birdObject.transform.position + zOffset;
			// The follow view is clamped to x between the start and 80, and y between −78 and the
			// start; past x 52 it hands over to the crate view.
			if (pos.x > maxX)
			{
				pos.x = maxX;
			}
			else if (pos.x < minX)
			{
				pos.x = minX;
			}
			
			if (pos.y < minY)
			{
				pos.y = minY;
			}
			else if (pos.y > maxY)
			{
				pos.y = maxY;
			}
			transform.position = pos;
			camera.orthographicSize = regularSize;
			if (pos.x > followTransitionX)
			{
				SwitchToModeCrates();
			}
		}
		else if (modeCrates)
		{
			if(transform.position != fullCrateViewPos)
			{
				Vector3 pos = transform.position;
				// Steps 0.3 units per frame toward the crate view and snaps once within 0.3
				// (squared, 0.09), so it can't step past and jitter.
				pos = pos + ((fullCrateViewPos - transform.position).normalized * 0.3f);
				if((fullCrateViewPos - pos).sqrMagnitude < 0.09f)
				{
					pos = fullCrateViewPos;
				}
				transform.position = pos;
			}
			// Zooms out by 0.2 per frame, so going from size 5 to 12 takes about 35 frames.
			if(camera.orthographicSize < fullCrateViewSize)
			{
				camera.orthographicSize += 0.2f;
			}
		}
	}

	public void SwitchToModeSetVelocity()
	{
		// Update tests the set-velocity flag first, so it takes precedence over any flag left set.
		modeSetVelocity = true;
		modeFollowBird = false;
		modeCrates = false;
	}

	public void SwitchToModeEditRamp()
	{
		modeSetVelocity = false;
		modeEditRamp = true;
		modeFollowBird = false;
		modeCrates = false;
	}

	public void SwitchToModeFollowBird()
	{
		modeSetVelocity = false;
		modeEditRamp = false;
		modeFollowBird = true;
		modeCrates = false;
	}

	public void SwitchToModeCrates()
	{
		modeSetVelocity = false;
		modeEditRamp = false;
		modeFollowBird = false;
		modeCrates = true;

	}
}
