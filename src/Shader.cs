/*
 * Applies per-helicopter settings from the saved Helicopter index: texture, the static
 * CopterMovement speed and rise step, scale and physics bounciness. Because speed and
 * translateCopter are static, CopterMovement reads the values set here. Index 0 and any unlisted
 * index take the else branch, with speed 2.2, a rise of 0.2 and the scale left as it is.
 */
using UnityEngine;
using UnityEngine.UI;

public class Shader : MonoBehaviour {
	public Texture[] shader; 
	public PhysicsMaterial2D physicMaterial;
	// Use this for initialization
	void Start () {
		int helicopter = PlayerPrefs.GetInt ("Helicopter", 0);
		int coins = PlayerPrefs.GetInt ("Coins", 0);
		GameObject.Find ("Coins").GetComponent <Text> ().text = "" + coins;
		// shader must have a texture for every saved helicopter index.
		GetComponent<Renderer> ().material.mainTexture = shader [helicopter];
		if (helicopter == 1) {
			CopterMovement.speed = 2;
			CopterMovement.translateCopter = 0.2f;
			this.transform.localScale = new Vector3 (1.1f, 0.5f, 0.48f);
			// physicMaterial is a shared asset reference, so the new bounciness applies to every
			// collider using that material.
			physicMaterial.bounciness = 0.25f;
		} else if (helicopter == 2) {
			CopterMovement.speed = 1.8f;
			CopterMovement.translateCopter = 0.22f;
			this.transform.localScale = new Vector3 (1.3f, 0.55f, 0.48f);
			physicMaterial.bounciness = 0.2f;
		} else if (helicopter == 3) {
			CopterMovement.speed = 1.5f;
			CopterMovement.translateCopter = 0.23f;
			this.transform.localScale = new Vector3 (1.5f, 0.6f, 0.48f);
			physicMaterial.bounciness = 0.1f;
		} else {
			CopterMovement.speed = 2.2f;
			CopterMovement.translateCopter = 0.2f;
			physicMaterial.bounciness = 0.3f;
		}
	}
	// Update is called once per frame
	void Update () {}
}
