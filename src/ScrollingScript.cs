using UnityEngine;
using UnityEngine.SceneManagement;

#region ScrollingScript class
/// <summary>
/// Its methods are empty, so it has no effect.
/// </summary>
public class ScrollingScript : MonoBehaviour {
	#region Start function goes here
	void Start () {

	}
	#endregion
	// Update is called once per frame
	void Update () {
		
	}
	public void index(Vector2 vec){}
}
#endregion
