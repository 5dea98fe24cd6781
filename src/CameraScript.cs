using UnityEngine;

public class CameraScript : MonoBehaviour {
	// Use this for initialization
	void Start () {
		
	}
	// Update is called once per frame
	void Update () {
		// Only y follows the object tagged CopterFollow; x and z stay fixed.
		this.transform.position = new Vector3 (this.transform.position.x, GameObject.FindGameObjectWithTag ("CopterFollow").transform.position.y, this.transform.position.z);
	}
}
