// Small working replacement for the NGUI widgets the scripts use (global namespace, as in NGUI): widgets keep their
// alpha, colour, text and sprite names; buttons run their On Click list; the tweens animate over simulated time;
// CenterOn moves the list.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public class AnchorPoint
	{
		public Transform target;
		public float relative;
		public int absolute;
	}

	public Color color = Color.white;
	public int width = 100;
	public int height = 100;
	public AnchorPoint leftAnchor = new AnchorPoint();
	public AnchorPoint rightAnchor = new AnchorPoint();
	public AnchorPoint bottomAnchor = new AnchorPoint();
	public AnchorPoint topAnchor = new AnchorPoint();

	public float alpha
	{
		get { return color.a; }
		set { color.a = value; }
	}
}

public class UILabel : UIWidget
{
	public string text = "";
	public Font trueTypeFont;
}

public class UISpriteData
{
	public string name;
}

public class UIAtlas
{
	public List<UISpriteData> spriteList = new List<UISpriteData>();

	/// <summary>The sprite of that name, or null when the atlas lacks it.</summary>
	public UISpriteData GetSprite(string name)
	{
		return spriteList.Find(s => s.name == name);
	}
}

public class UISprite : UIWidget
{
	public string spriteName = "";
	public UIAtlas atlas;
	public float fillAmount = 1f;
	public void MakePixelPerfect() { }
}

public class UITexture : UIWidget
{
	public float fillAmount = 1f;
}

/// <summary>One entry of a button's On Click list: the script it targets and the method it names.</summary>
public class EventDelegate
{
	public delegate void Callback();
	public MonoBehaviour target;
	public string methodName;

	public EventDelegate(MonoBehaviour target, string methodName)
	{
		this.target = target;
		this.methodName = methodName;
	}

	public EventDelegate(Callback call) : this((MonoBehaviour)call.Target, call.Method.Name) { }

	public void Execute() { Engine.Call(target, methodName); }
}

/// <summary>On the click message, runs what its On Click list names.</summary>
public class UIButton : MonoBehaviour
{
	public Color defaultColor = Color.white;
	public string normalSprite;
	public string pressedSprite;
	public List<EventDelegate> onClick = new List<EventDelegate>();

	void OnClick() { foreach (EventDelegate d in onClick) d.Execute(); }
}

public class UISlider : MonoBehaviour
{
	public float value = 1f;
}

public class UIInput : MonoBehaviour
{
	public UILabel label;
}

public class UIGrid : MonoBehaviour { }

public class UIDragScrollView : MonoBehaviour { }

public class UICenterOnChild : MonoBehaviour
{
	public Action onFinished;

	/// <summary>Moves this list so that the child sits in its middle, then reports the end.</summary>
	public void CenterOn(Transform target)
	{
		transform.localPosition = transform.localPosition - target.position + transform.parent.position;
		if (onFinished != null) onFinished();
	}
}

/// <summary>A tapped list entry is centred by the UICenterOnChild above it.</summary>
public class UICenterOnClick : MonoBehaviour
{
	void OnClick()
	{
		UICenterOnChild center = null;
		for (Transform t = transform.parent; t != null && center == null; t = t.parent) center = t.GetComponent<UICenterOnChild>();
		if (center != null && center.enabled) center.CenterOn(transform);
	}
}

/// <summary>Plays once while enabled, then disables itself and calls callWhenFinished on eventReceiver.</summary>
public abstract class UITweener : MonoBehaviour
{
	public float duration = 1f;
	public GameObject eventReceiver;
	public string callWhenFinished;
	float elapsed;

	void OnEnable() { elapsed = 0; }

	void Update()
	{
		elapsed += Time.deltaTime;
		float f = Mathf.Min(1f, elapsed / duration);
		Apply(f);
		if (f < 1f) return;
		enabled = false;
		if (eventReceiver != null) eventReceiver.SendMessage(callWhenFinished);
	}

	protected abstract void Apply(float f);
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;
	protected override void Apply(float f) { transform.localPosition = Vector3.Lerp(from, to, f); }
}

public class TweenAlpha : UITweener
{
	public float from;
	public float to = 1f;
	protected override void Apply(float f) { GetComponent<UIWidget>().alpha = from + (to - from) * f; }
}

public class UICamera : MonoBehaviour
{
	public static Camera currentCamera;
	void Awake() { currentCamera = GetComponent<Camera>(); }
}
