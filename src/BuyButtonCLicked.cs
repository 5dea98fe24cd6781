/*
 * Shop screen that shows the saved coin total and buys or selects helicopters. productName and
 * coinsRequired are parallel arrays indexed by button index, and each product's unlocked flag is
 * saved in PlayerPrefs under its name.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class BuyButtonCLicked : MonoBehaviour {
	public string [] productName;
	public int [] coinsRequired;
	int coins;
	// Use this for initialization
	void Start () {
		coins = PlayerPrefs.GetInt ("Coins", 0);
		GameObject.Find ("Coins").GetComponent <Text> ().text = "" + coins;
	}

	// Update is called once per frame
	void Update () {
		
	}

	/// <summary>
	/// Index 0 selects the first copter for free, and index 6 returns to scene 0. For other
	/// indices, a locked item is bought if affordable: 500 coins against a cost of 300 leaves 200,
	/// and the button text becomes SELECT. Pressing an unlocked item selects it and loads scene 1.
	/// </summary>
	public void buyButtonClicked(int index){
		Debug.Log ("index" + index);
		if (index == 0 ) {
			PlayerPrefs.SetInt ("Helicopter", index);
			SceneManager.LoadScene (1);
		}
		else if (index == 6) {
			SceneManager.LoadScene (0);
		}
		else {
			int unlock = PlayerPrefs.GetInt (productName[index], 0);
			coins = PlayerPrefs.GetInt ("Coins", 0);
			if (unlock == 0) {
				if (coins >= coinsRequired [index]) {
					coins = coins - coinsRequired [index];
					Debug.Log ("coins" + coins);
					PlayerPrefs.SetInt ("Coins", coins);
					// The label is found by tag, so each product's text object must be tagged with
					// its product name.
					GameObject.FindGameObjectWithTag (productName[index]).GetComponent <Text> ().text = "SELECT";
					PlayerPrefs.SetInt (productName[index] , 1);
					GameObject.Find ("Coins").GetComponent <Text> ().text = "" + coins;
				}
			} else {
				PlayerPrefs.SetInt ("Helicopter", index);
				SceneManager.LoadScene (1);
			}
		}
	}
}
