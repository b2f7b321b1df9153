/*
 * Caps the frame rate, seeds PlayerPrefs on first launch, then opens the Home scene after half a
 * second.
 */
using UnityEngine;

namespace Game.Screen{
public class SplashManager : MonoBehaviour {

	void Start () {
		Application.targetFrameRate = 60;

		// Only a first launch seeds the defaults, with quality chosen by device memory.
		if (PlayerPrefs.GetInt ("isFirst") == 0) {
			PlayerPrefs.SetInt (Global.KEY_CAR, 1);
			PlayerPrefs.SetInt (Global.KEY_LEVEL, 1);
			PlayerPrefs.SetInt (Global.KEY_COINS, 1000);
			if (SystemInfo.systemMemorySize > 3500) {
				PlayerPrefs.SetInt (Global.KEY_QUALITY, 3);
			} else if (SystemInfo.systemMemorySize > 2500) {
				PlayerPrefs.SetInt (Global.KEY_QUALITY, 3);
			} else if (SystemInfo.systemMemorySize > 750) {
				PlayerPrefs.SetInt (Global.KEY_QUALITY, 1);
			}
			else {
				PlayerPrefs.SetInt (Global.KEY_QUALITY, 0);
			}
			PlayerPrefs.SetInt ("isFirst", 1);

			for (int i = 1; i <= 9; i++) {
				// Each car's base speed is its AI speed plus a quarter, using integer division:
				// 100 becomes 125.
				PlayerPrefs.SetInt (Global.KEY_CAR + i, Global.AISpeed [i - 1] + Global.AISpeed [i - 1]/4);
			}
		}

		Invoke ("loadStart", 0.5f);
	}

	private void loadStart(){
		UnityEngine.SceneManagement.SceneManager.LoadScene ("Home");
	}
}
}
