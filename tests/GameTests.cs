/*
 * Drives the game through Program's Start, Swipe, Tap and Frames, then checks the scene's texts
 * and positions, the static ColliderScript counters, the stored preferences and each AudioSource's
 * play count. Before every test the constructor sets a new temporary preferences file, a 1080 by
 * 1920 screen and zeroed counters, then rebuilds the scene and waits until the ball rests frozen.
 * Aim turns a world x target into a swipe, so most tests throw at positions instead of pixels.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The scripts share static state: one class runs its tests one after another.
public class GameTests {
	// The view's height at the basket's depth.
	static float height = 2 * 10.53f * MathF.Tan (MathF.PI / 6);

	public GameTests () {
		// A new empty file reads as no keys, so every stored int starts at 0 and high scores do
		// not leak between tests.
		PlayerPrefs.path = System.IO.Path.GetTempFileName ();
		Screen.width = 1080;
		Screen.height = 1920;
		ColliderScript.score = ColliderScript.tried = 0;
		Program.Start ();
	}

	static GameObject Ball => Program.Find ("Sphere");

	static Text Shown (string name) => Program.Find (name).GetComponent<Text> ();

	static int Played (string name) => Program.Find (name).GetComponent<AudioSource> ().played;

	// The ball reaches the basket's depth after about 1.05 s at 4 forward.
	static void Aim (float x) => Program.Swipe ((int) MathF.Round ((x - Ball.transform.position.x) * 24), 100);

	[Fact]
	public void ABallRisesAndRestsFrozenOnTheScreen () {
		SceneManager.LoadScene (0);
		Engine.Frame ();
		Transform ball = Ball.transform;
		Assert.InRange (ball.position.y, -5.1f, -4.9f);
		Assert.Contains (Ball.GetComponent<Renderer> ().material, Ball.GetComponent<BallBehaviour> ().ballTextures);
		Assert.Equal (0.12f * height * 6.33f / 10.53f * 1080 / 1920, ball.localScale.x, 3);
		Program.Frames (100);
		Assert.Equal (0, ball.position.y);
		Assert.Equal (RigidbodyConstraints.FreezeAll, Ball.GetComponent<Rigidbody> ().constraints);
	}

	[Fact]
	public void OnlyAnUpwardSwipeWithinSixtyDegreesThrows () {
		Rigidbody body = Ball.GetComponent<Rigidbody> ();
		// A swipe of 100 across and 50 up is about 63° from straight up, so like the downward one
		// it must not throw.
		Program.Swipe (0, -100);
		Program.Swipe (100, 50);
		Program.Swipe (-100, 50);
		Assert.Equal (0, ColliderScript.tried);
		Assert.Equal (RigidbodyConstraints.FreezeAll, body.constraints);
		Program.Touch (TouchPhase.Began, 0, 0);
		Program.Touch (TouchPhase.Moved, 50, 100);
		// A flick back at the end does not turn the throw.
		Program.Touch (TouchPhase.Moved, -20, 120);
		Program.Touch (TouchPhase.Ended, -20, 120);
		// The velocity follows the first move, 50 across and 100 up, not the final point (-20,
		// 120).
		Assert.Equal (new Vector3 (2, 8.3f, 4), body.velocity);
		Assert.Equal (1, ColliderScript.tried);
		Assert.Equal (1, Played ("Sphere"));
	}

	[Fact]
	public void ABallThroughTheBasketScoresOnceAndBringsTheNext () {
		GameObject first = Ball;
		Aim (0);
		Assert.Equal (1, ColliderScript.score);
		Assert.Equal ("1", Shown ("Score").text);
		Assert.Equal (1, Played ("Basket"));
		Assert.NotSame (first, Ball);
	}

	[Fact]
	public void AMissEndsTheGameAndKeepsOnlyABetterScore () {
		Aim (0);
		Aim (3);
		Assert.Equal (384, Shown ("Score").fontSize);
		Assert.Equal (Color.yellow, Shown ("Score").color);
		Assert.Equal ("New High Score 1", Shown ("High Score").text);
		// Raising the stored best to 5 makes the next game's score of 1 lower, so 5 is shown and
		// kept rather than replaced.
		PlayerPrefs.SetInt ("aaa", 5);
		Program.Tap ();
		Aim (0);
		Aim (3);
		Assert.Equal ("High Score 5", Shown ("High Score").text);
		Assert.Equal (5, PlayerPrefs.GetInt ("aaa"));
	}

	[Fact]
	public void ATapAfterTheGameOverClearsTheCountersAndStartsAgain () {
		Aim (0);
		Aim (3);
		Program.Tap ();
		Assert.Equal (0, ColliderScript.score);
		Assert.Equal (0, ColliderScript.tried);
		Assert.Equal (192, Shown ("Score").fontSize);
		Assert.Equal ("High Score 1", Shown ("High Score").text);
	}

	[Fact]
	public void FromTenTheBasketMovesTurnsAtTheEdgeAndKeepsItsDirection () {
		ColliderScript.score = ColliderScript.tried = 9;
		Aim (0);
		Assert.Equal (-0.5f, ColliderScript.velocity.x);
		// 400 frames are 8 s, enough for the basket to reach an edge and reverse from -0.5 to 0.5.
		Program.Frames (400);
		Transform basket = Program.Find ("Basket").transform;
		Assert.Equal (0.5f, basket.GetComponent<Rigidbody> ().velocity.x);
		Aim (basket.position.x + 0.5f);
		Assert.Equal (0.55f, ColliderScript.velocity.x);
	}

	[Fact]
	public void TheSceneFitsTheScreen () {
		Assert.Contains (Camera.main.backgroundColor, Program.Find ("Main Camera").GetComponent<CameraBehavour> ().color);
		Transform basket = Program.Find ("Basket").transform;
		Assert.Equal (0.15f * height * 1080 / 1920, basket.localScale.x, 3);
		Assert.Equal (3 + 0.025f * height, basket.position.y, 3);
		float rim = Program.Find ("Cylinder (2)").transform.position.y;
		// Height over width 1.07 lifts it three steps.
		Screen.width = 1800;
		Program.Start ();
		Assert.Equal (rim + 0.03f * height, Program.Find ("Cylinder (2)").transform.position.y, 3);
	}

	[Fact]
	public void ABallTouchingTheRimPlaysItsSound () {
		Aim (Program.Find ("Cylinder (2)").transform.position.x);
		Assert.Equal (1, Played ("Rim"));
	}
}
