/*
 * Shows health as bars: foreground for health left, red for bars being lost, background for lost
 * ones. SetHealthBars sets the maximum and hides foreground bars beyond it. SetHealth punches each
 * lost bar red; the iTween completion callback then swaps it for its background. When health
 * rises, the bars in between are restored.
 */
using UnityEngine;

public class InGameDamageBar : MonoBehaviour {
	
	private const string onCompleteFunction = "DamageEffectDone";
	
	public GameObject[] backgroundBars;
	public GameObject[] foregroundBars;
	public GameObject[] redForegroundBars;
	
	private int currentHealth;
	
	public int healthBars = 3;
	private float duration = 0.6f;
	private Vector3 punchScale = new Vector3(0.6f, 0.6f, 0.6f);
	
	public void SetHealthBars(int maxHealth) {
		
		healthBars = maxHealth;
		
		for(int i = 0; i < backgroundBars.Length; i++) {
			backgroundBars[i].active = false;
		}
		
		if(healthBars < foregroundBars.Length) {
			for(int i = healthBars; i < foregroundBars.Length; i++) {
				foregroundBars[i].active = false;
			}
		}
		
		for(int i = 0; i < redForegroundBars.Length; i++) {
			redForegroundBars[i].active = false;
		}
		
		currentHealth = healthBars;
	}
	
	public void SetHealth(int amount) {
		
		// For equal health no bar is punched, since bars at or above that index are already
		// inactive and PlayDamageEffect skips inactive bars.
		if(currentHealth >= amount) {
			for(int i = 0; i < foregroundBars.Length; i++) {
				if(i >= amount) {
					PlayDamageEffect(i);
				}
			}
		}
		else
		{
			for(int i = 0; i < foregroundBars.Length; i++) {
				// Only bars between the old and new health are restored; for example, going from 1
				// to 3 restores indices 1 and 2.
				if(i >= currentHealth && i < amount) {
					ResetDamange(i);
				}
			}
		}
		
		currentHealth = amount;
	}
	
	void PlayDamageEffect(int barIndex) {
		// Has yet to be damaged?
		if(foregroundBars[barIndex].active) {
			foregroundBars[barIndex].active = false;
			redForegroundBars[barIndex].active = true;
			
			// The bar index is sent as a string, and DamageEffectDone parses it back to find which
			// red bar to hide.
			iTween.PunchScale(redForegroundBars[barIndex],iTween.Hash("amount",punchScale,"time",duration, "oncompletetarget",gameObject, "oncomplete",onCompleteFunction,"oncompleteparams",barIndex.ToString()));
		}
	}
	
	void DamageEffectDone(string index) {
		// Turn off Red Bar, turn on background bar;
		int i = int.Parse(index);
		
		redForegroundBars[i].active = false;
		backgroundBars[i].active = true;
				
	}
	
	void ResetDamange(int barIndex) {
		foregroundBars[barIndex].active = true;
		backgroundBars[barIndex].active = false;
	}
}
