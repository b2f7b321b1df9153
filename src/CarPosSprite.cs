/*
 * Tracks one car's race progress and turns it into a single sortable score, curPoint, recomputed
 * every frame from lap count, last waypoint index and distance from that waypoint. Waypoint
 * triggers advance the lap and waypoint state, and isPass50 stops a lap from counting unless more
 * than half the waypoints were checked. An instance with no txtPos drives the on-screen position,
 * lap and finish UI. An instance with txtPos instead runs a loop that briefly boosts its engine
 * while it is behind the "Player" object.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class CarPosSprite : MonoBehaviour {

	public TextMesh txtPos;
	private Text txtPosPlayer;
	private Vector3 curWayPointPos;
	private int curLap;
	private int curWaypoint;
	private float curDistance;
	public float curPoint;
	private int LapScore = 100000;
	private int WaypointScore = 1000;
	public int mPos;
	public int mPlayerDetail;
	public float mTime;
	private int totalCar;

	void Start(){
		// The first reference point is the last child of the waypoint container, so distance is
		// measured from it until a waypoint trigger is entered.
		curWayPointPos = GameObject.Find ("Waypoints Container").transform.GetChild (GameObject.Find ("Waypoints Container").transform.childCount - 1).position;
		mTime = 0;
		curLap = 0;
		curWaypoint = 0;
		if (txtPos == null) {
			totalCar = ValriroUtil.maxCar ();
			txtPosPlayer = GameObject.Find ("txtPlayerPos").GetComponent<Text> ();
		} else {
			StartCoroutine(randomSetSpeed());
		}
	}

	private IEnumerator randomSetSpeed(){
		while (true) {
			// Every 5 to 10 seconds, a car with a larger mPos than the player (placed further
			// back) gets 1.25 times its maximum speed, e.g. 200 becomes 250, then returns to
			// normal after 5 s plus 3 to rangeAICarBoost seconds.
			yield return new WaitForSeconds (Random.Range (5f, 10f));
			if (mPos > GameObject.Find ("Player").GetComponent<CarPosSprite> ().mPos) {
				GetComponent<SAICSmartAICar> ().EngineCurveInit (GetComponent<SAICSmartAICar> ().maximumSpeed * 1.25f);
				yield return new WaitForSeconds (5f + Random.Range (3f, GameObject.Find ("Script").GetComponent<CarInit> ().rangeAICarBoost));
				GetComponent<SAICSmartAICar> ().EngineCurveInit (GetComponent<SAICSmartAICar> ().maximumSpeed);
			}
		}
	}

	void Update(){
		curDistance = Vector3.Distance (transform.position, curWayPointPos);
		// Laps outweigh waypoints, which outweigh distance: lap 2, waypoint 5, 12.5 units away
		// gives 200000 + 5000 + 12.5 = 205012.5.
		curPoint = LapScore * curLap + curWaypoint*WaypointScore + curDistance;
	}

	public void UpdatePos(int pos){
		mPos = pos;
		if (txtPos == null) {
			txtPosPlayer.text = pos + "/" + totalCar + " POS.";
		}
	}

	void OnTriggerEnter(Collider col) {
		if (col.transform.tag.Equals ("Waypoint")) {
			// Waypoint pos 0 marks the lap line, and re-entering the waypoint already stored is
			// ignored so one crossing is not counted twice.
			if (col.GetComponent<WaypointSprite> ().pos == 0 && !curWayPointPos.Equals(col.transform.position)) {
				// The first crossing and every crossing by an instance with txtPos count directly;
				// the others need isPass50.
				if (curLap <= 0 || txtPos != null || isPass50 (col.transform.parent)) {
					curLap ++;
					// Passing sLapTotal finishes the race and copies the canvas timer into mTime.
					if (curLap > Global.sLapTotal) {
							mTime = GameObject.Find ("Script").GetComponent<CanvasController> ().mTime;
							if (txtPos == null) {
								GameObject.Find ("Script").GetComponent<CanvasController> ().finish ();
							}
					} else {
						if (txtPos == null)
							GameObject.Find ("Script").GetComponent<CanvasController> ().updateLap (curLap);
					}
				}
			}
			curWaypoint = col.GetComponent<WaypointSprite> ().pos;
			curWayPointPos = col.transform.position;
		}
	}

	private bool isPass50(Transform fPos){
		int wayPass = 0;
		for (int i = 0; i < fPos.childCount; i++) {
			if (fPos.GetChild (i).GetComponent<WaypointSprite> ().isCheck) {
				wayPass++;
			}
		}
		// Needs strictly more than half: with 7 children 7 / 2 is 3, so at least 4 must be
		// checked; the flags of every child but the first are then cleared for the next lap.
		if (wayPass > fPos.childCount / 2) {
			for (int i = 1; i < fPos.childCount; i++) {
				fPos.GetChild (i).GetComponent<WaypointSprite> ().isCheck = false;
			}
			return true;
		}
		return false;
	}

	public int getAlert(){
		// Gives the upcoming lap number, or 0 once the final lap has been reached.
		if (curLap >= Global.sLapTotal)
			return 0;
		return curLap + 1;
	}
}
