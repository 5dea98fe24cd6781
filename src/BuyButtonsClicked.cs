/*
 * Coin pack screen: indices 0, 1 and 2 add 1000, 5000 and 10000 to the saved coin total and
 * refresh the label, and any other index loads scene 0.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class BuyButtonsClicked : MonoBehaviour {
	private int totalCoins;
	// Use this for initialization
	void Start () {
		totalCoins = PlayerPrefs.GetInt ("Coins", 0);
		GameObject.Find ("Coins").GetComponent <Text> ().text = "" + totalCoins;
	}

	// Update is called once per frame
	void Update () {
		
	}

	public void ButtonClicked(int index){
		if (index == 0) {
			totalCoins += 1000;
		} else if (index == 1) {
			totalCoins += 5000;
		} else if (index == 2) {
			totalCoins += 10000;
		} else {
			SceneManager.LoadScene (0);
		}
		// This also runs on the scene-load branch, where it saves the unchanged total.
		PlayerPrefs.SetInt ("Coins",totalCoins);
		GameObject.Find ("Coins").GetComponent <Text>().text = "" + totalCoins;
	}
}
