using UnityEngine;

public class MovingScript : MonoBehaviour {

	public float speed;
	// Use this for initialization
	void Start () {
		// speed is the duration of one -16.46 move in x. The move loops linearly.
		iTween.MoveBy (gameObject, iTween.Hash ("x", -16.46, "time", speed, "easeType", iTween.EaseType.linear, "looptype", iTween.LoopType.loop));
	}
	// Update is called once per frame
	void Update () {}

	void setPosAndSpeed(){
	}
}
