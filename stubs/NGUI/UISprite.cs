// Stand-in for NGUI's UISprite: a widget showing a picture from an atlas; here only its colour
// (from UIWidget) is kept.
public class UISprite : UIWidget {
}
