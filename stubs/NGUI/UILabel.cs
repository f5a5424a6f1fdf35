// Stand-in for NGUI's UILabel: a widget that holds a text. relativeSize is the printed size in
// units of the font size: each character is half as wide as the font is high, so x grows with the
// longest line and y is the number of lines; (0,0) for an empty text. The host's screen lists the text.
using UnityEngine;

public class UILabel : UIWidget, IScreenText {
	const float charWidth = 0.5f;

	public string text = "";

	public Vector2 relativeSize {
		get {
			if (string.IsNullOrEmpty(text)) return Vector2.zero;
			string[] lines = text.Split('\n');
			int longest = 0;
			foreach (string line in lines) if (line.Length > longest) longest = line.Length;
			// a text of line breaks only is still one character wide, so that x stays above 0
			if (longest == 0) longest = 1;
			return new Vector2(longest * charWidth, lines.Length);
		}
	}

	public string ScreenText { get { return text; } }
}
