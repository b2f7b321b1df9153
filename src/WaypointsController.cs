/*
 * Numbers each child WaypointSprite by its child index. It then places the "txtAlert" object 7
 * units above the first waypoint with that waypoint's rotation, so countdown and lap texts appear
 * over the start.
 */
using UnityEngine;

public class WaypointsController : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).GetComponent<WaypointSprite>().pos = i;
        }
        Vector3 alertPos = transform.GetChild(0).position;
        alertPos.y += 7;
        GameObject.Find("txtAlert").transform.position = alertPos;
        GameObject.Find("txtAlert").transform.eulerAngles = transform.GetChild(0).eulerAngles;
    }

    // Update is called once per frame
    void Update()
    {

    }
}
