/*
 * Home screen that shows the current graphics quality and sends button presses to other pages, a
 * store link, a leaderboard or a quality change. clickOption dispatches on an index set in the UI,
 * and quality changes are written to PlayerPrefs before being applied and shown. Both leaderboard
 * paths add up the stored stars of every map and report that total.
 */
using UnityEngine;

namespace Game.Screen{
public class Home : MonoBehaviour {
		public UnityEngine.UI.Text txtQuality;

		private string leaderboardID = Global.PACKAGE_NAME + ".best";

	void Awake(){
		// The stored quality index is used directly as an index into the quality names list.
		txtQuality.text = "QUALITY\n" + QualitySettings.names [PlayerPrefs.GetInt (Global.KEY_QUALITY)].ToUpper ();
	}
	
	void Start () {
		Ads.Instance.showBanner();
	}

	private void clickRate(){
		Ads.Instance.playClick ();
		Application.OpenURL ("market://details?id=" + Global.PACKAGE_NAME);
	}

	private void clickRank(){
		Ads.Instance.playClick ();
		GooglePlayGames.PlayGamesPlatform.Activate();
		// The leaderboard UI is shown after the report whether or not the report succeeded.
		Social.localUser.Authenticate((bool success) => {
			if (success) {
				int totalStar = 0;
				// The leaderboard score is the star total over maps 1..sMaxLevel.
				for (int i = 1; i <= Global.sMaxLevel; i++) {
					totalStar += PlayerPrefs.GetInt (Global.KEY_STAR + i);
				}

				Social.ReportScore(totalStar,
					"LEADERBOARD_ID_PLACEHOLDER", (bool success2) => {
						((GooglePlayGames.PlayGamesPlatform)Social.Active).ShowLeaderboardUI("LEADERBOARD_ID_PLACEHOLDER");
					});
				}
			});
	}

	//post score google play
	void ProcessAuthentication (bool success) {
		if (success) {
			int totalStar = 0;
			for (int i=1;i<=Global.sMaxLevel;i++)
			{
				totalStar += PlayerPrefs.GetInt(Global.KEY_STAR+i);
			}

			Social.ReportScore(totalStar,
				leaderboardID, (bool success3) => {
				// Here the leaderboard is shown only when the report was accepted.
				if (success3) {
				// Request accepted, show
					Social.ShowLeaderboardUI();
				}
			});
		} else {
			Debug.Log ("Reported score to leaderboard successfully Failed to report score");
		}
	}

	void Update(){
			//system back
			if (Input.GetKeyDown (KeyCode.Escape)) {
				Ads.Instance.playClick ();
					Application.Quit ();
		}
	}
	
	public void clickOption(int state){
			Ads.Instance.playClick ();
		switch (state) {
		case 0://custom car
				Global.sMap = PlayerPrefs.GetInt(Global.KEY_LEVEL);
				Ads.Instance.changeToPage ("Garage");
			break;
		case 1://rate
			clickRate ();
			break;
		case 2://play
			Ads.Instance.changeToPage ("Menu");
			break;
		case 3:// quality graphic
			int stateGraphic = PlayerPrefs.GetInt (Global.KEY_QUALITY);
			// The number of selectable levels grows with device memory in MB: 2 under 751, up to 6
			// above 3500.
			int qualityBound = 2;
			if (SystemInfo.systemMemorySize > 3500) {
				qualityBound = 6;
			} else if (SystemInfo.systemMemorySize > 2500) {
				qualityBound = 5;
			} else if (SystemInfo.systemMemorySize > 1500) {
				qualityBound = 4;
			} else if (SystemInfo.systemMemorySize > 750) {
				qualityBound = 3;
			}

			// Cycles 0 to qualityBound - 1: with 3000 MB the bound is 5, so level 4 becomes 5,
			// which is reset to 0; a stored level already at or over the bound also falls back to
			// 0.
			if (stateGraphic < qualityBound)
				stateGraphic++;
			if (stateGraphic >= qualityBound)
				stateGraphic = 0;

			PlayerPrefs.SetInt (Global.KEY_QUALITY, stateGraphic);
			QualitySettings.SetQualityLevel (PlayerPrefs.GetInt (Global.KEY_QUALITY));

			txtQuality.text = "QUALITY\n" + QualitySettings.names [PlayerPrefs.GetInt (Global.KEY_QUALITY)].ToUpper ();
			break;
		case 4://rank
			clickRank();
			break;
		case 5://play quick
			Global.sMap = PlayerPrefs.GetInt(Global.KEY_LEVEL);
			Ads.Instance.changeToPage ("Garage");
			break;
		case 6://store
			Ads.Instance.changeToPage ("Store");
			break;
		}
			
	}
}
}
