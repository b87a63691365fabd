/*
 * Runs the game's rounds. A player has four tries to displace every tagged crate, and the score
 * counts crates displaced across tries. Bird reports launch and ramp mode, and crates report
 * displacement and sleep, through the public methods. After a shot, WaitForCratesToSleep decides
 * when the round is over. It then resets the bird for another try, starts a new game when tries
 * run out, or ends the game when all crates are down.
 */
using UnityEngine;
using System.Collections;

public class Game : MonoBehaviour
{
	[SerializeField] private GameObject birdObject;
	private Bird bird;
	[SerializeField] private GameObject splashTextObject;
	private GUIText splashText;
	[SerializeField] private GameObject scoreTextObject;
	private GUIText scoreText;
	[SerializeField] private GameObject triesObject;
	private GameObject[] triesObjects;
	private CameraController cameraController;
	private int crates;
	private int cratesDisplaced;
	private int cratesDisplacedThisRound;
	private int cratesAsleep;
	private int tries = 4;

	private bool firstTime = true;

	private void Awake()
	{
        // Counted once, so crate totals are compared against the crates present at startup.
        crates = GameObject.FindGameObjectsWithTag("Crate").Length;
		bird = birdObject.GetComponent<Bird>();
		splashText = splashTextObject.GetComponent<GUIText>();
		scoreText = scoreTextObject.GetComponent<GUIText>();
		cameraController = Camera.main.GetComponent<CameraController>();
		triesObjects = new GameObject[3] 
		{
			triesObject.transform.GetChild (0).gameObject, triesObject.transform.GetChild (1).gameObject, triesObject.transform.GetChild (2).gameObject
		};
	}

	private void Start()
	{
		FullReset ();
		splashText.text = "www.studio-site.example\n\nPress up and down to change the launch velocity\n\n" +
			"Try to knock down all the crates!\n\n" +
			"When ready, press space to change the ramp.";
	}



	private void FullReset()
	{
		scoreText.text = "Score: 0";
		Debug.Log ("Game full reset");
		bird.FullReset ();
		foreach (GameObject to in triesObjects) 
		{
			to.SetActive (true);
		}
		tries = 4;
		// Shows the finished game's total before cratesDisplaced is cleared below.
		splashText.text = "www.studio-site.example\n\n" +
			"Your score was " + cratesDisplaced + "\n\n" +
			"Press up or down to start again! \n\n" +
			"Remember to use space to change the ramp.";
		// On the first run, crates reset themselves after recording their start pose. Later games
		// reset each crate here, and the callers reset the bird.
		if (!firstTime)
		{
            foreach (GameObject crateObject in GameObject.FindGameObjectsWithTag("Crate"))
		    {
                crateObject.GetComponent<Crate>().Reset();
		    }
		}
		else
		{
			bird.Reset();
			firstTime = false;
		}
		cratesDisplaced = 0;
	}

	private void ResetBird()
	{
		tries--;
		if (tries > 0)
		{
			// Tries 3, 2 and 1 hide icons 2, 1 and 0; reaching 0 starts a new game instead.
			triesObjects [tries - 1].SetActive (false);
			splashText.text = "Press up or down to change velocity\nand space to change the ramp.";
		}
		else
		{
			FullReset();
		}
		bird.Reset();
		cameraController.SwitchToModeSetVelocity();
	}

	public void StartListeningToCrates()
	{
		Debug.Log ("StartListening");
		StartCoroutine ("WaitForCratesToSleep");
	}

	public void RampMode()
	{
		cameraController.SwitchToModeEditRamp ();
		splashText.text = "Press up or down to change the angle of the ramp, and space to fire.";
	}

	public void BirdLaunched()
	{
		splashText.text = string.Empty;
	}

	private IEnumerator WaitForCratesToSleep()
	{
		float waitStartTime = Time.time;
		cratesDisplacedThisRound = 0;
		while (true)
		{
			// Cleared before each end-of-frame wait, so the count only holds crates that reported
			// asleep since then.
			cratesAsleep = 0;
			yield return new WaitForEndOfFrame();
			// A round ends only after 4 seconds, with every crate asleep and the bird asleep,
			// resting or below y −85.
			if (Time.time - waitStartTime > 4f && cratesAsleep == crates)
			{
				if (birdObject.rigidbody2D.IsSleeping() || bird.Resting || birdObject.transform.position.y < -85f)
				{
					cratesDisplaced += cratesDisplacedThisRound;
					if (cratesDisplaced == crates)
					{
						GameWon();
					}
					else
					{
						Debug.Log ("ResetBird");
						ResetBird();
					}
					yield break;
				}
			}
		}
	}

	private void GameWon()
	{
		FullReset ();
		bird.Reset();
		cameraController.SwitchToModeSetVelocity();
	}

	public void CrateDisplaced()
	{
		cratesDisplacedThisRound++;
		// The score shows previous tries plus this round's crates.
		scoreText.text = "Score: " + (cratesDisplaced + cratesDisplacedThisRound);
	}

	public void CrateAsleep()
	{
		cratesAsleep++;
	}

	public void NoSplash()
	{
		splashText.text = string.Empty;
	}
}
