// The host, in Unity's place: builds each scene's objects (blank art and sound), runs frames
// of 1/60 s, takes typed commands and sends the trigger messages of Unity's physics.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program {
	/// <summary>
	/// FrameTime is the length of each simulated frame. IntroLength is how many scaled seconds the
	/// Chopper's Animator must stay enabled before Frame turns CopterMovement on. Wall is the
	/// distance from x = 0 past which Frame sends the turn message.
	/// </summary>
	public const float FrameTime = 1 / 60f, IntroLength = 4, Wall = 2.5f;
	/// <summary>
	/// Seconds of intro counted so far. Game resets it to 0, so each load of the game scene counts
	/// from the start.
	/// </summary>
	static float intro;

	/// <summary>
	/// Reads commands until input ends or something sets Engine.quit, printing the Status after
	/// each one.
	/// </summary>
	public static void Main () {
		Start ();
		Console.WriteLine (Status ());
		for (string line; !Engine.quit && (line = Console.ReadLine ()) != null; )
			Console.WriteLine (Run (line));
	}

	/// <summary>
	/// The builders are keyed by the index that LoadScene receives. LoadScene only marks the load,
	/// and the first frame of Step performs it at its end, so the menu's Start methods run in the
	/// second frame. Calling this again rebuilds the menu but keeps PlayerPrefs.
	/// </summary>
	public static void Start () {
		Engine.scenes [0] = Menu;
		Engine.scenes [1] = Game;
		Engine.scenes [2] = Shop;
		Engine.scenes [3] = Store;
		SceneManager.LoadScene (0);
		Step ();
	}

	/// <summary>
	/// An unknown first word, or an empty line, returns the error text and runs no frame. For click
	/// and wait, a missing argument throws IndexOutOfRangeException and a non-numeric one throws
	/// FormatException.
	/// </summary>
	public static string Run (string command) {
		string[] words = command.Split (' ', StringSplitOptions.RemoveEmptyEntries);
		switch (words.FirstOrDefault ()) {
		case "click":
			// The loop walks a copy of the list because a handler may instantiate objects. The
			// number goes to every behaviour under all four names, and MonoBehaviour.Call skips
			// any name a behaviour lacks.
			foreach (GameObject o in Engine.objects.ToArray ())
				foreach (string handler in new[] { "buttonClickd", "buttonClicked", "buyButtonClicked", "ButtonClicked" })
					o.SendMessage (handler, int.Parse (words [1]));
			break;
		case "tap":
			// Engine.Frame clears the flag after one frame, so only the first frame of the
			// following Step sees the tap. Without a y, the tap lands at mid-screen: 1920 / 2 =
			// 960.
			Input.mouseButtonUp = true;
			Input.mousePosition = new Vector3 (0, words.Length > 1 ? float.Parse (words [1]) : Screen.height / 2, 0);
			break;
		case "esc":
			Input.keyDown = KeyCode.Escape;
			break;
		case "wait":
			// Runs one frame per 1/60 s up to the given seconds, so "wait 0.5" runs about 30
			// frames and Step then adds two more. A value below 1/60 runs none here.
			for (float t = FrameTime; t <= float.Parse (words [1]); t += FrameTime)
				Frame ();
			break;
		case "fall":
			// Takes the newest dropped cargo and sends its fall into the detector's trigger. When
			// there is no Chopper or no cargo yet, nothing is sent.
			GameObject cargo = GameObject.Find ("Chopper")?.GetComponent<CopterMovement> ().cargoObjects?.LastOrDefault ();
			if (cargo != null)
				GameObject.Find ("CargoDetector").SendMessage ("OnTriggerEnter2D", cargo.GetComponent<Collider2D> ());
			break;
		default:
			return "unknown command: " + command;
		}
		Step ();
		return Status ();
	}

	// Two frames, so that a scene loaded at the end of the first has started.
	static void Step () {
		Frame ();
		Frame ();
	}

	/// <summary>
	/// Runs the engine's frame, then the physics faked here, but only while an active Chopper
	/// exists, which is in the game scene.
	/// </summary>
	static void Frame () {
		Engine.Frame (FrameTime);
		GameObject chopper = GameObject.Find ("Chopper");
		if (chopper == null)
			return;
		// Time.deltaTime is already scaled, so a pause stops the intro clock. The && keeps the
		// clock from counting while the Animator is off.
		CopterMovement copter = chopper.GetComponent<CopterMovement> ();
		// The intro clip enables CopterMovement at its end.
		if (chopper.GetComponent<Animator> ().enabled && (intro += Time.deltaTime) >= IntroLength)
			copter.enabled = true;
		float x = chopper.transform.position.x;
		// While the Chopper is past a wall and still heading outward, it gets the 3D trigger
		// message every frame until its speed changes sign.
		if (copter.enabled && (x > Wall && CopterMovement.speed > 0 || x < -Wall && CopterMovement.speed < 0))
			chopper.SendMessage ("OnTriggerEnter", null);
		// Any active, enabled coin within 0.01 of the counter object counts as reaching it and
		// receives the counter's collider.
		GameObject counter = GameObject.FindGameObjectWithTag ("lastObjectForPath");
		foreach (GameObject o in Engine.objects.ToArray ())
			if (o.GetComponent<CoinMovement> () is CoinMovement coin && coin.isActiveAndEnabled && (o.transform.position - counter.transform.position).magnitude < 0.01f)
				o.SendMessage ("OnTriggerEnter2D", counter.GetComponent<Collider2D> ());
	}

	/// <summary>
	/// Gives the scene index, then, in creation order, each active object's text, enabled canvas,
	/// image sprite name and the Chopper's position.
	/// </summary>
	public static string Status () {
		List<string> parts = new List<string> { "scene " + Engine.scene };
		foreach (GameObject o in Engine.objects.Where (o => o.activeInHierarchy)) {
			if (o.GetComponent<Text> () is Text text)
				parts.Add (o.name + "=" + text.text);
			if (o.GetComponent<Canvas> () is Canvas canvas && canvas.enabled)
				parts.Add (o.name);
			if (o.GetComponent<Image> () is Image image)
				parts.Add (o.name + "=" + image.sprite?.name);
			if (o.name == "Chopper")
				parts.Add ("Chopper=" + o.transform.position);
		}
		return string.Join (" ", parts);
	}

	static GameObject Make (string name, Transform parent = null, string tag = null) {
		GameObject o = new GameObject (name) { tag = tag };
		if (parent != null)
			o.transform.SetParent (parent);
		return o;
	}

	static void Menu () {
		Make ("Main Camera").AddComponent<AudioSource> ().loop = true;
		Make ("Music").AddComponent<Image> ();
		menuButton menu = Make ("Menu").AddComponent<menuButton> ();
		menu.MusicOn = new Sprite { name = "MusicOn" };
		menu.MusicOff = new Sprite { name = "MusicOff" };
	}

	static void Shop () {
		Make ("Coins").AddComponent<Text> ();
		BuyButtonCLicked shop = Make ("Shop").AddComponent<BuyButtonCLicked> ();
		shop.productName = new[] { "Copter0", "Copter1", "Copter2", "Copter3" };
		shop.coinsRequired = new[] { 0, 500, 1500, 3000 };
		// Copter0 gets no price label. Labels 1 to 3 are named and tagged after their product; for
		// example, Copter2 shows 1500.
		for (int i = 1; i < 4; i++) {
			GameObject price = Make (shop.productName [i], null, shop.productName [i]);
			price.AddComponent<Text> ().text = "" + shop.coinsRequired [i];
			price.AddComponent<SwappingTextClass> ().productName = shop.productName [i];
		}
	}

	static void Store () {
		Make ("Coins").AddComponent<Text> ();
		Make ("Store").AddComponent<BuyButtonsClicked> ();
	}

	static void Game () {
		intro = 0;
		GameObject camera = Make ("Main Camera");
		camera.AddComponent<CameraScript> ();
		camera.AddComponent<AudioSource> ();
		// The models before the Chopper that holds them: a restart enables the fans and
		// CopterMovement at once, and the fans start first.
		Texture[] textures = Enumerable.Range (0, 4).Select (i => new Texture { name = "Copter" + i }).ToArray ();
		PhysicsMaterial2D bounce = new PhysicsMaterial2D ();
		GameObject[] models = new GameObject[4];
		Animator[] fans = new Animator[4];
		// All four models share one texture array and one PhysicsMaterial2D. Each starts inactive
		// with a Fan child.
		for (int i = 0; i < 4; i++) {
			models [i] = Make ("Copter" + i);
			models [i].SetActive (false);
			models [i].AddComponent<MeshRenderer> ();
			Shader shader = models [i].AddComponent<Shader> ();
			shader.shader = textures;
			shader.physicMaterial = bounce;
			GameObject fan = Make ("Fan", models [i].transform);
			fans [i] = fan.AddComponent<Animator> ();
			fan.AddComponent<FanRotationScript> ().rotationSpeed = 10;
		}
		GameObject chopper = Make ("Chopper", null, "CopterFollow");
		chopper.transform.position = new Vector3 (0, 2, 0);
		foreach (GameObject model in models)
			model.transform.SetParent (chopper.transform);
		chopper.AddComponent<Animator> ().enabled = false;
		chopper.AddComponent<AudioSource> ();
		CopterMovement copter = chopper.AddComponent<CopterMovement> ();
		copter.enabled = false;
		copter.clip = new AudioClip ();
		// The front and back fan fields hold the same array.
		copter.animFanFront = copter.animFanBack = fans;
		copter.clawAnimator = Make ("Claw", chopper.transform).AddComponent<Animator> ();
		copter.cargoPrefab = CargoPrefab ();
		GameObject cargo = Make ("CargoContainer", chopper.transform, "Cargo");
		// Hangs 1 below the Chopper, which puts it at world (0, 1, 0) while the Chopper is at its
		// start height of 2.
		cargo.transform.localPosition = new Vector3 (0, -1, 0);
		cargo.AddComponent<MeshRenderer> ();
		Make ("Train").AddComponent<Animator> ().enabled = false;
		GameObject buttons = Make ("ButtonClicked");
		buttons.AddComponent<ButtonClicked> ().copter = models;
		buttons.AddComponent<AudioSource> ();
		GameObject instruction = Make ("Instruction");
		for (int i = 0; i < 2; i++)
			Make ("Hint", instruction.transform).AddComponent<SpriteRenderer> ().enabled = false;
		foreach (string name in new[] { "HUDCanvas", "PauseCanvas", "GameOverCanvas" })
			Make (name).AddComponent<Canvas> ().enabled = name == "HUDCanvas";
		foreach (string name in new[] { "Score", "Coins", "CurrentScore", "BestScore" })
			Make (name).AddComponent<Text> ();
		GameObject detector = Make ("CargoDetector");
		detector.AddComponent<CargoScript> ();
		detector.AddComponent<AudioSource> ();
		// As a child of the camera, the counter moves with it, and Frame finds it by this tag.
		GameObject counter = Make ("lastPathForCoin", camera.transform, "lastObjectForPath");
		counter.transform.localPosition = new Vector3 (-2, 4, 0);
		counter.AddComponent<Collider2D> ();
		Make ("Background").AddComponent<MovingScript> ().speed = 10;
	}

	// Kept out of the scene, as a prefab is.
	static GameObject CargoPrefab () {
		// Every object made from here on is taken back out of Engine.objects at the end, so none
		// gets Start or Update or is found by Find. None is marked destroyed, so Instantiate can
		// still copy the tree.
		int first = Engine.objects.Count;
		GameObject cargo = Make ("Cargo");
		cargo.AddComponent<MeshRenderer> ();
		cargo.AddComponent<Rigidbody2D> ();
		cargo.AddComponent<Collider2D> ();
		// Children 0 and 1 are Smoke, children 2 to 4 are Coin, and the two Path points follow.
		// The tests reach these by GetChild index, so the order matters.
		GameObject[] parts = Enumerable.Range (0, 5).Select (i => Make (i < 2 ? "Smoke" : "Coin", cargo.transform)).ToArray ();
		GameObject start = Make ("Path", cargo.transform), rise = Make ("Path", cargo.transform);
		rise.transform.localPosition = new Vector3 (0, 2, 0);
		foreach (GameObject part in parts) {
			part.AddComponent<Animator> ().enabled = false;
			part.AddComponent<SpriteRenderer> ().enabled = false;
		}
		for (int i = 2; i < 5; i++) {
			CoinMovement coin = parts [i].AddComponent<CoinMovement> ();
			coin.enabled = false;
			coin.delay = 0.01f;
			// Instantiate also remaps arrays of engine objects, so each copied coin's waypoints
			// point at its own cargo's Path copies.
			coin.waypointArray = new[] { start.transform, rise.transform, null };
		}
		Engine.objects.RemoveRange (first, Engine.objects.Count - first);
		return cargo;
	}
}
