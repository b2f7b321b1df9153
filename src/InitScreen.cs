/*
 * Spawns the current map's road prefab, cycling through nine roads (map 10 uses road 1, map 18
 * road 9), plus the shared Map prefab, both at the origin.
 */
using UnityEngine;

public class InitScreen : MonoBehaviour {

	void Awake(){
        int road = Global.sMap % 9;
        if (road == 0)
            road = 9;
        Instantiate(ValriroUtil.getPrefab( "Road/Prefab/"+road),Vector3.zero,Quaternion.identity);
		Instantiate (ValriroUtil.getPrefab ("Prefab/Map"),Vector3.zero,Quaternion.identity);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
