using UnityEngine;

public class FanRotationScript : MonoBehaviour {
	public static bool rotateWheel;
	public float rotationSpeed;
	// Use this for initialization
	void Start () {
		// This flag is static, so it is shared by all fans. CopterMovement.Start turns it off.
		rotateWheel = true;
	}
	
	// Update is called once per frame
	void Update () {
		if (rotateWheel) {
			// The rotation is per frame, so the spin rate depends on frame rate.
			transform.Rotate (0, 0, rotationSpeed);
		}
	}
}
