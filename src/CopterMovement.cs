/*
 * Flies the helicopter sideways, reverses it on trigger contact, and on a tap drops a copy of the
 * carried cargo, then judges how the copy lands. Static fields (gameOn, speed, translateCopter,
 * score) link it to the pause buttons, the per-model setup and the fall counter. newCargoPlaced
 * spawns the box, and Update then waits for it to settle and routes it through enableSmokeAnm or
 * enableScore. Both paths end in enableDefaultCargo, which re-shows the cargo, may raise the
 * copter and adds a point.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class CopterMovement : MonoBehaviour {

	public AudioClip clip;
	/// <summary>
	/// The sign gives the flight direction, and Shader.Start sets the size per model before this
	/// runs each frame.
	/// </summary>
	public static float speed = 2f;
	private float positive;
	public static int score;
	private GameObject obj;
	/// <summary>
	/// When false, taps are ignored; the pause and resume buttons toggle it.
	/// </summary>
	public static bool  gameOn;
	/// <summary>
	/// Set 0.5 s after a spawn and cleared once the box is judged, so each box is judged only once.
	/// </summary>
	private static bool objExists;
	/// <summary>
	/// Every dropped box in drop order; CargoScript removes boxes that fall, so the last two
	/// entries are the newest box and the one below it.
	/// </summary>
	public List <GameObject> cargoObjects;
	[Header("Animator For Fan")]
	public Animator[] animFanFront;
	[Header("Animator For Fan")]
	public Animator[] animFanBack;
	public Animator clawAnimator; 
	[Header("CargoPrefab")]
	public GameObject cargoPrefab;
	private int copterNumber;
	public static float translateCopter; 
	// Use this for initialization
	void Start () {
		if (menuButton.musicStatus == 0) {
			GameObject.Find ("ButtonClicked").GetComponent<AudioSource> ().clip = clip;
			GameObject.Find ("ButtonClicked").GetComponent<AudioSource> ().Play ();
			GameObject.Find ("ButtonClicked").GetComponent <AudioSource> ().loop = true;
			GameObject.Find ("ButtonClicked").GetComponent <AudioSource> ().volume = 0.25f;
		}
		FanRotationScript.rotateWheel = false;

		// Stops the intro animation so the movement in Update and raiseCopter takes over.
		GetComponent <Animator>().enabled = false;
		GameObject.Find ("Main Camera").GetComponent <CameraScript>().enabled = true;
		GameObject.Find ("Train").GetComponent <Animator>().enabled = false;

		SpriteRenderer[] spriteList =  GameObject.Find ("Instruction").GetComponentsInChildren <SpriteRenderer> ();
		foreach (SpriteRenderer sr in spriteList) {
			sr.enabled = true;
		}
		gameOn = true;
		objExists = false;
		cargoObjects = new List<GameObject> ();
		score = 0;
		copterNumber = PlayerPrefs.GetInt ("Helicopter", 0);
	}
	// Update is called once per frame
	void Update () {
		transform.position += new Vector3 (speed, 0f, 0f) * Time.deltaTime;
		if (Input.GetMouseButtonUp(0)) {
			// Releases in the top tenth of the screen are ignored; at 1920 pixels high, any y of
			// 1728 or above. A drop also needs the carried cargo to be visible, which
			// newCargoPlaced turns off until the landing is judged, blocking double drops.
			if (Input.mousePosition.y < Screen.height * 0.9 && gameOn) {
				if (GameObject.FindGameObjectWithTag ("Cargo").GetComponent <MeshRenderer> ().isVisible == true) {
					clawAnimator.SetTrigger ("ClawTrigger");
					StartCoroutine ("newCargoPlaced");
				}
			}
		}
		if (objExists == true && obj != null) {
			// A box counts as settled once it falls slower than 0.1 units per second.
			if (obj.GetComponent<Rigidbody2D>().velocity.y >= -0.1f) {
				objExists = false;
				float rotationAngle = obj.transform.localEulerAngles.z;
				// Maps 0–360 to −180–180, so 350 becomes −10 and can be compared against a small
				// tilt range.
				rotationAngle = (rotationAngle > 180) ? rotationAngle - 360 : rotationAngle;
				if (cargoObjects.Count == 1) {
					SpriteRenderer[] spriteList = GameObject.Find ("Instruction").GetComponentsInChildren <SpriteRenderer> ();
					foreach (SpriteRenderer sr in spriteList) {
						sr.enabled = false;
					}
					enableSmokeAnm (rotationAngle);
				} else {
					// The new box is already last in the list, so the one below it is
					// second-to-last.
					GameObject lastPreviousObj = cargoObjects [cargoObjects.Count - 2];
					// A box more than 0.2 units off the one below goes straight to scoring; a box
					// within 0.2 is first checked for tilt.
					if ((obj.transform.position.x < (lastPreviousObj.transform.position.x - 0.2f)) || (obj.transform.position.x > (lastPreviousObj.transform.position.x + 0.2f))) {
						StartCoroutine ("enableScore");
					} else {
						enableSmokeAnm (rotationAngle);
					}
				}
			}
		}
	}

	void OnTriggerEnter(Collider coll){
		speed = -speed;
		if (speed > 0) {
			animFanFront [copterNumber].SetBool ("Reverse", false);
			animFanBack [copterNumber].SetBool ("Reverse", false);
		} else {
			animFanFront [copterNumber].SetBool ("Reverse", true);
			animFanBack [copterNumber].SetBool ("Reverse", true);
		}
	}

	IEnumerator newCargoPlaced(){
		yield return new WaitForSeconds(0.1f);
		GameObject.FindGameObjectWithTag ("Cargo").GetComponent <MeshRenderer> ().enabled = false;	
		if (menuButton.musicStatus == 0) {
			GetComponent<AudioSource> ().Play ();
		}
		GameObject cargoContainer = GameObject.Find ("CargoContainer");
		// The copy takes the carried container's position, texture and world scale so it matches
		// what the claw held.
		obj = Instantiate (cargoPrefab, cargoContainer.transform.position, Quaternion.identity);
		obj.GetComponent <Renderer> ().material.mainTexture = cargoContainer.GetComponent <Renderer>().material.mainTexture;
		obj.transform.localScale = cargoContainer.transform.lossyScale;
		cargoObjects.Add (obj);
		// Without this wait, the box's near-zero velocity at spawn would pass the settle check in
		// Update immediately.
		yield return new WaitForSeconds (0.5f);
		objExists = true;
	}

	IEnumerator raiseCopter(){
		int translate = 0;
		// Rises five steps of translateCopter, so a step of 0.2 lifts the copter 1.0 units.
		while (translate < 5) {
			this.transform.position +=  new Vector3 (0, translateCopter, 0);
			translate++;
			yield return new WaitForSeconds (0.01f);
		}
		GameObject.FindGameObjectWithTag ("Cargo").GetComponent <MeshRenderer>().enabled = true;
	}

	void enableSmokeAnm(float angle){
		// Only a landing within ±1.5 degrees gets smoke and the coin check; any other tilt skips
		// both and just scores.
		if (angle <= 1.5 && angle >= -1.5) {
			enableAnimation (0, obj);
			enableAnimation (1, obj);
			StartCoroutine ("smokeAnimationDisabled");
			StartCoroutine ("enableScore");
		} else {
			enableDefaultCargo ();
		}
	}

	IEnumerator enableScore(){
		if (menuButton.musicStatus == 0) {
			GameObject.Find ("CargoDetector").GetComponent <AudioSource> ().Play ();
		}
		yield return new WaitForSeconds (1.5f);
		if (obj != null) {
			float angle = obj.transform.localEulerAngles.z;
			angle = (angle > 180) ? angle - 360 : angle;
			// After 1.5 s, a box that is nearly still and tilted under 4 degrees releases coins
			// from its children 2 to 4, so the prefab needs at least five children.
			if (obj.GetComponent<Rigidbody2D>().velocity.y >= -1.0f
				&& angle <= 4 && angle > -4) {
				for (int i = 2; i < 5; i++) {
					obj.transform.GetChild (i).GetComponent<Animator> ().enabled = true;
					obj.transform.GetChild (i).GetComponent<SpriteRenderer> ().enabled = true;
					obj.transform.GetChild (i).GetComponent<CoinMovement> ().enabled = true;
				}
			}
			enableDefaultCargo ();
			yield return null;
		}
	}

	void enableDefaultCargo(){
		GameObject.FindGameObjectWithTag ("Cargo").GetComponent <MeshRenderer>().enabled = true;
		// The first scored box, at score 0, does not raise the copter; every later one does.
		if (score >= 1) {
			StartCoroutine ("raiseCopter");
		}
		score++;
		GameObject.Find ("Score").GetComponent <Text> ().text = "" + score;
	}

	void enableAnimation(int childIndex, GameObject obj){
		obj.transform.GetChild (childIndex).GetComponent<Animator> ().enabled = true;
		obj.transform.GetChild (childIndex).GetComponent<SpriteRenderer> ().enabled = true;
	}
		

	IEnumerator smokeAnimationDisabled(){
		yield return new WaitForSeconds (0.5f);
		// This acts on whatever obj is when the wait ends, which is the newest box.
		obj.transform.GetChild (0).GetComponent<SpriteRenderer> ().enabled = false;
		obj.transform.GetChild (1).GetComponent<SpriteRenderer> ().enabled = false;
	}}
