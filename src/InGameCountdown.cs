/*
 * Shows a resume countdown timed in real time. StartCountdown activates the object and restarts
 * the clock. Each Update hides all number labels, then after a half-second delay shows the one for
 * the current second. During the second number the pause panel is hidden. After the third number,
 * one frame clears the labels; the next frame restores time scale, clears the paused flag and
 * deactivates itself and the UI camera.
 */
using UnityEngine;

public class InGameCountdown : MonoBehaviour {
	
	public GameObject UICamera;
	
	public UILabel[] numbers;
	
	bool countDownActive = false;
	float startTime;
	float counter;
	
	float startCountDownDelay = 0.5f;
	public GameObject pausePanel;
	
	bool cleanup = false;
	
	public void StartCountdown() {
		this.gameObject.SetActiveRecursively(true);
		for(int i = 0; i < numbers.Length; i++) {
			numbers[i].gameObject.active = false;
		}
		
		startTime = Time.realtimeSinceStartup;
		counter = 0f;
		countDownActive = true;
		cleanup = false;
	}
	
	// Update is called once per frame
	void Update () {
		if(!countDownActive)
			return;
		
		
		for(int i = 0; i < numbers.Length; i++) {
			numbers[i].gameObject.active = false;
		}
		
		if(counter <= startCountDownDelay) {
			//do nothing.
		} else if(counter <= startCountDownDelay + (1)) {
			numbers[0].gameObject.active = true;
		} else if(counter <= startCountDownDelay + (2)) {
			
			if(pausePanel.active) {
				pausePanel.SetActiveRecursively(false);
			}
			
			numbers[1].gameObject.active = true;
		} else if(counter <= startCountDownDelay + (3)) {
			numbers[2].gameObject.active = true;
		} else {
			if(!cleanup) {
				numbers[2].gameObject.active = false;
				cleanup = true;
			} else {
				Time.timeScale = 1f;
				countDownActive = false;
				InGameUI.gamePaused = false;
				this.gameObject.SetActiveRecursively(false);
				this.UICamera.active = false;
			}
			
		}
		
		// The counter is updated after the checks, so each frame acts on the elapsed time measured
		// in the frame before.
		counter = Time.realtimeSinceStartup - startTime;
		
	}
}
