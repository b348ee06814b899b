// Stand-in for NGUI's buttons (UIButtonColor, UIButton, UIButtonMessage, UICheckbox): colours on press, messages on click, check state.
using UnityEngine;

public class UIButtonColor : MonoBehaviour
{
	public GameObject tweenTarget;
	public Color pressed = new Color(0.72f, 0.72f, 0.72f, 1f);

	protected bool mStarted;
	Color mColor = Color.white;

	// The colour the target shows when not pressed, read from the target's widget at start.
	public Color defaultColor
	{
		get { Init(); return mColor; }
		set { Init(); mColor = value; }
	}

	void Awake() { Init(); }

	protected void Init()
	{
		if (mStarted) return;
		mStarted = true;
		if (tweenTarget == null) tweenTarget = gameObject;
		UIWidget w = tweenTarget.GetComponent<UIWidget>();
		if (w != null) mColor = w.color;
	}

	// NGUI tweens the colour; here it is set at once.
	protected void SetColor(Color c)
	{
		Init();
		UIWidget w = tweenTarget ? tweenTarget.GetComponent<UIWidget>() : null;
		if (w != null) w.color = c;
	}

	public virtual void OnPress(bool isPressed)
	{
		if (enabled) SetColor(isPressed ? pressed : mColor);
	}
}

public class UIButton : UIButtonColor
{
	public Color disabledColor = Color.gray;

	// As in NGUI, a button is enabled through its collider; one without a collider counts as enabled here.
	public bool isEnabled
	{
		get { Collider col = collider; return col == null || col.enabled; }
		set
		{
			Collider col = collider;
			if (col == null || col.enabled == value) return;
			col.enabled = value;
			SetColor(value ? defaultColor : disabledColor);
		}
	}

	public override void OnPress(bool isPressed)
	{
		if (isEnabled) base.OnPress(isPressed);
	}

	internal static bool Accepts(GameObject go)
	{
		UIButton b = go.GetComponent<UIButton>();
		return b == null || b.isEnabled;
	}
}

public class UIButtonMessage : MonoBehaviour
{
	public enum Trigger { OnClick, OnMouseOver, OnMouseOut, OnPress, OnRelease, OnDoubleClick }

	public GameObject target;
	public string functionName;
	public Trigger trigger = Trigger.OnClick;
	public bool includeChildren = false;

	void OnClick()
	{
		if (trigger == Trigger.OnClick) Send();
	}

	void OnDoubleClick()
	{
		if (trigger == Trigger.OnDoubleClick) Send();
	}

	void OnPress(bool isPressed)
	{
		if (isPressed ? trigger == Trigger.OnPress : trigger == Trigger.OnRelease) Send();
	}

	// Sends functionName to the target (this object if none), with this button's object as the argument.
	void Send()
	{
		if (!enabled || !UIButton.Accepts(gameObject) || string.IsNullOrEmpty(functionName)) return;
		if (target == null) target = gameObject;
		if (includeChildren)
		{
			foreach (Transform t in target.GetComponentsInChildren<Transform>())
				t.gameObject.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
		}
		else target.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
	}
}

public class UICheckbox : MonoBehaviour
{
	public bool startsChecked = true;
	public GameObject eventReceiver;
	public string functionName = "OnActivate";

	bool mChecked = true;
	bool mStarted;

	// Setting a new state tells eventReceiver's functionName, with the state as the argument.
	public bool isChecked
	{
		get { return mChecked; }
		set
		{
			if (!mStarted)
			{
				mChecked = startsChecked = value;
				return;
			}
			if (mChecked == value) return;
			mChecked = value;
			if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
				eventReceiver.SendMessage(functionName, mChecked, SendMessageOptions.DontRequireReceiver);
		}
	}

	void Start()
	{
		if (eventReceiver == null) eventReceiver = gameObject;
		mChecked = !startsChecked;
		mStarted = true;
		isChecked = startsChecked;
	}

	void OnClick()
	{
		if (enabled && UIButton.Accepts(gameObject)) isChecked = !isChecked;
	}
}
