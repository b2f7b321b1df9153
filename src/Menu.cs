/*
 * Map selection screen built at runtime: Awake clones a panel template once per map, labels it,
 * colours its stars and makes it clickable only if it is unlocked. Unlocking is read from the
 * stored level, and the total of stored stars is shown against the maximum. After half a second
 * the list scrolls to the last unlocked map. Choosing a map stores its number in Global.sMap and
 * opens the garage.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class Menu : MonoBehaviour {

	public GameObject mPre;
	public GameObject mContent;
	public List<Sprite> mMaps;
	private int limitMap;
	public Text txtStar;

	void Awake(){
		limitMap = PlayerPrefs.GetInt (Global.KEY_LEVEL);
		for (int i = 0; i < Global.sMaxLevel; i++) {
			GameObject fPanelMap = Instantiate (mPre, Vector3.zero, Quaternion.identity);
			fPanelMap.transform.SetParent (mContent.transform);
			fPanelMap.name = i + string.Empty;
			// Map images repeat every nine maps, matching the nine race scenes.
			fPanelMap.GetComponent<Image> ().sprite = mMaps [i % 9];
			fPanelMap.transform.GetChild(0).GetComponent<Text>().text = "MAP " + (i + 1);
			fPanelMap.transform.GetChild(1).GetComponent<Text>().text = Global.StateMap[0];
			for(int j=0;j<Global.EliminationMap.Length;j++)
				if(Global.EliminationMap[j] == (i)+1){
					fPanelMap.transform.GetChild(1).GetComponent<Text>().text = Global.StateMap[1];
					fPanelMap.transform.GetChild (1).GetComponent<Text> ().color = Color.red;
					break;
				}
			// A stored level of 3 unlocks panels 0 to 2, which get a click handler and have their
			// lock overlay, child 2, hidden.
			if (i < limitMap) {
				fPanelMap.GetComponent<Button>().onClick.AddListener(() => {
					// The panel name holds its zero-based index, which clickPlay turns into map
					// number index + 1.
					clickPlay(int.Parse(fPanelMap.name));
				});

				fPanelMap.transform.GetChild (2).gameObject.SetActive (false);

			}
			setStar(i+1, fPanelMap);
		}
		Destroy (mPre);

		Invoke ("UpdateScrollView", 0.5f);
		int maxStar = 0;
		int totalStar = 0;
		// The maximum counts 5 stars for each of the sMaxLevel maps (495 in total).
		for (int i=1;i<=Global.sMaxLevel;i++)
		{
			maxStar += 5;
			totalStar += PlayerPrefs.GetInt(Global.KEY_STAR+i);
		}
		txtStar.text = totalStar + "/" + maxStar;

	}

	private void UpdateScrollView(){
	Vector3 newMax = mContent.transform.position;
	// The scroll position is based on the last unlocked panel, which needs a stored level of at
	// least 1 for the child index to exist.
	newMax.x = -mContent.transform.GetChild (limitMap - 1).position.x + mContent.transform.GetChild (limitMap - 1).GetComponent<RectTransform> ().sizeDelta.x;
	mContent.transform.position = newMax;
	}

	private void setStar(int map, GameObject fPanelMap){
			// Children 3 to 7 are the five star images; each star not earned is greyed, so 3 stars
			// grey children 6 and 7, and 0 stars hides all five.
			int star = PlayerPrefs.GetInt (Global.KEY_STAR + map);
		if (star < 5) {
			fPanelMap.transform.GetChild (7).GetComponent<Image> ().color = Color.grey;
			if (star < 4) {
					fPanelMap.transform.GetChild (6).GetComponent<Image> ().color = Color.grey;
				if (star < 3) {
					fPanelMap.transform.GetChild (5).GetComponent<Image> ().color = Color.grey;
					if (star < 2) {
						fPanelMap.transform.GetChild (4).GetComponent<Image> ().color = Color.grey;
					if (star < 1) {
							fPanelMap.transform.GetChild (3).gameObject.SetActive (false);
							fPanelMap.transform.GetChild (4).gameObject.SetActive (false);
							fPanelMap.transform.GetChild (5).gameObject.SetActive (false);
							fPanelMap.transform.GetChild (6).gameObject.SetActive (false);
							fPanelMap.transform.GetChild (7).gameObject.SetActive (false);
						}
					}
				}
			}
		}
	}

	void Start () {
		Ads.Instance.showBanner();
	}

	public void clickBack(){
		Ads.Instance.playClick ();
		Ads.Instance.changeToPage ("Home");
	}

	public void clickCoins(){
		Ads.Instance.playClick ();
			Ads.Instance.changeToPage ("Store");
	}

	public void clickPlay(int state){
		Ads.Instance.playClick ();
		Global.sMap = state + 1;
		Ads.Instance.changeToPage ("Garage");
	}

	void Update(){
			//system back
			if (Input.GetKeyDown (KeyCode.Escape)) {
			clickBack();
			}
	}
	
}
