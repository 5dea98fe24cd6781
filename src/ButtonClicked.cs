/*
 * Sets up the game scene from saved preferences and handles its on-screen buttons. Start activates
 * the saved helicopter model. If GameScene is 0 (the menu resets it to 0), it plays the intro
 * animations and stores 1; otherwise it shows the instruction sprites and turns on movement
 * directly. buttonClicked pauses, resumes or loads a scene by index.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ButtonClicked : MonoBehaviour {
	public GameObject[] copter;
	// Use this for initialization
	void Start () {
		int gameScene = PlayerPrefs.GetInt ("GameScene", 0);
		int helicopter = PlayerPrefs.GetInt ("Helicopter", 0);
		// The saved Helicopter value indexes copter directly, so copter needs an entry for every
		// value the shop can save.
		copter [helicopter].SetActive (true);
		if (gameScene == 0) {
			GameObject.Find ("Chopper").GetComponent <Animator>().enabled = true;
			// Camera following stays off during the intro; CopterMovement.Start turns it back on.
			GameObject.Find ("Main Camera").GetComponent <CameraScript>().enabled = false;
			GameObject.Find ("Train").GetComponent <Animator>().enabled = true;
			if (menuButton.musicStatus == 0) {
				GetComponent<AudioSource> ().Play ();
			}
			// Storing 1 makes later loads of this scene, until the menu resets the key, skip the
			// intro and take the else branch.
			PlayerPrefs.SetInt ("GameScene", 1);
		} else {
			SpriteRenderer[] spriteList =  GameObject.Find ("Instruction").GetComponentsInChildren <SpriteRenderer> ();
			foreach (SpriteRenderer sr in spriteList) {
				sr.enabled = true;
			}
			GameObject.Find ("Chopper").GetComponent <CopterMovement>().enabled = true;
		}

			
	}

	// Update is called once per frame
	void Update () {
	}

	public void buttonClicked(int index){
		if (index == 5) {
			CopterMovement.gameOn = false;
			// Time.timeScale 0 freezes physics and scaled waits, and gameOn false makes
			// CopterMovement.Update ignore taps.
			Time.timeScale = 0;
			GameObject.Find ("ButtonClicked").GetComponent<AudioSource> ().Stop ();
			GameObject.Find ("HUDCanvas").GetComponent <Canvas>().enabled = false;
			GameObject.Find ("PauseCanvas").GetComponent <Canvas>().enabled = true;
		} else if (index == 7) {
			Time.timeScale = 1;
			if (menuButton.musicStatus == 0) {
				GameObject.Find ("ButtonClicked").GetComponent<AudioSource> ().Play ();
			}
			GameObject.Find ("HUDCanvas").GetComponent <Canvas>().enabled = true;
			GameObject.Find ("PauseCanvas").GetComponent <Canvas>().enabled = false;
			// The 0.2 s wait runs on scaled time, which is now 1. It keeps gameOn false so the
			// release that pressed resume is not also read as a drop tap.
			StartCoroutine ("reActivateTouch");

		} else {
			// Time.timeScale is global and survives scene loads, so it is restored before leaving
			// a paused scene.
			Time.timeScale = 1;
			SceneManager.LoadScene (index);	
		}
	}

	IEnumerator reActivateTouch(){
		yield return new WaitForSeconds (0.2f);
		CopterMovement.gameOn = true;
	}
}
