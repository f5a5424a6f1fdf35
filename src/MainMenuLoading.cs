using UnityEngine;

public class MainMenuLoading : MonoBehaviour {
	
	public UILabel tip;
	
	public void SetNewTip() {
		//select a random tip
		GRLang.langID rand = GRLang.langID.LOADING_TIP1 + Random.Range(0, 15);
		//get number of times the tip has been seen
		int tipNo = PlayerPrefs.GetInt("tipView");
		//unless limit has been passed, change the string to the quality change tip
		if(tipNo < 4){
			//increment the value of the control
			tipNo++;
			PlayerPrefs.SetInt("tipView",tipNo);
			//change the text
			rand = GRLang.langID.QUALITY_SETTING_TIP;
		}
		tip.text = GRLanguage.GetString(rand);
	}
}
