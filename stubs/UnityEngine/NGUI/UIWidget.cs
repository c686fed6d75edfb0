// Stand-in for NGUI's widgets: UIWidget (tint colour), UILabel (text), UISprite (sprite name) and
// UITexture (texture). Nothing is drawn: labels and sprites show on the text screen.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
}

public class UILabel : UIWidget
{
	public string text = "";

	protected internal override string ScreenText() { return "text=\"" + text + "\""; }
}

public class UISprite : UIWidget
{
	public string spriteName;

	// Sizes the widget to its sprite's pixels; sprites have no atlas pixels here, so no size changes.
	public void MakePixelPerfect() { }

	protected internal override string ScreenText() { return "spriteName=" + spriteName; }
}

public class UITexture : UIWidget
{
	public Texture mainTexture;
}
