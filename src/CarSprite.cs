/*
 * Tracks the player car's progress through numbered waypoints and sets the brightness of its two
 * lights. On touching a Waypoint-tagged trigger it asks the CarController on the "Script" object
 * to save the car's transform through setBack. On a first visit it also reports the waypoint's
 * number and marks it checked. Entering a nonzero waypoint numbered lower than the previous one
 * shows the wrong-way warning.
 */
using System;

using UnityEngine;

public class CarSprite : MonoBehaviour
{

    public Light l1;
    public Light l2;
    int curPos;
    void Awake()
    {
        curPos = 0;
        name = "Player";
    }
    public void updateLight(int level)
    {
        // Levels other than 0, 1 or 2 leave both lights as they were.
        switch (level)
        {
            case 0:
                l1.enabled = false;
                l2.enabled = false;
                break;
            case 1:
                l1.enabled = true;
                l2.enabled = true;
                l1.intensity = 0.5f;
                l2.intensity = 0.5f;
                break;
            case 2:
                l1.enabled = true;
                l2.enabled = true;
                l1.intensity = 1f;
                l2.intensity = 1f;
                break;
        }
       
    }
    // Use this for initialization
    void Start()
    {

        GameObject.Find("Script").GetComponent<CarController>().setBack(transform);
    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnTriggerEnter(Collider col)
    {
        if (col.transform.tag.Equals("Waypoint"))
        {
            CarController controller = GameObject.Find("Script").GetComponent<CarController>();
            WaypointSprite point = col.GetComponent<WaypointSprite>();
            if (!col.GetComponent<WaypointSprite>().isCheck)
            {
                controller.setBack(transform);
                controller.updateWayPoint(point.pos);
                point.isCheck = true;
            }
            else
            {
                // A waypoint that is already checked only saves the transform again when it is
                // waypoint 0.
                if (point.pos == 0)
                {
                    controller.setBack(transform);
                }
            }
            // For example, driving from waypoint 5 into waypoint 3 shows the warning, while
            // entering waypoint 0 never does.
            if (point.pos != 0 && curPos > point.pos)
            {
                GameObject.Find("Script").GetComponent<CanvasController>().showWrongWay();
            }
            curPos = point.pos;
        }
    }
}
