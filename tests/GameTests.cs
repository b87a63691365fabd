/*
 * Plays whole rounds through the example scene, which is rebuilt for each test after the engine's
 * shared scene is cleared. Input comes only from held buttons, frame counts of 0.02 seconds each,
 * and PlaceCrate. The tests then check the aim line, ramp, camera, texts, try icons, crates and
 * bird. Shoot sets full speed, enters ramp mode with one Fire1 press, then fires with a second
 * press. Most tests then let frames pass until the shot ends as a miss, a score or a reset.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The game's jobs, through the example's scene and the stand-in's frames.
/// </summary>
public class GameTests
{
	private const string ShortHelp = "Press up or down to change velocity\nand space to change the ramp.";
	private readonly GameScene scene;

	public GameTests()
	{
		Engine.Clear();
		scene = GameScene.Build();
	}

	[Fact]
	public void ARoundAimsSetsTheRampFiresAndEndsInAMiss()
	{
		Hold("Up", 200);
		LineRenderer aim = scene.bird.GetComponent<LineRenderer>();
		// This is the aim line's length after 200 frames of Up; the precision argument rounds both
		// values to three decimals.
		Assert.Equal(8, (aim.GetPosition(1) - aim.GetPosition(0)).magnitude, 3);

		Hold("Fire1", 1);
		Engine.RunFrames(1);
		Assert.Equal("Press up or down to change the angle of the ramp, and space to fire.", scene.splashText.text);
		UtilityTests.AssertNear(new Vector3(70.37022f, -72.92742f, -10), scene.camera.transform.position);
		Assert.Equal(12, scene.camera.orthographicSize);
		Hold("Down", 400);
		Assert.Equal(330, scene.ramp.transform.rotation.eulerAngles.z, 2);

		Hold("Fire1", 1);
		// The launch velocity is speed 20 along the marker's (1, -1) direction, about (14.142,
		// -14.142).
		Vector2 launch = new Vector2(1, -1).normalized * 20;
		Assert.False(scene.bird.rigidbody2D.isKinematic);
		UtilityTests.AssertNear(launch, scene.bird.rigidbody2D.velocity);
		Assert.Equal("", scene.splashText.text);
		Assert.True(scene.ghostRamp.activeSelf);
		Assert.Equal(330, scene.ghostRamp.transform.rotation.eulerAngles.z, 2);
		Engine.RunFrames(100);
		// After 100 frames (2 seconds) in flight, the camera follows the bird at z -10.
		UtilityTests.AssertNear(scene.bird.transform.position + new Vector3(0, 0, -10), scene.camera.transform.position);
		Engine.RunFrames(200);
		UtilityTests.AssertNear(new Vector3(70.37022f, -72.92742f, -10), scene.camera.transform.position);
		Assert.InRange(scene.camera.orthographicSize, 12, 12.21f);

		Engine.RunFrames(200);
		Assert.Equal(new[] { true, true, false }, scene.TriesShown());
		Assert.Equal(ShortHelp, scene.splashText.text);
		UtilityTests.AssertNear(new Vector2(0, 0), scene.bird.transform.position);
		Assert.True(scene.bird.rigidbody2D.isKinematic);
		// The ghost line ends 0.4 of the launch velocity from the origin, at about (5.657, -5.657,
		// 1).
		UtilityTests.AssertNear((Vector3)(launch * 0.4f) + new Vector3(0, 0, 1), scene.ghostLine.GetPosition(1));
		UtilityTests.AssertNear(new Vector3(0, 0, -10), scene.camera.transform.position);
		Assert.Equal(5, scene.camera.orthographicSize);
	}

	[Fact]
	public void AShotThatStopsShortOfTheCratesStillEndsInAMiss()
	{
		Shoot();
		Engine.RunFrames(10);
		// Stopped on the way, as a collision would leave it.
		scene.bird.rigidbody2D.velocity = Vector2.zero;
		Engine.RunFrames(250);
		Assert.Equal(new[] { true, true, false }, scene.TriesShown());
		UtilityTests.AssertNear(new Vector2(0, 0), scene.bird.transform.position);
	}

	[Fact]
	public void CratesMovedOrTippedAfterTheBirdPassesTurnRedAndScore()
	{
		Shoot();
		Engine.RunFrames(270);
		// Crate 0 drops 0.1 and tips 15 degrees, crate 1 rises 0.5, crate 2 shifts 0.1 and tips 5,
		// and crate 3 stays put; only the first two count, so the score is 2.
		scene.PlaceCrate(0, 74, -80.1f, 15);
		scene.PlaceCrate(1, 75.5f, -79.5f, 0);
		scene.PlaceCrate(2, 77.1f, -80, 5);
		Engine.RunFrames(1);
		Assert.Equal(new[] { true, true, false, false }, scene.CratesRed());
		Assert.Equal("Score: 2", scene.scoreText.text);
	}

	[Fact]
	public void TheFourthMissGivesAFullReset()
	{
		for (int miss = 1; miss <= 4; miss++)
		{
			Shoot();
			Engine.RunFrames(500);
			// After the first miss the icons are true, true, false; after the second, true, false,
			// false; after the third, none show; the fourth miss resets all three to shown.
			Assert.Equal(Enumerable.Range(0, 3).Select(icon => miss == 4 || icon < 3 - miss), scene.TriesShown());
		}
		Assert.StartsWith("www.studio-site.example\n\nYour score was 0\n\n", scene.splashText.text);
		Assert.Equal("Score: 0", scene.scoreText.text);
		UtilityTests.AssertNear(new Vector2(0, 0), scene.bird.transform.position);
	}

	[Fact]
	public void AWinGivesAFullResetFromWhichANewGameIsPlayed()
	{
		Vector3[] starts = scene.crates.Select(c => c.transform.position).ToArray();
		Shoot();
		Engine.RunFrames(270);
		for (int i = 0; i < 4; i++)
		{
			// Each crate is moved several units away and turned 90 degrees, so all four count and
			// the game resets.
			scene.PlaceCrate(i, 80 + i, -84, 90);
		}
		Engine.RunFrames(300);
		Assert.StartsWith("www.studio-site.example\n\nYour score was 4\n\n", scene.splashText.text);
		Assert.Equal(starts, scene.crates.Select(c => c.transform.position));
		Assert.All(scene.crates, c => Assert.Equal(Color.white, c.GetComponent<SpriteRenderer>().color));
		UtilityTests.AssertNear(new Vector2(0, 0), scene.bird.transform.position);
		UtilityTests.AssertNear(new Vector3(0, 0, -10), scene.camera.transform.position);
		Assert.Equal(5, scene.camera.orthographicSize);
		LineRenderer aim = scene.bird.GetComponent<LineRenderer>();
		Assert.Equal(2, (aim.GetPosition(1) - aim.GetPosition(0)).magnitude, 3);
		Hold("Up", 50);
		Assert.Equal(4, (aim.GetPosition(1) - aim.GetPosition(0)).magnitude, 3);
	}

	[Fact]
	public void ABirdThatMovesUnderStuckDistanceInFourSecondsIsResting()
	{
		Bird bird = scene.bird.GetComponent<Bird>();
		// 100 frames are 2 seconds, under four; the further 110 bring the total to 4.2 seconds.
		Engine.RunFrames(100);
		Assert.False(bird.Resting);
		Engine.RunFrames(110);
		Assert.True(bird.Resting);
		scene.bird.rigidbody2D.isKinematic = false;
		scene.bird.rigidbody2D.velocity = new Vector2(1, 0);
		// At 1 unit per second the bird moves 0.5 in these 25 frames, which is enough to stop it
		// resting.
		Engine.RunFrames(25);
		Assert.False(bird.Resting);
	}

	[Fact]
	public void NoSplashClearsTheSplashText()
	{
		Engine.RunFrames(1);
		Assert.NotEmpty(scene.splashText.text);
		GameObject.FindGameObjectWithTag("GameController").GetComponent<Game>().NoSplash();
		Assert.Equal("", scene.splashText.text);
	}

	/// <summary>
	/// Full speed, then fire from ramp mode.
	/// </summary>
	private void Shoot()
	{
		Hold("Up", 200);
		Hold("Fire1", 1);
		// Without frames in between, the last frame of the first press leaves Fire1 in last
		// frame's set, and GetButtonDown would not see the second press as new.
		Engine.RunFrames(10);
		Hold("Fire1", 1);
	}

	private void Hold(string button, int frames)
	{
		Input.held.Add(button);
		Engine.RunFrames(frames);
		Input.held.Remove(button);
	}
}
