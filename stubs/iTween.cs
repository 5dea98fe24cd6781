// Small working replacement for the iTween plugin, written from its callers in src/: a linear
// MoveBy along x, looping when asked, and PutOnPath along straight segments.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour {
	public enum EaseType { linear }
	public enum LoopType { none, loop }
	Vector3 start, by;
	float time, elapsed;
	bool loop;

	public static Hashtable Hash (params object[] args) {
		Hashtable hash = new Hashtable ();
		for (int i = 0; i < args.Length; i += 2)
			hash [args [i]] = args [i + 1];
		return hash;
	}

	/// <summary>
	/// Reads only "x", "time" and "looptype", and always moves linearly, whereas iTween itself also
	/// honours y, z, easetype and other keys.
	/// </summary>
	public static void MoveBy (GameObject target, Hashtable args) {
		iTween tween = target.AddComponent<iTween> ();
		tween.start = target.transform.position;
		tween.by = new Vector3 (Convert.ToSingle (args ["x"]), 0, 0);
		tween.time = Convert.ToSingle (args ["time"]);
		tween.loop = args ["looptype"] is LoopType.loop;
	}

	void Update () {
		elapsed = loop ? (elapsed + Time.deltaTime) % time : Math.Min (elapsed + Time.deltaTime, time);
		transform.position = start + by * (elapsed / time);
	}

	public static void PutOnPath (GameObject target, Transform[] path, float percent) {
		float total = 0;
		for (int i = 1; i < path.Length; i++)
			total += (path [i].position - path [i - 1].position).magnitude;
		float left = Math.Clamp (percent, 0, 1) * total;
		for (int i = 1; i < path.Length; i++) {
			Vector3 from = path [i - 1].position, segment = path [i].position - from;
			if (left <= segment.magnitude || i == path.Length - 1) {
				target.transform.position = from + segment * (segment.magnitude == 0 ? 1 : left / segment.magnitude);
				return;
			}
			left -= segment.magnitude;
		}
	}
}
