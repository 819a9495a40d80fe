// Stand-in for the iTween plugin (a replacement written for this project, not the plugin itself).
using UnityEngine;
using System;
using System.Collections;
using System.Globalization;

/// <summary>
/// Stand-in for the iTween plugin, with only what the game calls: Hash, MoveTo, MoveAdd, RotateTo
/// and RotateAdd, and the keys position, rotation, amount, x, y, z, time, islocal, easeType and
/// oncomplete (keys in any case; numbers as float, double or int).
/// A tween is a component on its target, run by the player loop, so disabling it (as the pause
/// does) stops it. It goes from the value it finds when it starts to its end value over "time"
/// seconds along "easeType" (unknown names are linear), then sets the exact end value, sends
/// "oncomplete" to its GameObject and removes itself. A newer tween of the same kind (move or
/// rotate) on the same object first finishes the older one at once, so two never fight.
/// </summary>
public class iTween : MonoBehaviour {

	enum Kind { MoveTo, MoveAdd, RotateTo, RotateAdd }

	Kind kind;
	Hashtable args;
	bool isLocal, isRunning;
	float duration, elapsed;
	string easeType, onComplete;
	/// <summary>
	/// The eased way runs from "from" to "to"; "end" is set when it is over (it differs from "to"
	/// only for RotateTo, which turns the short way round to an angle equal to "end").
	/// </summary>
	Vector3 from, to, end;

	/// <summary>
	/// key, value, key, value... in a Hashtable whose string keys ignore case.
	/// </summary>
	public static Hashtable Hash(params object[] args) {
		if (args.Length % 2 != 0) {
			throw new ArgumentException("iTween.Hash needs key, value pairs");
		}
		Hashtable hash = new Hashtable(StringComparer.OrdinalIgnoreCase);
		for (int i = 0; i < args.Length; i += 2) {
			hash[args[i]] = args[i + 1];
		}
		return hash;
	}

	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, Kind.MoveTo, args); }

	public static void MoveAdd(GameObject target, Hashtable args) { Launch(target, Kind.MoveAdd, args); }

	public static void RotateTo(GameObject target, Hashtable args) { Launch(target, Kind.RotateTo, args); }

	public static void RotateAdd(GameObject target, Hashtable args) { Launch(target, Kind.RotateAdd, args); }

	static void Launch(GameObject target, Kind kind, Hashtable args) {
		iTween tween = target.AddComponent<iTween>();
		tween.kind = kind;
		tween.args = new Hashtable(args, StringComparer.OrdinalIgnoreCase);
	}

	bool IsMove { get { return kind == Kind.MoveTo || kind == Kind.MoveAdd; } }

	private void Start () {
		isLocal = args["islocal"] != null && Convert.ToBoolean(args["islocal"], CultureInfo.InvariantCulture);
		duration = NumberArg("time", 1f);
		easeType = args["easetype"] != null ? args["easetype"].ToString() : "linear";
		onComplete = args["oncomplete"] as string;

		foreach (iTween other in GetComponents<iTween>()) {
			if (other != this && other.isRunning && other.IsMove == IsMove) {
				other.Finish();
			}
		}

		from = Value;
		switch (kind) {
			case Kind.MoveTo:
				end = to = VectorArg("position", from);
				break;
			case Kind.MoveAdd:
			case Kind.RotateAdd:
				end = to = from + VectorArg("amount", Vector3.zero);
				break;
			case Kind.RotateTo:
				end = VectorArg("rotation", from);
				to = new Vector3(from.x + Turn(from.x, end.x), from.y + Turn(from.y, end.y), from.z + Turn(from.z, end.z));
				break;
		}
		isRunning = true;
	}

	private void Update () {
		if (!isRunning) {
			return;
		}
		elapsed += Time.deltaTime;
		if (elapsed >= duration) {
			Finish();
			return;
		}
		Value = from + (to - from) * Ease(easeType, elapsed / duration);
	}

	void Finish() {
		isRunning = false;
		Value = end;
		if (!string.IsNullOrEmpty(onComplete)) {
			gameObject.SendMessage(onComplete, SendMessageOptions.DontRequireReceiver);
		}
		Destroy(this);
	}

	Vector3 Value {
		get {
			if (IsMove) {
				return isLocal ? transform.localPosition : transform.position;
			}
			return isLocal ? transform.localEulerAngles : transform.eulerAngles;
		}
		set {
			if (IsMove) {
				if (isLocal) transform.localPosition = value; else transform.position = value;
			} else {
				if (isLocal) transform.localEulerAngles = value; else transform.eulerAngles = value;
			}
		}
	}

	/// <summary>
	/// The vector under key, or the given one; for the Add kinds the "x", "y", "z" keys add to it,
	/// for the To kinds they replace that axis.
	/// </summary>
	Vector3 VectorArg(string key, Vector3 vector) {
		if (args[key] is Vector3) {
			vector = (Vector3)args[key];
		}
		bool add = kind == Kind.MoveAdd || kind == Kind.RotateAdd;
		if (args["x"] != null) vector.x = (add ? vector.x : 0f) + NumberArg("x", 0f);
		if (args["y"] != null) vector.y = (add ? vector.y : 0f) + NumberArg("y", 0f);
		if (args["z"] != null) vector.z = (add ? vector.z : 0f) + NumberArg("z", 0f);
		return vector;
	}

	float NumberArg(string key, float value) {
		return args[key] != null ? Convert.ToSingle(args[key], CultureInfo.InvariantCulture) : value;
	}

	/// <summary>
	/// The turn in degrees, -180 to 180, from angle a to an angle equal to b.
	/// </summary>
	static float Turn(float a, float b) {
		float d = (b - a) % 360f;
		if (d > 180f) d -= 360f;
		if (d < -180f) d += 360f;
		return d;
	}

	static float Ease(string name, float t) {
		switch (name.ToLowerInvariant()) {
			case "easeinquad": return t * t;
			case "easeoutquad": return t * (2f - t);
			case "easeinoutquad": return t < 0.5f ? 2f * t * t : 1f - 2f * (1f - t) * (1f - t);
			case "easeincubic": return t * t * t;
			case "easeoutcubic": return 1f - (1f - t) * (1f - t) * (1f - t);
			case "easeinoutcubic": return t < 0.5f ? 4f * t * t * t : 1f - 4f * (1f - t) * (1f - t) * (1f - t);
			case "easeinsine": return 1f - (float)Math.Cos(t * Math.PI / 2);
			case "easeoutsine": return (float)Math.Sin(t * Math.PI / 2);
			case "easeinoutsine": return (float)(1 - Math.Cos(t * Math.PI)) / 2f;
			default: return t;
		}
	}
}
