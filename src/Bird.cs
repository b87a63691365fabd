/*
 * Runs one launch of the bird. Reset parks it, kinematic, at its start point, and after a short
 * delay the player sets launch speed and then ramp angle with Up and Down, confirming each with
 * Fire1. Fire hands the bird to physics and tells Game and the camera. It then watches until the
 * bird passes the crates, stops or falls, and asks Game to start counting settled crates. A
 * coroutine started in Start runs for the object's whole life and keeps Resting current, so Game
 * can tell when the bird has stopped. The aim line shows the chosen velocity, while the Ghost line
 * and ghost ramp keep the previous shot visible.
 */
using UnityEngine;
using System.Collections;

public class Bird : MonoBehaviour
{
	private Vector2 startPos;
	private Vector3 lineZOffset = new Vector3(0, 0, 0.5f);
	private LineRenderer lineRenderer;
	[SerializeField] private Color lineColour;
	public GameObject ghostObject;
	private Ghost ghost;
	public GameObject velDirObject;
	private Vector2 velDir;
	[SerializeField] private GameObject gameControllerObject;
	private Game gameController;
	private float minVel = 0.1f;
	private float maxVel = 20f;
	private float currentVel;
	private float hudModifier = 0.4f;
	[SerializeField] private GameObject rampObject;
	[SerializeField] private GameObject ghostRampObject;
	private float startVel = 5f;
	private float minAngle = -30f;
	private float maxAngle = 30f;
	private float startAngle;
	private float currentAngle;
    public bool Resting { get; private set; }
	private float stuckDistance = 0.4f;
	private float timeTilStuck = 4f;
    private Vector3 previousPosition;
    private float sqrStuckDistance;
    private float prevPosTime;
    private CameraController cameraController;
    private void Awake()
	{
        // DiscernIfResting compares squared distances to avoid a square root, so 0.4 units becomes
        // 0.16.
        sqrStuckDistance = stuckDistance * stuckDistance;
        startPos = transform.position;
		lineRenderer = GetComponent<LineRenderer> ();
		lineRenderer.SetWidth (0.2f, 0);
		lineRenderer.SetColors (lineColour, lineColour);
		ghost = ghostObject.GetComponent<Ghost>();
		ghost.Initialise(transform.position);
		gameController = gameControllerObject.GetComponent<Game>();
		// Only the direction of the child marker is kept; the speed comes from currentVel.
		velDir = velDirObject.transform.localPosition.normalized;
		startAngle = rampObject.transform.rotation.eulerAngles.z;
		currentAngle = startAngle;
        cameraController = Camera.main.GetComponent<CameraController>();
        // The aim line is anchored at the start point, and its other end moves as the velocity
        // changes.
        lineRenderer.SetPosition(0, transform.position + lineZOffset);
    }

    private void Start()
    {
        StartCoroutine("UpdateResting");
    }

    public void Reset()
	{
        transform.position = startPos;
        // Kinematic keeps gravity off, so the bird waits at the start until Fire.
        rigidbody2D.isKinematic = true;
        // Restarts the resting timer so a stop from the last shot doesn't carry over.
        prevPosTime = Time.time;
		// Ghost gets the speed of the shot just made, before input changes currentVel, so it marks
		// the previous launch.
		ghost.Reset ((velDir * currentVel * hudModifier));
		StartCoroutine ("WaitForInputToStart");
	}

	public void FullReset()
	{
		// Collapses the aim line onto the start point until input moves it.
		lineRenderer.SetPosition (1, transform.position + lineZOffset);
		currentVel = startVel;
		currentAngle = startAngle;
		rampObject.transform.rotation = Quaternion.Euler (0, 0, startAngle);
		ghostRampObject.SetActive (false);
	}

    private void DiscernIfResting()
    {
        // Moving more than 0.4 units re-anchors the check; staying within that distance for over 4
        // seconds marks the bird as resting.
        if((transform.position - previousPosition).sqrMagnitude > sqrStuckDistance)
        {
            previousPosition = transform.position;
            prevPosTime = Time.time;
            Resting = false;
        }
        else if(!Resting && Time.time - prevPosTime > timeTilStuck)
        {
            Resting = true;
        }
        Debug.DrawLine(previousPosition, transform.position, Color.magenta);
    }

    //Coroutines
    private IEnumerator WaitForInputToStart()
    {
        yield return new WaitForSeconds(0.1f);
        Debug.Log("WaitForInput");
        StartRound();
    }

	private void StartRound()
	{
		Debug.Log ("GetInputForVelocity");
		StartCoroutine ("GetInputForVelocity");
	}

	private IEnumerator GetInputForVelocity()
	{
		while (true)
		{
			// Each frame a held button changes speed by 0.1, clamped to 0.1–20. The line is drawn
			// at 0.4 of the speed, so a speed of 5 shows as 2 units.
			if(Input.GetButton("Up"))
			{
				currentVel += 0.1f;
			}
			else if(Input.GetButton("Down"))
			{
				currentVel -= 0.1f;
			}

			if (currentVel < minVel)
			{
				currentVel = minVel;
			}
			else if (currentVel > maxVel)
			{
				currentVel = maxVel;
			}
			lineRenderer.SetPosition (1, lineZOffset + transform.position + ((Vector3)(velDir * currentVel * hudModifier)));

			// Ramp input takes over and this coroutine ends, so Up and Down now steer only the
			// angle.
			if(Input.GetButtonDown("Fire1"))
			{
				StartCoroutine("GetInputForRamp");
				gameController.RampMode();
				yield break;
			}
			yield return null;
		}
	}

	private IEnumerator GetInputForRamp()
	{
		// Starting a coroutine runs it up to its first yield at once, so without this delay the
		// same Fire1 press would still read as down and fire immediately.
		yield return new WaitForSeconds (0.1f);
		Debug.Log ("GetInputForRamp");
		while (true)
		{
			// The angle moves 0.1 degrees per frame, clamped to −30…30.
			if(Input.GetButton("Up"))
			{
				currentAngle += 0.1f;
			}
			else if(Input.GetButton("Down"))
			{
				currentAngle -= 0.1f;
			}
			
			if (currentAngle < minAngle)
			{
				currentAngle = minAngle;
			}
			else if (currentAngle > maxAngle)
			{
				currentAngle = maxAngle;
			}
			rampObject.transform.rotation = Quaternion.Euler (0, 0, currentAngle);
			
			if(Input.GetButtonDown("Fire1"))
			{
				Fire();
				cameraController.SwitchToModeFollowBird();
				yield break;
			}
			yield return null;
		}
	}

	private void Fire()
	{
		Debug.Log ("Fire");
		// Physics takes over, and the launch speed equals currentVel along velDir, for example 5
		// units per second.
		rigidbody2D.isKinematic = false;
		rigidbody2D.velocity = velDir * currentVel;
		gameController.BirdLaunched ();
		// The ghost ramp is left at this angle so the next round can compare against it.
		ghostRampObject.SetActive (true);
		ghostRampObject.transform.rotation = Quaternion.Euler (0, 0, currentAngle);
		StartCoroutine ("NotifyWhenOverRamp");
	}

    private IEnumerator UpdateResting()
    {
        // Runs every frame for the bird's whole life, independent of the round state.
        while(true)
        {
            DiscernIfResting();
            yield return null;
        }
    }

    private IEnumerator NotifyWhenOverRamp()
    {
        Debug.Log("Notify");
        // Crate tracking starts once the bird passes x 72.5, or stops or falls short of it, so the
        // wait for crates to settle begins late.
        while (transform.position.x < 72.5f && !rigidbody2D.IsSleeping() && transform.position.y >= -85f)
        {
            yield return null;
        }
        Debug.Log("ListenToCrates");
        gameController.StartListeningToCrates();
    }
}
