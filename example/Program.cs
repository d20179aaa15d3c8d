// The engine's part: builds the scene, turns typed swipes into touches, runs frames, prints the screen.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Program {
	public static void Main (string[] args) {
		// Both sizes come from the arguments only when there are at least two; otherwise the
		// screen is 1080 by 1920.
		Screen.width = args.Length > 1 ? int.Parse (args[0]) : 1080;
		Screen.height = args.Length > 1 ? int.Parse (args[1]) : 1920;
		Start ();
		Show ();
		string line;
		while ((line = Console.ReadLine ()) != null) {
			string[] w = line.Split (' ');
			// Only exactly three space-separated words with integer offsets make a swipe, so
			// "swipe 10" or "swipe a b" falls through to the help text.
			if (w.Length == 3 && w[0] == "swipe" && int.TryParse (w[1], out int dx) && int.TryParse (w[2], out int dy))
				Swipe (dx, dy);
			else if (line == "tap")
				Tap ();
			else {
				Console.WriteLine ("Commands: swipe DX DY, tap");
				// Skips Show, so a bad command prints only the help and no frame runs.
				continue;
			}
			Show ();
		}
	}

	/// <summary>
	/// Last picks the most recently created object with that name, which matters when a copy shares
	/// its original's name; with no match Enumerable.Last throws InvalidOperationException.
	/// </summary>
	public static GameObject Find (string name) => Object.objects.Last (o => o.name == name);

	// Builds the scene and runs frames until the first ball rests.
	public static void Start () {
		// LoadScene clears the scene and calls the builder just registered for index 0; the loop
		// then returns only once the ball's Rigidbody is frozen.
		SceneManager.scenes[0] = Build;
		SceneManager.LoadScene (0);
		while (Find ("Sphere").GetComponent<Rigidbody> ().constraints != RigidbodyConstraints.FreezeAll)
			Engine.Frame ();
	}

	public static void Frames (int count) {
		for (int i = 0; i < count; i++)
			Engine.Frame ();
	}

	public static void Touch (TouchPhase phase, int dx, int dy) {
		// Positions are offsets from a fixed point (540, 300) in screen pixels whatever the screen
		// size; each call runs one frame, at whose end Engine.Frame clears the touches.
		Input.touches = new[] { new Touch { phase = phase, position = new Vector2 (540 + dx, 300 + dy) } };
		Engine.Frame ();
	}

	public static void Swipe (int dx, int dy) {
		Touch (TouchPhase.Began, 0, 0);
		Touch (TouchPhase.Moved, dx, dy);
		Touch (TouchPhase.Ended, dx, dy);
		// The 150 frames after the touch, 3 s at 0.02 s each, let the throw play out; swipe 0 100
		// ends the touch at (540, 400).
		Frames (150);
	}

	public static void Tap () {
		// A tap is a lone Ended touch with no Began before it.
		Touch (TouchPhase.Ended, 0, 0);
		Frames (150);
	}

	static string Of (Color c) => $"({c.r}, {c.g}, {c.b})";

	static string At (string name) {
		Vector3 p = Find (name).transform.position;
		return $"{name} at ({p.x:0.00}, {p.y:0.00}, {p.z:0.00})";
	}

	static void Show () {
		foreach (Text t in Object.objects.Select (o => o.GetComponent<Text> ()).Where (t => t != null))
			Console.WriteLine ($"{t.name}: \"{t.text}\", size {t.fontSize}, colour {Of (t.color)}");
		Console.WriteLine ($"Background {Of (Camera.main.backgroundColor)}; {At ("Sphere")}; {At ("Basket")}");
	}

	static void Build () {
		GameObject camera = new GameObject ("Main Camera");
		camera.transform.position = new Vector3 (0, 3, -6.33f);
		camera.AddComponent<Camera> ();
		camera.AddComponent<CameraBehavour> ().color = new[] { new Color (0.2f, 0.4f, 0.8f), new Color (0.9f, 0.4f, 0.2f) };
		Text score = new GameObject ("Score").AddComponent<Text> ();
		GameObject high = new GameObject ("High Score");
		high.AddComponent<Text> ();
		high.AddComponent<HighScore> ();
		GameObject rim = new GameObject ("Rim");
		rim.AddComponent<AudioSource> ();

		GameObject basket = new GameObject ("Basket");
		Place (basket, 0.5f, 0.525f, 0.15f);
		basket.AddComponent<Rigidbody> ().useGravity = false;
		basket.AddComponent<Collider> ().isTrigger = true;
		basket.AddComponent<Renderer> ();
		basket.AddComponent<AudioSource> ();
		ColliderScript collider = basket.AddComponent<ColliderScript> ();
		collider.iscore = score;
		collider.holder = basket;
		basket.AddComponent<BasketBehaviour> ().basketHolder = basket;

		GameObject cylinder = new GameObject ("Cylinder (2)");
		Place (cylinder, 0.6f, 0.525f, 0.02f);
		cylinder.AddComponent<Collider> ();
		cylinder.AddComponent<Renderer> ();

		GameObject ball = new GameObject ("Sphere");
		ball.AddComponent<Rigidbody> ();
		ball.AddComponent<Renderer> ();
		ball.AddComponent<Collider> ();
		ball.AddComponent<AudioSource> ();
		BallBehaviour b = ball.AddComponent<BallBehaviour> ();
		b.scaleA = 0.12f;
		b.ballTextures = new[] { new Material { name = "Orange" }, new Material { name = "Stripes" } };
		b.scoreText = score.gameObject;
		b.highScoreObj = high;
		b.holder = rim;
	}

	/// <summary>
	/// Every placed object gets the same z position 10.53 and scaleY 0.05; only x, y and scaleX
	/// vary.
	/// </summary>
	static void Place (GameObject o, float x, float y, float scaleX) {
		InitialConfig c = o.AddComponent<InitialConfig> ();
		c.xPos = x;
		c.yPos = y;
		c.zPosition = 10.53f;
		c.scaleX = scaleX;
		c.scaleY = 0.05f;
	}
}
