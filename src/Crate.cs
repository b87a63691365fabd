/*
 * Each crate tells Game once when it is knocked from its start pose. It also reports being asleep
 * on every frame it sleeps or sits below y −85.
 */
using UnityEngine;
using System.Collections;

public class Crate : MonoBehaviour
{
	private Vector2 startPos;
	private bool displaced;
	private Game gameController;

	private void Awake()
	{
        gameController = GameObject.FindGameObjectWithTag("GameController").GetComponent<Game>();
        StartCoroutine("SetStartPosAndReset");
        // Stays true until the start pose is recorded, so no displacement is reported before then.
        displaced = true;
    }

	private void Update()
	{

		float rot = transform.rotation.eulerAngles.z;
		// Displaced means moved more than 0.2 units or tilted more than 10 degrees either way,
		// since a z of 350 equals −10.
		if(!displaced && ((transform.position.ToVector2() - startPos).magnitude > 0.2f || (rot > 10 && rot < 180) || (rot > 180 && rot < 350)))
		{
			Displaced();
		}
		else if(rigidbody2D.IsSleeping() || transform.position.y < -85f)
		{
			Asleep();
		}
	}

	private void Displaced()
	{
		GetComponent<SpriteRenderer>().color = Color.red;
		displaced = true;
		gameController.CrateDisplaced();
	}

	private void Asleep()
	{
		gameController.CrateAsleep();
	}

	public void Reset()
	{
		displaced = false;
		transform.position = startPos;
		transform.rotation = Quaternion.identity;
		rigidbody2D.velocity = Vector2.zero;
		rigidbody2D.angularVelocity = 0;
		GetComponent<SpriteRenderer> ().color = Color.white;
	}

    private IEnumerator SetStartPosAndReset()
    {
        // The start pose is taken two frame-ends after Awake; Reset then clears the flag.
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        startPos = transform.position;
        Reset();

    }
}
