/*
 * Moves a coin along a waypoint path with iTween and banks it when it reaches the object named
 * lastPathForCoin. coins is static and reloaded from prefs in each Start, then incremented, saved
 * and displayed for every coin collected.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CoinMovement : MonoBehaviour {

	public Transform[] waypointArray;
	private float currentPathPercent = 0;
	private float percentsPerSecond = 0.3f;
	private static int coins;
	public float delay;
	// Use this for initialization
	void Start () {
		coins = PlayerPrefs.GetInt ("Coins", 0);
		// The third waypoint is replaced by the tagged object, so waypointArray needs at least
		// three entries.
		waypointArray [2] = GameObject.FindGameObjectWithTag ("lastObjectForPath").transform;
		StartCoroutine ("followPath");
	}	
	// Update is called once per frame
	void Update () {
	}

	IEnumerator followPath (){
		while(true){
			yield return new WaitForSeconds(delay);
			// Each step advances 0.3 × 0.05 = 0.015 of the path, so about 67 steps of delay
			// seconds reach the end.
			currentPathPercent += (percentsPerSecond * 0.05f);
			iTween.PutOnPath (this.gameObject, waypointArray, currentPathPercent);
		}
	}
		
	void OnTriggerEnter2D(Collider2D coll){

		Debug.Log ("name " + coll.gameObject.name);
		if (coll.gameObject.name == "lastPathForCoin") {
			coins++;
			if (menuButton.musicStatus == 0) {
				GameObject.Find ("Main Camera").GetComponent <AudioSource> ().Play ();
			}
			PlayerPrefs.SetInt ("Coins", coins);
			GameObject.Find ("Coins").GetComponent <Text>().text = "" + coins;
			Destroy (this.gameObject);
		} 
	}

}
