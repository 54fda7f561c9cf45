// Stand-in for the iTween tweening library: value tweens only, with the members the scripts call.
// A tween is a component on its object that the frame loop moves on by Time.deltaTime.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour {
	public enum EaseType { easeInExpo, easeOutExpo }

	string _type;
	Hashtable _args;
	float _elapsed;

	// The pairs as a Hashtable: "time", 1f, "from", 0f ...
	public static Hashtable Hash(params object[] args) {
		Hashtable hash = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) {
			hash[args[i]] = args[i + 1];
		}
		return hash;
	}

	// Eases from "from" to "to" over "time", sending "onupdate" with each value, then "oncomplete".
	public static void ValueTo(GameObject target, Hashtable args) {
		target.AddComponent<iTween>(t => {
			t._type = "value";
			t._args = args;
		});
	}

	// Removes the object's running tweens of that type without their oncomplete.
	public static void Stop(GameObject target, string type) {
		foreach (iTween t in target.GetComponents<iTween>()) {
			if (t._type == type) {
				Destroy(t);
			}
		}
	}

	void Update() {
		_elapsed += Time.deltaTime;
		float time = Convert.ToSingle(_args["time"]);
		float from = Convert.ToSingle(_args["from"]);
		float to = Convert.ToSingle(_args["to"]);
		// The tolerance keeps float sums of deltaTime from adding a frame.
		if (_elapsed < time - 1e-4f) {
			float t = _elapsed / time;
			// Exponential, scaled to be exact at both ends.
			float eased = (EaseType)_args["easetype"] == EaseType.easeInExpo
				? (float)((Math.Pow(2, 10 * t) - 1) / 1023)
				: (float)((1 - Math.Pow(2, -10 * t)) * 1024 / 1023);
			gameObject.SendMessage((string)_args["onupdate"], from + (to - from) * eased);
			return;
		}
		Destroy(this);
		gameObject.SendMessage((string)_args["onupdate"], to);
		if (_args.ContainsKey("oncomplete")) {
			gameObject.SendMessage((string)_args["oncomplete"]);
		}
	}
}
