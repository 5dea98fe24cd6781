/*
 * Counts cargo boxes entering this trigger and ends the round on the third. The counter is static,
 * so every instance shares it, and any instance's Start resets it to zero. Below the limit, the
 * box is dropped from the chopper's cargo list, destroyed, and the claw's cargo model is shown
 * again so play continues.
 */
using System.Collections.Generic;
using ChartboostSDK;
using UnityEngine;
using UnityEngine.UI;

public class CargoScript : MonoBehaviour {

	private static int noOfCargoFallen;
	// Use this for initialization
	void Start () {
		Chartboost.cacheInterstitial(CBLocation.HomeScreen);
		noOfCargoFallen = 0;
	}
	// Update is called once per frame
	void Update () {}

	void OnTriggerEnter2D(Collider2D coll){
		noOfCargoFallen++;
		// The first and second boxes are forgiven. The third freezes time, swaps the HUD for the
		// game-over canvas and stops the music.
		if (noOfCargoFallen < 3) {
			GameObject.Find ("Chopper").GetComponent<CopterMovement>().cargoObjects.Remove(coll.gameObject);
			Destroy (coll.gameObject);
			GameObject.FindGameObjectWithTag ("Cargo").GetComponent <MeshRenderer> ().enabled = true;
		} else {
			// Shows the cached interstitial if one is ready, otherwise requests one for a later
			// round.
			if (Chartboost.hasInterstitial(CBLocation.HomeScreen))
			{
				Chartboost.showInterstitial(CBLocation.HomeScreen);
			} else {
				Chartboost.cacheInterstitial(CBLocation.HomeScreen);
			}
			Time.timeScale = 0;
			GameObject.Find ("HUDCanvas").GetComponent <Canvas>().enabled = false;
			GameObject.Find ("GameOverCanvas").GetComponent <Canvas>().enabled = true;
			GameObject.Find ("ButtonClicked").GetComponent<AudioSource> ().Stop ();
			GameObject.Find ("CurrentScore").GetComponent <Text> ().text = "" + CopterMovement.score;
			int bestScore = PlayerPrefs.GetInt ("bestScore", 0);
			// The best score is only overwritten when the current score is strictly higher.
			if (CopterMovement.score > bestScore) {
				bestScore = CopterMovement.score;
				PlayerPrefs.SetInt ("bestScore", bestScore);
			}
			GameObject.Find ("BestScore").GetComponent <Text> ().text = "" + bestScore;
		}
	}		
}
