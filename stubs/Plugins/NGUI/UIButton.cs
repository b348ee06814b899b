// Stand-in for NGUI's buttons (UIButtonColor, UIButton, UIButtonMessage, UICheckbox): a button's default colour, a message on click.
using UnityEngine;

public class UIButtonColor : MonoBehaviour
{
	public GameObject tweenTarget;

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
}

public class UIButton : UIButtonColor
{
}

public class UIButtonMessage : MonoBehaviour
{
	public GameObject target;
	public string functionName;

	// Sends functionName to the target (this object if none), with this button's object as the argument.
	void OnClick()
	{
		if (!enabled || string.IsNullOrEmpty(functionName)) return;
		if (target == null) target = gameObject;
		target.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
	}
}

// The game's options hold checkboxes but ask nothing of them.
public class UICheckbox : MonoBehaviour
{
}
