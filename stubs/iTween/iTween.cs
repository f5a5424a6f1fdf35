// Stand-in for the iTween tweening library: MoveTo, RotateTo and PunchScale run as an iTween component
// added to the target, which moves, turns or punches the transform over "time" (scaled time, or real
// time with "ignoretimescale"), eased by "easetype", then sends "oncomplete" (with "oncompleteparams")
// to "oncompletetarget" or the tweened object and removes itself. A new tween of the same kind on an
// object ends the running one without its callback. The argument table is only read, never changed.
// Also the path helpers: Interp (Catmull-Rom), PathLength, PointOnPath, and DrawPath (draws nothing).
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour {
	public enum EaseType {
		linear,
		easeInQuad, easeOutQuad, easeInOutQuad,
		easeInCubic, easeOutCubic, easeInOutCubic,
		easeInQuart, easeOutQuart, easeInOutQuart,
		easeInQuint, easeOutQuint, easeInOutQuint,
		easeInSine, easeOutSine, easeInOutSine,
		easeInExpo, easeOutExpo, easeInOutExpo,
		easeInCirc, easeOutCirc, easeInOutCirc,
		easeInBack, easeOutBack, easeInOutBack,
		easeInBounce, easeOutBounce, easeInOutBounce,
		easeInElastic, easeOutElastic, easeInOutElastic,
		spring, punch
	}

	enum Kind { Move, Rotate, PunchScale }

	// The tween's state, in plain fields (Instantiate copies them).
	Kind kind;
	Vector3 goal;                  // target position or euler angles, or the punch amount
	bool setX, setY, setZ;         // which axes of goal are given
	bool isLocal, realTime, started, done, hasTarget, hasParams;
	EaseType ease = EaseType.easeOutExpo;
	float duration, elapsed, lastRealTime;
	int startFrame;
	Vector3 from, to;
	string onComplete;
	GameObject onCompleteTarget;
	object onCompleteParams;

	public static Hashtable Hash(params object[] args) {
		Hashtable h = new Hashtable(args.Length / 2);
		for (int i = 0; i + 1 < args.Length; i += 2) h[args[i]] = args[i + 1];
		return h;
	}

	public static void MoveTo(GameObject target, Hashtable args) {
		Launch(target, args, Kind.Move, "position");
	}

	public static void RotateTo(GameObject target, Hashtable args) {
		Launch(target, args, Kind.Rotate, "rotation");
	}

	public static void PunchScale(GameObject target, Hashtable args) {
		Launch(target, args, Kind.PunchScale, "amount");
	}

	static void Launch(GameObject target, Hashtable args, Kind kind, string vectorKey) {
		// End a running tween of the same kind; a punch replaced mid-shake keeps the first one's rest scale.
		bool keepBase = false;
		Vector3 restScale = Vector3.zero;
		foreach (Component c in target.GetComponents(typeof(iTween))) {
			iTween old = (iTween)c;
			if (old.done || old.kind != kind) continue;
			if (kind == Kind.PunchScale && old.started) { keepBase = true; restScale = old.from; }
			old.done = true;
			Destroy(old);
		}
		iTween tw = target.AddComponent<iTween>();
		tw.kind = kind;
		if (args[vectorKey] is Vector3) { tw.goal = (Vector3)args[vectorKey]; tw.setX = tw.setY = tw.setZ = true; }
		if (args.ContainsKey("x")) { tw.goal.x = Convert.ToSingle(args["x"]); tw.setX = true; }
		if (args.ContainsKey("y")) { tw.goal.y = Convert.ToSingle(args["y"]); tw.setY = true; }
		if (args.ContainsKey("z")) { tw.goal.z = Convert.ToSingle(args["z"]); tw.setZ = true; }
		tw.duration = args.ContainsKey("time") ? Convert.ToSingle(args["time"]) : 1f;
		tw.isLocal = args.ContainsKey("islocal") && Convert.ToBoolean(args["islocal"]);
		tw.realTime = args.ContainsKey("ignoretimescale") && Convert.ToBoolean(args["ignoretimescale"]);
		object e = args["easetype"];
		if (e is EaseType) tw.ease = (EaseType)e;
		else if (e is string) {
			EaseType named;
			if (Enum.TryParse<EaseType>((string)e, true, out named)) tw.ease = named;
		}
		if (kind == Kind.PunchScale) tw.ease = EaseType.punch;
		tw.onComplete = args["oncomplete"] as string;
		tw.hasTarget = args["oncompletetarget"] != null;
		tw.onCompleteTarget = args["oncompletetarget"] as GameObject;
		tw.hasParams = args.ContainsKey("oncompleteparams");
		tw.onCompleteParams = args["oncompleteparams"];
		tw.startFrame = Time.frameCount;
		tw.lastRealTime = Time.realtimeSinceStartup;
		if (keepBase) { tw.started = true; tw.from = restScale; tw.to = restScale; }
	}

	void OnEnable() {
		lastRealTime = Time.realtimeSinceStartup;
	}

	void Update() {
		if (done) return;
		float dt;
		if (realTime) {
			float now = Time.realtimeSinceStartup;
			dt = now - lastRealTime;
			lastRealTime = now;
		} else {
			dt = Time.deltaTime;
		}
		if (Time.frameCount == startFrame) dt = 0f;
		if (!started) Begin();
		elapsed += dt;
		float t = duration > 0f ? Math.Min(elapsed / duration, 1f) : 1f;
		Apply(t);
		if (t >= 1f) Finish();
	}

	// Takes the start values when the tween first runs.
	void Begin() {
		started = true;
		Transform tr = transform;
		if (kind == Kind.Move) {
			from = isLocal ? tr.localPosition : tr.position;
			to = new Vector3(setX ? goal.x : from.x, setY ? goal.y : from.y, setZ ? goal.z : from.z);
		} else if (kind == Kind.Rotate) {
			from = isLocal ? tr.localEulerAngles : tr.eulerAngles;
			// Each angle turns the short way round.
			to = new Vector3(setX ? from.x + DeltaAngle(from.x, goal.x) : from.x,
				setY ? from.y + DeltaAngle(from.y, goal.y) : from.y,
				setZ ? from.z + DeltaAngle(from.z, goal.z) : from.z);
		} else {
			from = tr.localScale;
			to = from;
		}
	}

	void Apply(float t) {
		Transform tr = transform;
		float k = Ease(ease, t);
		if (kind == Kind.PunchScale) {
			tr.localScale = t >= 1f ? from : from + goal * k;
			return;
		}
		Vector3 v = t >= 1f ? to : from + (to - from) * k;
		if (kind == Kind.Move) {
			if (isLocal) tr.localPosition = v; else tr.position = v;
		} else {
			if (isLocal) tr.localEulerAngles = v; else tr.eulerAngles = v;
		}
	}

	void Finish() {
		done = true;
		Destroy(this);
		if (string.IsNullOrEmpty(onComplete)) return;
		GameObject receiver = hasTarget ? onCompleteTarget : gameObject;
		if (receiver == null) return;
		if (hasParams) receiver.SendMessage(onComplete, onCompleteParams, SendMessageOptions.DontRequireReceiver);
		else receiver.SendMessage(onComplete, SendMessageOptions.DontRequireReceiver);
	}

	static float DeltaAngle(float a, float b) {
		float d = (b - a) % 360f;
		if (d > 180f) d -= 360f;
		if (d < -180f) d += 360f;
		return d;
	}

	// The eased fraction of the way at time fraction t (0..1); punch gives an offset that shakes and
	// decays back to 0.
	static float Ease(EaseType e, float t) {
		const float s = 1.70158f, s2 = s * 1.525f;
		switch (e) {
			case EaseType.easeInQuad: return PowIn(t, 2);
			case EaseType.easeOutQuad: return PowOut(t, 2);
			case EaseType.easeInOutQuad: return PowInOut(t, 2);
			case EaseType.easeInCubic: return PowIn(t, 3);
			case EaseType.easeOutCubic: return PowOut(t, 3);
			case EaseType.easeInOutCubic: return PowInOut(t, 3);
			case EaseType.easeInQuart: return PowIn(t, 4);
			case EaseType.easeOutQuart: return PowOut(t, 4);
			case EaseType.easeInOutQuart: return PowInOut(t, 4);
			case EaseType.easeInQuint: return PowIn(t, 5);
			case EaseType.easeOutQuint: return PowOut(t, 5);
			case EaseType.easeInOutQuint: return PowInOut(t, 5);
			case EaseType.easeInSine: return 1f - (float)Math.Cos(t * Math.PI / 2);
			case EaseType.easeOutSine: return (float)Math.Sin(t * Math.PI / 2);
			case EaseType.easeInOutSine: return (1f - (float)Math.Cos(t * Math.PI)) / 2f;
			case EaseType.easeInExpo: return t <= 0f ? 0f : (float)Math.Pow(2, 10 * t - 10);
			case EaseType.easeOutExpo: return t >= 1f ? 1f : 1f - (float)Math.Pow(2, -10 * t);
			case EaseType.easeInOutExpo:
				if (t <= 0f || t >= 1f) return t;
				return t < 0.5f ? (float)Math.Pow(2, 20 * t - 10) / 2f : (2f - (float)Math.Pow(2, -20 * t + 10)) / 2f;
			case EaseType.easeInCirc: return 1f - (float)Math.Sqrt(1 - t * t);
			case EaseType.easeOutCirc: return (float)Math.Sqrt(1 - (t - 1) * (t - 1));
			case EaseType.easeInOutCirc:
				return t < 0.5f ? (1f - (float)Math.Sqrt(1 - 4 * t * t)) / 2f : ((float)Math.Sqrt(1 - (2 * t - 2) * (2 * t - 2)) + 1f) / 2f;
			case EaseType.easeInBack: return (s + 1) * t * t * t - s * t * t;
			case EaseType.easeOutBack: { float u = t - 1; return 1 + (s + 1) * u * u * u + s * u * u; }
			case EaseType.easeInOutBack:
				if (t < 0.5f) { float u = 2 * t; return u * u * ((s2 + 1) * u - s2) / 2f; }
				else { float u = 2 * t - 2; return (u * u * ((s2 + 1) * u + s2) + 2) / 2f; }
			case EaseType.easeInBounce: return 1f - BounceOut(1f - t);
			case EaseType.easeOutBounce: return BounceOut(t);
			case EaseType.easeInOutBounce: return t < 0.5f ? (1f - BounceOut(1 - 2 * t)) / 2f : (1f + BounceOut(2 * t - 1)) / 2f;
			case EaseType.easeInElastic:
				if (t <= 0f || t >= 1f) return t;
				return -(float)(Math.Pow(2, 10 * t - 10) * Math.Sin((10 * t - 10.75) * (2 * Math.PI / 3)));
			case EaseType.easeOutElastic:
				if (t <= 0f || t >= 1f) return t;
				return (float)(Math.Pow(2, -10 * t) * Math.Sin((10 * t - 0.75) * (2 * Math.PI / 3))) + 1f;
			case EaseType.easeInOutElastic: {
				if (t <= 0f || t >= 1f) return t;
				double c = 2 * Math.PI / 4.5;
				return t < 0.5f ? -(float)(Math.Pow(2, 20 * t - 10) * Math.Sin((20 * t - 11.125) * c)) / 2f
					: (float)(Math.Pow(2, -20 * t + 10) * Math.Sin((20 * t - 11.125) * c)) / 2f + 1f;
			}
			// Overshoots past the end and settles back onto it.
			case EaseType.spring: return 1f - (1 - t) * (1 - t) * (float)Math.Cos(t * Math.PI * 3);
			// Out to the amount, then back and forth two and a half times, shrinking to rest.
			case EaseType.punch: return (float)Math.Sin(t * Math.PI * 5) * (1f - t);
			default: return t;
		}
	}

	static float PowIn(float t, int p) { return (float)Math.Pow(t, p); }
	static float PowOut(float t, int p) { return 1f - (float)Math.Pow(1 - t, p); }
	static float PowInOut(float t, int p) {
		return t < 0.5f ? (float)(Math.Pow(2, p - 1) * Math.Pow(t, p)) : 1f - (float)Math.Pow(-2 * t + 2, p) / 2f;
	}

	static float BounceOut(float t) {
		const float n = 7.5625f, d = 2.75f;
		if (t < 1f / d) return n * t * t;
		if (t < 2f / d) { t -= 1.5f / d; return n * t * t + 0.75f; }
		if (t < 2.5f / d) { t -= 2.25f / d; return n * t * t + 0.9375f; }
		t -= 2.625f / d;
		return n * t * t + 0.984375f;
	}

	// Catmull-Rom through pts[1..n-2]; pts[0] and pts[n-1] only steer the ends. t in 0..1 covers the
	// whole curve, the sections evenly.
	public static Vector3 Interp(Vector3[] pts, float t) {
		int sections = pts.Length - 3;
		int i = Math.Min((int)Math.Floor(t * sections), sections - 1);
		if (i < 0) i = 0;
		float u = t * sections - i;
		Vector3 a = pts[i], b = pts[i + 1], c = pts[i + 2], d = pts[i + 3];
		return 0.5f * ((-a + 3f * b - 3f * c + d) * (u * u * u)
			+ (2f * a - 5f * b + 4f * c - d) * (u * u)
			+ (-a + c) * u
			+ 2f * b);
	}

	// The curve through every point of path: control points added past each end, in line with the
	// end segment.
	static Vector3[] Controls(Vector3[] path) {
		Vector3[] c = new Vector3[path.Length + 2];
		Array.Copy(path, 0, c, 1, path.Length);
		c[0] = path[0] + (path[0] - path[1]);
		c[c.Length - 1] = path[path.Length - 1] + (path[path.Length - 1] - path[path.Length - 2]);
		return c;
	}

	// Length of the curve through path, summed over short straight pieces.
	public static float PathLength(Vector3[] path) {
		if (path.Length < 2) return 0f;
		Vector3[] c = Controls(path);
		int steps = path.Length * 20;
		float length = 0f;
		Vector3 prev = Interp(c, 0f);
		for (int i = 1; i <= steps; i++) {
			Vector3 p = Interp(c, (float)i / steps);
			length += Vector3.Distance(prev, p);
			prev = p;
		}
		return length;
	}

	// The point at fraction percent (0..1) along the curve through path.
	public static Vector3 PointOnPath(Vector3[] path, float percent) {
		if (path.Length == 0) return Vector3.zero;
		if (path.Length == 1) return path[0];
		return Interp(Controls(path), percent);
	}

	// Editor gizmo drawing: nothing is drawn here.
	public static void DrawPath(Vector3[] path) {
	}

	public static void DrawPath(Vector3[] path, Color color) {
	}
}
