// Stands in for the iTween tweening library: a small working replacement with only the calls and
// arguments the game's scripts use (Hash, MoveTo, RotateTo, ValueTo, Stop).
// Each call adds an iTween component to the object; it advances in its own Update and removes itself at the end.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour {

	enum Kind { Move, Rotate, Value }

	Kind kind;
	Hashtable args;
	float?[] axes = new float?[3];
	float time, delay, from, to, clock;
	bool local, unscaled;
	string ease;
	float[] start;

	// API

	public static Hashtable Hash (params object[] pairs) {
		Hashtable table = new Hashtable ();
		for (int i = 0; i + 1 < pairs.Length; i += 2)
			table [pairs [i]] = pairs [i + 1];
		return table;
	}

	public static void MoveTo (GameObject target, Hashtable args) { Launch (target, args, Kind.Move); }

	public static void RotateTo (GameObject target, Hashtable args) { Launch (target, args, Kind.Rotate); }

	public static void ValueTo (GameObject target, Hashtable args) { Launch (target, args, Kind.Value); }

	public static void Stop (GameObject target) {
		foreach (iTween tween in target.GetComponents<iTween> ())
			Destroy (tween);
	}

	// SETUP

	static void Launch (GameObject target, Hashtable args, Kind kind) {
		iTween tween = target.AddComponent<iTween> ();
		tween.kind = kind;
		tween.args = args;
		// Only x, y and z are read here; iTween also accepts position or rotation vectors, which
		// this stub ignores.
		string[] names = { "x", "y", "z" };
		for (int i = 0; i < 3; i++)
			if (args.Contains (names [i]))
				tween.axes [i] = Convert.ToSingle (args [names [i]]);
		tween.time = Number (args, "time", 1f);
		tween.delay = Number (args, "delay", 0f);
		tween.from = Number (args, "from", 0f);
		tween.to = Number (args, "to", 0f);
		tween.local = args ["islocal"] is bool l && l;
		tween.unscaled = args ["ignoretimescale"] is bool u && u;
		tween.ease = args ["easetype"] as string ?? "easeOutExpo";
	}

	static float Number (Hashtable args, string key, float byDefault) {
		return args.Contains (key) ? Convert.ToSingle (args [key]) : byDefault;
	}

	// UPDATE

	void Update () {
		clock += unscaled ? Time.unscaledDeltaTime : Time.deltaTime;
		if (clock < delay)
			return;
		if (start == null)
			start = Axes (Read ());
		float t = time <= 0f ? 1f : Math.Clamp ((clock - delay) / time, 0f, 1f);
		bool done = t >= 1f;
		float e = done ? 1f : Ease (t);
		if (kind == Kind.Value) {
			float value = done ? to : from + (to - from) * e;
			Send ("onupdate", "onupdatetarget", value);
		} else {
			float[] v = Axes (Read ());
			for (int i = 0; i < 3; i++) {
				if (axes [i] == null)
					continue;
				float end = axes [i].Value;
				if (done)
					v [i] = end;
				else if (kind == Kind.Move)
					v [i] = start [i] + (end - start [i]) * e;
				else
					v [i] = start [i] + ((((end - start [i]) % 360f) + 540f) % 360f - 180f) * e;
			}
			Write (new Vector3 (v [0], v [1], v [2]));
		}
		if (done) {
			Destroy (this);
			Send ("oncomplete", "oncompletetarget", args ["oncompleteparams"]);
		}
	}

	static float[] Axes (Vector3 v) { return new[] { v.x, v.y, v.z }; }

	Vector3 Read () {
		if (kind == Kind.Move)
			return local ? transform.localPosition : transform.position;
		return local ? transform.localEulerAngles : transform.eulerAngles;
	}

	void Write (Vector3 v) {
		if (kind == Kind.Move) {
			if (local) transform.localPosition = v; else transform.position = v;
		} else {
			if (local) transform.localEulerAngles = v; else transform.eulerAngles = v;
		}
	}

	void Send (string methodKey, string targetKey, object value) {
		string method = args [methodKey] as string;
		GameObject target = args [targetKey] as GameObject ?? gameObject;
		if (method != null && target != null)
			target.SendMessage (method, value);
	}

	float Ease (float t) {
		switch (ease) {
		case "linear": return t;
		case "easeInOutSine": return 0.5f - 0.5f * MathF.Cos (MathF.PI * t);
		case "easeOutQuad": return 1f - (1f - t) * (1f - t);
		case "easeOutCirc": return MathF.Sqrt (1f - (t - 1f) * (t - 1f));
		case "easeInOutCirc":
			t *= 2f;
			return t < 1f ? 0.5f - 0.5f * MathF.Sqrt (1f - t * t) : 0.5f + 0.5f * MathF.Sqrt (1f - (t - 2f) * (t - 2f));
		// Ease names not listed fall back to easeOutExpo here, while iTween implements each of its
		// named ease types.
		default: return 1f - MathF.Pow (2f, -10f * t);
		}
	}
}
