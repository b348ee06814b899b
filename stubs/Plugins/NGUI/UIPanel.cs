// Stand-in for NGUI's UIPanel, UIDraggablePanel and UIGrid: clip data, the panel's widgets, and grid layout by cell size.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	[SerializeField] Vector4 mClipRange = Vector4.zero;

	public Vector4 clipRange { get { return mClipRange; } set { mClipRange = value; } }

	// The enabled widgets on active objects that this panel draws (those whose nearest panel is this one).
	public List<UIWidget> widgets
	{
		get { return GetComponentsInChildren<UIWidget>().Where(w => w.enabled && w.GetComponentInParent<UIPanel>() == this).ToList(); }
	}
}

[RequireComponent(typeof(UIPanel))]
public class UIDraggablePanel : MonoBehaviour
{
	bool mSaved;
	Vector3 mStartPos;
	Vector4 mStartClip;

	void Awake() { Save(); }

	void Save()
	{
		if (mSaved) return;
		mSaved = true;
		mStartPos = transform.localPosition;
		UIPanel panel = GetComponent<UIPanel>();
		if (panel != null) mStartClip = panel.clipRange;
	}

	// Dragging moves the panel and shifts its clip the other way; resetting undoes that, back to the start.
	public void ResetPosition()
	{
		Save();
		transform.localPosition = mStartPos;
		UIPanel panel = GetComponent<UIPanel>();
		if (panel != null) panel.clipRange = mStartClip;
	}
}

public class UIGrid : MonoBehaviour
{
	public float cellWidth = 200f;
	public bool repositionNow = false;

	bool mStarted;

	void Start()
	{
		mStarted = true;
		Reposition();
	}

	void Update()
	{
		if (repositionNow)
		{
			repositionNow = false;
			Reposition();
		}
	}

	// Before Start the layout is put off to the first Update, as NGUI does.
	public void Reposition()
	{
		if (!mStarted)
		{
			repositionNow = true;
			return;
		}
		// NGUI's defaults: one horizontal line of the active children, in their order.
		int x = 0;
		for (int i = 0; i < transform.childCount; i++)
		{
			Transform t = transform.GetChild(i);
			if (t && t.gameObject.activeInHierarchy) t.localPosition = new Vector3(cellWidth * x++, 0f, t.localPosition.z);
		}
	}
}
