/*
 * Builds the objects a play-through needs in the engine's shared object list, wires the game
 * scripts' fields by reflection, and lets a host read back what the scripts changed. Set writes
 * each component's fields as soon as the component is added, before any frame runs. The engine
 * calls Awake on the first RunFrames, so the scripts find their fields already filled. After
 * Build, PlaceCrate moves crates between frames, while Status, TriesShown and CratesRed only read
 * the camera, bird, texts, icons and crate colours.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The host's part that a scene file plays in the engine: the objects that the game's scripts look
/// up, with their [SerializeField] fields set.
/// </summary>
public class GameScene
{
	public GameObject bird;
	public Camera camera;
	public GUIText splashText;
	public GUIText scoreText;
	public GameObject tries;
	public GameObject ramp;
	public GameObject ghostRamp;
	public LineRenderer ghostLine;
	/// <summary>
	/// The array's length sets how many crates Build makes, and Build fills every slot.
	/// </summary>
	public GameObject[] crates = new GameObject[4];

	public static GameScene Build()
	{
		GameScene scene = new GameScene();
		scene.bird = new GameObject("Bird");
		GameObject controller = new GameObject("Game controller") { tag = "GameController" };

		// The MainCamera tag is what Camera.main searches for.
		GameObject cameraObject = new GameObject("Main Camera") { tag = "MainCamera" };
		cameraObject.transform.position = new Vector3(0, 0, -10);
		scene.camera = cameraObject.AddComponent<Camera>();
		scene.camera.orthographic = true;
		Set(cameraObject.AddComponent<CameraController>(), "birdObject", scene.bird);

		scene.splashText = new GameObject("Splash text").AddComponent<GUIText>();
		scene.scoreText = new GameObject("Score text").AddComponent<GUIText>();
		scene.tries = new GameObject("Tries");
		// There must be exactly three icons: TriesShown reads children 0 to 2, so fewer would
		// throw when it indexes them.
		for (int i = 0; i < 3; i++)
		{
			new GameObject("Try icon " + i).transform.parent = scene.tries.transform;
		}
		Set(controller.AddComponent<Game>(), "birdObject", scene.bird, "splashTextObject", scene.splashText.gameObject,
			"scoreTextObject", scene.scoreText.gameObject, "triesObject", scene.tries);

		// Launched down and to the right, a shot passes x 72.5 and then falls below y -85.
		GameObject marker = new GameObject("Launch direction");
		marker.transform.parent = scene.bird.transform;
		marker.transform.localPosition = new Vector3(1, -1);
		GameObject ghost = new GameObject("Ghost");
		scene.ghostLine = ghost.AddComponent<LineRenderer>();
		Set(ghost.AddComponent<Ghost>(), "lineColour", new Color(1, 1, 1, 0.5f));
		scene.ramp = new GameObject("Ramp");
		scene.ghostRamp = new GameObject("Ghost ramp");
		scene.bird.AddComponent<LineRenderer>();
		// The bird starts kinematic, so the engine skips its physics step until something clears
		// the flag.
		scene.bird.AddComponent<Rigidbody2D>().isKinematic = true;
		Set(scene.bird.AddComponent<Bird>(), "lineColour", Color.white, "ghostObject", ghost, "velDirObject", marker,
			"gameControllerObject", controller, "rampObject", scene.ramp, "ghostRampObject", scene.ghostRamp);

		for (int i = 0; i < scene.crates.Length; i++)
		{
			scene.crates[i] = new GameObject("Crate " + i) { tag = "Crate" };
			// The crates sit 1.5 apart at y -80: x is 74, 75.5, 77 and 78.5.
			scene.crates[i].transform.position = new Vector3(74 + 1.5f * i, -80);
			scene.crates[i].AddComponent<Rigidbody2D>();
			scene.crates[i].AddComponent<SpriteRenderer>();
			scene.crates[i].AddComponent<Crate>();
		}
		return scene;
	}

	/// <summary>
	/// Leaves crate i where an impact would: the stand-in's physics has no collisions.
	/// </summary>
	public void PlaceCrate(int i, float x, float y, float angle)
	{
		crates[i].transform.position = new Vector3(x, y);
		crates[i].transform.rotation = Quaternion.Euler(0, 0, angle);
	}

	public string Status()
	{
		Vector3 view = camera.transform.position;
		Vector3 at = bird.transform.position;
		// A null splash text prints as nothing, and line breaks become " / " so each status stays
		// on one line.
		return string.Format("t {0:F2} | camera ({1:F2}, {2:F2}) size {3:F1} | bird ({4:F2}, {5:F2}) | splash \"{6}\" | {7} | tries {8} | red {9}",
			Time.time, view.x, view.y, camera.orthographicSize, at.x, at.y, splashText.text?.Replace("\n", " / "), scoreText.text, TriesShown().Count(shown => shown), CratesRed().Count(red => red));
	}

	public bool[] TriesShown()
	{
		// This reads activeSelf, so an icon counts as shown even while its parent is inactive.
		return Enumerable.Range(0, 3).Select(i => tries.transform.GetChild(i).gameObject.activeSelf).ToArray();
	}

	public bool[] CratesRed()
	{
		return crates.Select(c => c.GetComponent<SpriteRenderer>().color.Equals(Color.red)).ToArray();
	}

	/// <summary>
	/// Sets fields by name, private ones too, as the scene file does before Awake.
	/// </summary>
	private static void Set(Component component, params object[] namesAndValues)
	{
		// Pairs run name then value; a name that isn't found gives a null FieldInfo, so the call
		// throws, and an odd count fails on the missing value.
		for (int i = 0; i < namesAndValues.Length; i += 2)
		{
			FieldInfo field = component.GetType().GetField((string)namesAndValues[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			field.SetValue(component, namesAndValues[i + 1]);
		}
	}
}
