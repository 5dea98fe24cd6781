using UnityEngine;
using UnityEngine.UI;

public class SwappingTextClass : MonoBehaviour {
	public string productName;
	private int unlock;
	// Use this for initialization
	void Start () {
		unlock = PlayerPrefs.GetInt (productName, 0);
		// The label changes once BuyButtonCLicked saves the product flag as 1.
		if (unlock == 1) {
			GetComponent <Text>().text = "SELECT";
		}
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
