/*
 * After a one-second delay, loads the race scene matching the chosen map number.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Game.Screen{
	public class Loading : MonoBehaviour {
	
	void Start () {
		Ads.Instance.showBanner ();
		Invoke ("loadStart", 1f);
	}
	
	private void loadStart(){
			// Maps repeat every 9 scenes: sMap 9 gives "Main 8" and sMap 10 gives "Main 0".
			int loadMap = Global.sMap % 9;
			if (loadMap == 0)
				loadMap = 9;
			Ads.Instance.changeToPage ("Main " + (loadMap - 1));
	}
	}
}
