/*
 * Main menu that starts the camera music, restores the sound toggle from prefs, turns on ad
 * auto-caching and quits on Escape. musicStatus is static and read by the game-scene scripts: 0
 * means sound on and 1 means off. Resetting GameScene to 0 makes the next game-scene load play its
 * intro.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using ChartboostSDK;

public class menuButton : MonoBehaviour {

	public static int musicStatus;
	public Sprite MusicOn;
	public Sprite MusicOff;
	// Use this for initialization
	void Start () {
		GameObject.Find ("Main Camera").GetComponent <AudioSource> ().Play();
		musicStatus = PlayerPrefs.GetInt ("Music", 0);
		// The track keeps playing either way; only its volume changes, 0.3 when on and 0 when off.
		if (musicStatus == 0) {
			GameObject.Find ("Music").GetComponent <Image> ().sprite = MusicOn;
			GameObject.Find ("Main Camera").GetComponent <AudioSource> ().volume = 0.3f;
		} else {
			GameObject.Find ("Music").GetComponent <Image> ().sprite = MusicOff ;
			GameObject.Find ("Main Camera").GetComponent <AudioSource> ().volume = 0;
		}
		Chartboost.setAutoCacheAds(true);
		Chartboost.isInitialized ();
		PlayerPrefs.SetInt ("GameScene", 0);
	} 

	// Update is called once per frame
	void Update () {
		if (Input.GetKeyDown (KeyCode.Escape)) {
			Application.Quit ();
		}
	}
	/// <summary>
	/// Indices 4 and 5 do nothing, 6 toggles sound, and every other index is loaded as a scene
	/// build index.
	/// </summary>
	public void buttonClickd(int index){
		if (index == 4) 
			return;
		if (index == 5)
			return;
		if (index == 6) {
			MusicSetting();
		}
		else
			SceneManager.LoadScene (index);
	}

	private void MusicSetting()
	{
		if (musicStatus == 1) {
			GameObject.Find ("Music").GetComponent <Image> ().sprite = MusicOn;
			GameObject.Find ("Main Camera").GetComponent<AudioSource> ().volume = 0.3f;
			musicStatus = 0;
		} else {
			GameObject.Find ("Music").GetComponent <Image> ().sprite = MusicOff ;
			GameObject.Find ("Main Camera").GetComponent<AudioSource> ().volume = 0;
			musicStatus = 1;
		}
		// Saved so the next menu Start restores the same choice.
		PlayerPrefs.SetInt ("Music", musicStatus);
	}
}
