// Small working replacement for iTween (global namespace, as in iTween): each tween is a component on its object
// that runs over simulated time, ends with the object, and calls back through SendMessage.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { linear, easeOutSine, easeInOutQuad, easeOutCubic, easeInOutQuart, easeInExpo, easeOutExpo, easeOutCirc, easeInBack, easeInElastic }
	public enum LoopType { none, loop, pingPong }

	Hashtable args;
	string kind;
	float time = 1f, startTime, fromF, toF;
	bool begun;
	Vector3 fromV, toV;
	EaseType ease = EaseType.easeOutExpo;
	LoopType loop = LoopType.none;
	string tweenName;

	public static void ValueTo(GameObject target, Hashtable args) { Launch(target, args, "value"); }
	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, args, "scale"); }
	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, "move"); }
	public static void MoveAdd(GameObject target, Hashtable args) { Launch(target, args, "moveAdd"); }
	/// <summary>
	/// Only the z part of the amount is used and the rotation is rebuilt from z alone, unlike
	/// iTween, which adds the amount on all three axes.
	/// </summary>
	public static void RotateAdd(GameObject target, Hashtable args) { Launch(target, args, "rotateAdd"); }
	public static void FadeTo(GameObject target, Hashtable args) { Launch(target, args, "fade"); }

	/// <summary>Jumps to the given scale at once and returns to the current one.</summary>
	public static void ScaleFrom(GameObject target, Hashtable args)
	{
		iTween t = Launch(target, args, "scaleFrom");
		t.toV = target.transform.localScale;
		t.fromV = (Vector3)args["scale"];
		target.transform.localScale = t.fromV;
	}

	public static void StopByName(GameObject target, string name)
	{
		foreach (iTween t in target.GetComponents<iTween>())
			if (t.tweenName == name) { t.enabled = false; Destroy(t); }
	}

	static iTween Launch(GameObject target, Hashtable args, string kind)
	{
		iTween t = target.AddComponent<iTween>();
		t.args = args;
		t.kind = kind;
		// Only time sets the duration; a speed argument is ignored, whereas iTween derives the
		// duration from speed when it is given.
		if (args.Contains("time")) t.time = Convert.ToSingle(args["time"]);
		if (args.Contains("easetype")) t.ease = (EaseType)args["easetype"];
		if (args.Contains("looptype")) t.loop = (LoopType)args["looptype"];
		t.tweenName = args["name"] as string;
		t.startTime = Time.time + (args.Contains("delay") ? Convert.ToSingle(args["delay"]) : 0f);
		return t;
	}

	void Begin()
	{
		Transform tr = transform;
		switch (kind)
		{
			case "value":
				fromF = Convert.ToSingle(args["from"]);
				toF = Convert.ToSingle(args["to"]);
				break;
			case "scale":
				fromV = tr.localScale;
				toV = (Vector3)args["scale"];
				break;
			// The world position is always used; an islocal argument is ignored, unlike iTween's
			// MoveTo.
			case "move":
				fromV = toV = tr.position;
				object p = args["position"];
				if (p is Transform) toV = ((Transform)p).position;
				else if (p is Vector3) toV = (Vector3)p;
				break;
			case "moveAdd":
				fromV = tr.position;
				toV = fromV + (Vector3)args["amount"];
				break;
			case "rotateAdd":
				fromF = tr.localEulerAngles.z;
				toF = fromF + ((Vector3)args["amount"]).z;
				break;
			case "fade":
				Renderer r = GetComponentInTree<Renderer>(tr);
				fromF = r == null ? 1f : r.material.color.a;
				toF = Convert.ToSingle(args.Contains("alpha") ? args["alpha"] : args["amount"]);
				break;
		}
	}

	void Update()
	{
		if (Time.time < startTime - 1e-5f) return;
		if (!begun) { begun = true; Begin(); }
		float p = time > 0 ? Mathf.Min(1f, (Time.time - startTime) / time) : 1f;
		Apply(Ease(ease, p));
		if (p < 1f) return;
		if (loop == LoopType.none)
		{
			enabled = false;
			Destroy(this);
			// Only oncomplete is sent; onstart is never called, and onupdate only for ValueTo,
			// unlike iTween, which sends these for every kind of tween.
			if (args.Contains("oncomplete"))
			{
				GameObject target = args["oncompletetarget"] as GameObject ?? gameObject;
				if (args.Contains("oncompleteparams")) target.SendMessage((string)args["oncomplete"], args["oncompleteparams"]);
				else target.SendMessage((string)args["oncomplete"]);
			}
			return;
		}
		startTime = Time.time;
		if (loop == LoopType.pingPong)
		{
			float f = fromF; fromF = toF; toF = f;
			Vector3 v = fromV; fromV = toV; toV = v;
		}
	}

	void Apply(float e)
	{
		Transform tr = transform;
		switch (kind)
		{
			case "value":
				float value = fromF + (toF - fromF) * e;
				if (args.Contains("onupdate")) (args["onupdatetarget"] as GameObject ?? gameObject).SendMessage((string)args["onupdate"], value);
				break;
			case "scale":
			case "scaleFrom":
				tr.localScale = Vector3.Lerp(fromV, toV, e);
				break;
			case "move":
			case "moveAdd":
				tr.position = Vector3.Lerp(fromV, toV, e);
				break;
			case "rotateAdd":
				tr.localRotation = Quaternion.Euler(0, 0, fromF + (toF - fromF) * e);
				break;
			case "fade":
				SetAlpha(tr, fromF + (toF - fromF) * e);
				break;
		}
	}

	static void SetAlpha(Transform t, float a)
	{
		Renderer r = t.GetComponent<Renderer>();
		if (r != null) { Color c = r.material.color; c.a = a; r.material.color = c; }
		foreach (Transform child in t) SetAlpha(child, a);
	}

	static T GetComponentInTree<T>(Transform t) where T : class
	{
		T found = t.GetComponent<T>();
		if (found != null) return found;
		foreach (Transform child in t) if ((found = GetComponentInTree<T>(child)) != null) return found;
		return null;
	}

	static float Ease(EaseType type, float t)
	{
		const float s = 1.70158f;
		switch (type)
		{
			case EaseType.easeOutSine: return (float)Math.Sin(t * Math.PI / 2);
			case EaseType.easeInOutQuad: return t < 0.5f ? 2 * t * t : 1 - 2 * (1 - t) * (1 - t);
			case EaseType.easeOutCubic: return 1 - (1 - t) * (1 - t) * (1 - t);
			case EaseType.easeInOutQuart: return t < 0.5f ? 8 * t * t * t * t : 1 - 8 * (float)Math.Pow(1 - t, 4);
			case EaseType.easeInExpo: return t <= 0 ? 0 : (float)Math.Pow(2, 10 * (t - 1));
			case EaseType.easeOutExpo: return t >= 1 ? 1 : 1 - (float)Math.Pow(2, -10 * t);
			case EaseType.easeOutCirc: return (float)Math.Sqrt(1 - (1 - t) * (1 - t));
			case EaseType.easeInBack: return t * t * ((s + 1) * t - s);
			case EaseType.easeInElastic:
				return t <= 0 || t >= 1 ? t : -(float)(Math.Pow(2, 10 * (t - 1)) * Math.Sin((t - 1.075) * 2 * Math.PI / 0.3));
			default: return t;
		}
	}
}
