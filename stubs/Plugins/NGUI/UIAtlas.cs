// Stand-in for NGUI's UIAtlas and UIFont: art holders whose only used part is the replacement link (a reference atlas or font points at the one to use).
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
	public UIAtlas replacement { get; set; }
}

public class UIFont : MonoBehaviour
{
	public UIFont replacement { get; set; }
}
