// Stand-in for NGUI's UIAtlas and UIFont: art holders whose only used part is the replacement link (a reference atlas or font points at the real one).
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
	[SerializeField] UIAtlas mReplacement;

	public UIAtlas replacement
	{
		get { return mReplacement; }
		set
		{
			UIAtlas rep = value == this ? null : value;
			if (rep != null && rep.replacement == this) rep.replacement = null;
			mReplacement = rep;
		}
	}
}

public class UIFont : MonoBehaviour
{
	[SerializeField] UIFont mReplacement;

	public UIFont replacement
	{
		get { return mReplacement; }
		set
		{
			UIFont rep = value == this ? null : value;
			if (rep != null && rep.replacement == this) rep.replacement = null;
			mReplacement = rep;
		}
	}
}
