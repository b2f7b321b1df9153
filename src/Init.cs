/*
 * Resets race globals before other scripts start: map defaults to 1, race unfinished, one lap,
 * 100-coin reward, 60 fps target. It also picks one of four skyboxes at random, so mSkyBox needs
 * four entries.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Init : MonoBehaviour {
	public Text txtNote;
	public List<Material> mSkyBox;

	void Awake(){
        if (Global.sMap == 0)
            Global.sMap = 1;
		Global.sIsFinish = false;
		Global.sLapTotal = 1;
        Global.sReward = 100;
        Application.targetFrameRate = 60;
        switch (Random.Range(0, 4))
        {
            case 0:
                RenderSettings.skybox = mSkyBox[0];
                break;
            case 1:
                RenderSettings.skybox = mSkyBox[1];
                break;
            case 2:
                RenderSettings.skybox = mSkyBox[2];
                break;
            default:
                RenderSettings.skybox = mSkyBox[3];
                break;
        }
    }
	
	// Update is called once per frame
	void Update () {
		// Shows an approximate frame rate: a smoothed delta of 0.02 s reads as 50.
		txtNote.text = (int)(1f/Time.smoothDeltaTime)+"";
	}
}
