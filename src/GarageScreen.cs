/*
 * Garage screen that shows one of nine cars as a display model with speed bars, and lets the
 * player switch cars or buy speed upgrades. Awake picks the car from the selected map, then
 * initCar and initDetail rebuild the model and the bars; both run again after every car change or
 * upgrade. The chosen car and its upgraded speed are kept in PlayerPrefs, which the race scenes
 * can read.
 */
using UnityEngine;
using UnityEngine.UI;

public class GarageScreen : MonoBehaviour {

	private int car;
	private GameObject mCar;
	public Transform pnMain;
	public Text txtMap;

	void Awake(){
		// A map of 0 means none was chosen and is treated as map 1.
		if (Global.sMap == 0) {
			Global.sMap = 1;
		}

		txtMap.text = string.Empty + PlayerPrefs.GetInt (Global.KEY_COINS);
		// Maps 1 to 9 force car number equal to the map, and maps 10 to 18 run the cars backwards:
		// map 10 gives car 9, map 18 gives car 1; both cases hide the first two children of
		// pnMain.
		if (Global.sMap < 10) {
			PlayerPrefs.SetInt (Global.KEY_CAR, Global.sMap);
			pnMain.GetChild (0).gameObject.SetActive (false);
			pnMain.GetChild (1).gameObject.SetActive (false);
		} else if (Global.sMap >= 10 && Global.sMap <= 18) {
			PlayerPrefs.SetInt (Global.KEY_CAR, 9 - (Global.sMap % 10));
			pnMain.GetChild (0).gameObject.SetActive (false);
			pnMain.GetChild (1).gameObject.SetActive (false);
		}

		car = PlayerPrefs.GetInt (Global.KEY_CAR);
		initCar ();
		initDetail ();
	}

	void Start(){
		Ads.Instance.showBanner ();
	}

	void initDetail(){//init detail and level car
		pnMain.GetChild (2).GetChild (1).GetComponent<Text> ().text = PlayerPrefs.GetInt (Global.KEY_CAR + car) + " km/h";
		Vector2 fMax = pnMain.GetChild (2).GetChild (2).GetChild (0).GetComponent<RectTransform>().offsetMax;
		// The bar fill is the stored speed divided by the cap, base times 1.5: an unupgraded car
		// fills about two thirds, so x is about -47, and a fully upgraded one reaches 0.
		float d = PlayerPrefs.GetInt (Global.KEY_CAR + car) / ((Global.AISpeed[car - 1] + Global.AISpeed[car - 1]/4) * 1.5f); 
		fMax.x = -142 + 142 * d;
		pnMain.GetChild (2).GetChild (2).GetChild (0).GetComponent<RectTransform>().offsetMax = fMax;

		// The second row shows half the speed but uses the same fill as the first.
		pnMain.GetChild (3).GetChild (1).GetComponent<Text> ().text = PlayerPrefs.GetInt (Global.KEY_CAR + car)/2 + " km/h";
		fMax = pnMain.GetChild (3).GetChild (2).GetChild (0).GetComponent<RectTransform>().offsetMax;
		d = PlayerPrefs.GetInt (Global.KEY_CAR + car) / ((Global.AISpeed[car - 1] + Global.AISpeed[car - 1]/4) * 1.5f); 
		fMax.x = -142 + 142 * d;
		pnMain.GetChild (3).GetChild (2).GetChild (0).GetComponent<RectTransform>().offsetMax = fMax;
	}

	public void initCar(){
		// The display model is the camera's child, so any earlier one is removed before the new
		// car is spawned.
		if (GameObject.Find ("Main Camera").transform.childCount > 0)
			Destroy (GameObject.Find ("Main Camera").transform.GetChild (0).gameObject);
		
		mCar = Instantiate (ValriroUtil.getPrefab ("Vehicles/" + car), new Vector3 (0, -0.5f, 13.4f), Quaternion.identity);
		mCar.transform.parent = GameObject.Find ("Main Camera").transform;
		// The driving, camera and race-tracking components are stripped, and a kinematic body
		// without gravity keeps the model still in front of the camera.
		Destroy (mCar.GetComponent<Animator>());
		Destroy (mCar.GetComponent<RCC_CarControllerV3>());
		Destroy(mCar.GetComponent<RCC_CharacterController>());
		Destroy(mCar.GetComponent<RCC_CameraConfig>());
		Destroy (mCar.GetComponent<CarSprite> ());
		Destroy (mCar.GetComponent<CarPosSprite> ());
		mCar.GetComponent<Rigidbody> ().useGravity = false;
		mCar.GetComponent<Rigidbody> ().isKinematic = true;
		mCar.AddComponent<OilSprite> ();
	}

	void Update(){
		//system back
		if (Input.GetKeyDown (KeyCode.Escape)) {
			Ads.Instance.playClick ();
			Ads.Instance.changeToPage ("Menu");
		}
	}

	public void clickOption(int state){
		Ads.Instance.playClick ();
		switch (state) {
		case 0://back home
			Ads.Instance.changeToPage ("Menu");
			break;
		case 1://Upgrade
			clickUpgrade();
			break;
		case 2://Store
			Ads.Instance.changeToPage ("Store");
			break;
		case 3://play
			Ads.Instance.changeToPage ("Load");
			break;
		case 4://left
			car--;
			// Left and right wrap around the cars 1 to 9, save the choice and rebuild the model
			// and bars.
			if (car < 1)
				car = 9;
			PlayerPrefs.SetInt (Global.KEY_CAR, car);
			initCar();
			initDetail ();
			break;
		case 5://right
			car++;
			if (car > 9)
			    car = 1;
			PlayerPrefs.SetInt (Global.KEY_CAR, car);
			initCar();
			initDetail ();
			break;
		}
	}

	void clickUpgrade(){
		Ads.Instance.playClick ();
		int totalSpeed = PlayerPrefs.GetInt (Global.KEY_CAR + car);
		// With an AI speed of 100 the base is 125, the cap 125 * 3 / 2 = 187 and each step 125 * 7
		// / 100 = 8, all in integer math.
		int maxSpeed = (Global.AISpeed[car - 1] + Global.AISpeed[car - 1]/4) * 3/2;
		int upSpeed = (Global.AISpeed[car - 1] + Global.AISpeed[car - 1]/4) * 7/100;

		// An upgrade costs 500 coins and is refused once the cap is reached; the last step is
		// clipped to the cap.
		if (PlayerPrefs.GetInt (Global.KEY_COINS) >= 500 && totalSpeed < maxSpeed) {
			totalSpeed += upSpeed;
			if (totalSpeed > maxSpeed)
				totalSpeed = maxSpeed;
			

			PlayerPrefs.SetInt (Global.KEY_CAR + car, totalSpeed);
			PlayerPrefs.SetInt (Global.KEY_COINS, PlayerPrefs.GetInt (Global.KEY_COINS) - 500);
			txtMap.text = string.Empty + PlayerPrefs.GetInt (Global.KEY_COINS);
			initDetail ();
		}
	}
}
