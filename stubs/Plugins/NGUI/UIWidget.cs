// Stand-in for NGUI's widgets (UIWidget, UILabel, UISprite, UISlicedSprite, UITexture): they keep what is set on them, nothing is drawn.
using UnityEngine;

// Abstract in NGUI; concrete here so that a scene can hold a bare widget (a fader, a glow).
public class UIWidget : MonoBehaviour
{
	[SerializeField] Color mColor = Color.white;

	public Color color { get { return mColor; } set { mColor = value; } }

	public float alpha
	{
		get { return mColor.a; }
		set { Color c = mColor; c.a = value; mColor = c; }
	}
}

public class UILabel : UIWidget
{
	[SerializeField] string mText = "";

	// Keeps the text as given, NGUI's [RRGGBB] colour codes included; null is ignored as in NGUI.
	public string text
	{
		get { return mText; }
		set { if (value != null) mText = value; }
	}
}

public class UISprite : UIWidget
{
	public enum Type { Simple, Tiled }

	[SerializeField] UIAtlas mAtlas;
	[SerializeField] string mSpriteName = "";

	public UIAtlas atlas { get { return mAtlas; } set { mAtlas = value; } }
	public string spriteName { get { return mSpriteName; } set { mSpriteName = value ?? ""; } }
	// Read by nothing; the game's UITiledSprite overrides it.
	public virtual Type type { get { return Type.Simple; } }
}

public class UISlicedSprite : UISprite
{
}

public class UITexture : UIWidget
{
	[SerializeField] Material mMat;

	// As in NGUI, a texture without a material makes its own when first asked.
	public Material material
	{
		get
		{
			if (mMat == null) mMat = new Material(Shader.Find("Unlit/Transparent Colored"));
			return mMat;
		}
		set { mMat = value; }
	}

	public Texture mainTexture { get { return material.mainTexture; } set { material.mainTexture = value; } }
}
