/*
 * Sets the sibling UILabel's text to the localized string for the chosen id, lowercased or
 * uppercased on request (lowercase wins if both flags are set). It then sizes any assigned box
 * collider to the label's scaled size and shifts its center to match the label's pivot.
 */
using UnityEngine;

public class LocalizeUILabel : MonoBehaviour {

	UILabel label;
	public GRLang.langID text;
	public BoxCollider buttonCollider;
	public bool forceLowerCase;
	public bool forceUpperCase;
	
	void Awake () {
		label = gameObject.GetComponent<UILabel>();
		string replacement = GRLanguage.GetString(text);
		if(forceLowerCase){
			replacement = replacement.ToLower();
		}else if(forceUpperCase){
			replacement = replacement.ToUpper();
		}
		label.text = replacement;
		
		//fix the collider if one is assigned
		if(buttonCollider != null){
			Vector3 newSize;
			newSize = new Vector3();
			// Collider width and height are relativeSize times local scale, read after the new
			// text is set, and z keeps the collider's own depth; relativeSize.x 3 at scale 20
			// gives width 60.
			newSize.x = label.relativeSize.x * label.transform.localScale.x;
			newSize.y = label.relativeSize.y * label.transform.localScale.y;
			newSize.z = buttonCollider.size.z;
			buttonCollider.size = newSize;
			//adjust the offset so it's anchored correctly
			Vector3 anchorOffset = Vector3.zero;
			// Left pivots have the label extending right of its origin, so the center moves half
			// the width: width 60 gives center x 30. Center pivots keep 0.
			if(label.pivot == UIWidget.Pivot.Left || label.pivot == UIWidget.Pivot.TopLeft || label.pivot == UIWidget.Pivot.BottomLeft)anchorOffset.x = newSize.x/2;
			if(label.pivot == UIWidget.Pivot.Right || label.pivot == UIWidget.Pivot.TopRight ||label.pivot == UIWidget.Pivot.BottomRight)anchorOffset.x = -1*(newSize.x/2);
			//do vertical
			if(label.pivot == UIWidget.Pivot.Top || label.pivot == UIWidget.Pivot.TopRight || label.pivot == UIWidget.Pivot.TopLeft)anchorOffset.y = -1*(newSize.y/2);
			if(label.pivot == UIWidget.Pivot.Bottom || label.pivot == UIWidget.Pivot.BottomRight || label.pivot == UIWidget.Pivot.BottomLeft)anchorOffset.y = newSize.y/2;
			//apply offset
			buttonCollider.center = anchorOffset;
		}
	}
}
