/*
 * Replaces NGUI, the UI toolkit: its widgets (UIWidget, UILabel, UISprite, UITexture). They hold
 * the state the scripts set and read; nothing is drawn. A widget is centred on its transform.
 */
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

	public Color color = Color.white;
	public int width = 100;
	public int height = 100;

	public float alpha
	{
		get { return color.a; }
		set { color.a = value; }
	}
}

public class UILabel : UIWidget
{
	public string text;
	public int fontSize = 16;
}

public class UISpriteData
{
	public int width;
	public int height;
}

public class UISprite : UIWidget
{
	// There is no atlas here: the sprite's data is its own size.
	public UISpriteData GetAtlasSprite() { return new UISpriteData { width = width, height = height }; }
}

public class UITexture : UIWidget
{
	public Texture mainTexture;
	public Rect uvRect = new Rect(0f, 0f, 1f, 1f);
}
