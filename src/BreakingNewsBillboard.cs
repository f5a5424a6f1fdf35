/*
 * At start, requests a news message and an optional link from a web endpoint, with language,
 * platform and game as query values. If text arrives, it is shown on the label and the parent
 * panel slides into view. Clicking opens the link if one arrived.
 */
using UnityEngine;
using System.Collections;

public class BreakingNewsBillboard : MonoBehaviour
{
	const string newsURL = "http://news.example/gamead";
	
	public UILabel label;
	public GameObject parentObject;
	float displayedYPos = -50f;
	
	/// <summary>
	/// These are static, so the last fetched news and link are shared by every instance of the
	/// billboard.
	/// </summary>
	static bool haveLink = false;
	static string news = string.Empty;
	static string link = string.Empty;
	
	IEnumerator Start()
	{
		string url = newsURL + "?lang=" + GRLanguage.CurrentLanguageShorthand() + "&platform=" + Application.platform + "&game=sz";
		bool displayPost = false;
		
		WWW www = new WWW(url);
		yield return www;
		
		if(www.error == null) {
		
			// A response that isn't a JSON object becomes an empty table, so neither key is found
			// and the panel stays where it is.
			Hashtable data = (MiniJSON.jsonDecode(www.text) as Hashtable) ?? new Hashtable();
            
			if(data.Contains("news")) {
                news = data["news"].ToString();
				label.text = news;
				displayPost = true;
			}
			
			if(data.Contains("link")) {
				link = data["link"].ToString();
				haveLink = true;
			}
			
		}
		else
		{
			Debug.Log("WWW Error: "+ www.error);
		}
		
		if(displayPost) {
			Vector3 newPos = parentObject.transform.position;
			// Only Y is replaced, with -50; X and Z keep the parent's current position values.
			newPos.y = displayedYPos;
			
			iTween.MoveTo(parentObject, iTween.Hash("position", newPos, "time", 1.5f, "islocal", true));
		}

	}
	
	public void OnClick() {
		if(haveLink) {
			Application.OpenURL(link);	
		}
	}
}
