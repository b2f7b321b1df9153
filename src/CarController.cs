/*
 * Turns keys and on-screen buttons into the player car's inputs and runs the boost meter. Gas is
 * held automatically unless braking or finished. The meter fills while skidmarks.updated is true
 * and drains while boosting. Each boost press raises torque and top speed by one level, up to two.
 * CanvasController calls updateAlert during the countdown and updateBoost when coins are spent;
 * updateWayPoint, setBack and clickBackPos are public entry points.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class CarController : MonoBehaviour
{
    public TextMesh txtAlert;
    Transform waypointsController;

    /// <summary>
    /// Kept between 0 and 270; its negative is also the boost needle's z rotation in degrees.
    /// </summary>
    public float mBoostCount;
    public GameObject mBoostUI;

    float maxSpeed;
    float torque;
    int level;

    RCC_CarControllerV3 carController;
    public RCC_UIController nos, brakeButton, LeftButton, RightButton,gasButton;
    CarSprite carSprite;
    public RCC_Skidmarks skidmarks;

    /// <summary>
    /// Makes one held press count as one level step: set when a level is added, cleared when boost
    /// input stops.
    /// </summary>
    bool isUplevel;
    Vector3 mBackPos;
    Vector3 mBackRot;

    void Start()
    {
        carController = GameObject.Find("Player").GetComponent<RCC_CarControllerV3>();
        carSprite = GameObject.Find("Player").GetComponent<CarSprite>();
        waypointsController = GameObject.Find("Waypoints Container").transform;
        isUplevel = false;
        updateBoost(50);
        level = 0;
        // Base values are captured before any boost so each level is computed from them, not
        // stacked.
        torque = carController.engineTorque;
        maxSpeed = carController.maxspeed;
    }

    void Update()
    {
        if (brakeButton.pressing || Global.sIsFinish)
        {
            gasButton.pressing = false;
        }
        else
        {
            gasButton.pressing = true;
        }
        // Drains 10 units per second per level, so a full 270 lasts 13.5 s at level 2.
        if (level > 0)
            updateBoost(-Time.deltaTime * level * 10);

        if (nos.pressing || Input.GetKey(KeyCode.W) || Input.GetKey(KeyCode.UpArrow))
        {
            switchBoost();
        }
        else if (isUplevel)
            isUplevel = false;


        if (Input.GetKey(KeyCode.DownArrow) || Input.GetKey(KeyCode.S))
        {
            brakeButton.pressing = true;
        }
        else if (Input.GetKeyUp(KeyCode.DownArrow) || Input.GetKeyUp(KeyCode.S))
        {
            brakeButton.pressing = false;
        }

        // Left wins over right when both are held; only a key release clears the steering buttons.
        if (Input.GetKey(KeyCode.LeftArrow) || Input.GetKey(KeyCode.A))
        {
            LeftButton.pressing = true;
        }
        else if (Input.GetKey(KeyCode.RightArrow) || Input.GetKey(KeyCode.D))
        {
            RightButton.pressing = true;
        }

        if (Input.GetKeyUp(KeyCode.RightArrow) || Input.GetKeyUp(KeyCode.LeftArrow) || Input.GetKeyUp(KeyCode.A) || Input.GetKeyUp(KeyCode.D))
        {
            LeftButton.pressing = false;
            RightButton.pressing = false;
        }

        if (skidmarks.updated)
            updateBoost(Time.deltaTime * 20);
    }

    /// <summary>
    /// Clamps to 0..270. Falling below 0 calls switchBoost, which at count 0 drops back to level 0,
    /// then the needle is rotated.
    /// </summary>
    public void updateBoost(float bonus)
    {
        mBoostCount += bonus;
        if (mBoostCount > 270)
            mBoostCount = 270;
        else if (mBoostCount < 0)
        {
            mBoostCount = 0;
            switchBoost();
        }
        Vector3 vl = Vector3.zero;
        vl.z = -mBoostCount;
        mBoostUI.transform.eulerAngles = vl;
    }

    /// <summary>
    /// Level n gives torque base×(1+n) and top speed base×(1+0.25n): a base speed of 200 becomes
    /// 250, then 300.
    /// </summary>
    void switchBoost()
    {
        if (mBoostCount > 0)
        {
            if (!isUplevel)
            {
                Ads.Instance.playSound("boost");
                level++;
                if (level > 2)
                    level = 2;
                isUplevel = true;
                carController.engineTorque = torque + torque * level;
                carController.maxspeed = maxSpeed + maxSpeed * 0.25f * level;
                carSprite.updateLight(level);
            }
        }
        else
        {
            level = 0;
            carController.engineTorque = torque + torque * level;
            carController.maxspeed = maxSpeed + maxSpeed * 0.25f * level;
            carSprite.updateLight(level);
        }
    }

    /// <summary>
    /// Stores a respawn pose with roll removed; clickBackPos moves the Player's transform back to
    /// it.
    /// </summary>
    public void setBack(Transform go)
    {
        mBackPos = go.position;
        mBackRot = go.eulerAngles;
        mBackRot.z = 0;
    }

    /// <summary>
    /// At waypoint childCount−6, if the one before it is checked, shows "FINISH" when getAlert
    /// returns 0 and "LAP n" otherwise; waypoint 1 clears the text.
    /// </summary>
    public void updateWayPoint(int pos)
    {
        if (pos == waypointsController.childCount - 6 && waypointsController.GetChild(pos - 1).GetComponent<WaypointSprite>().isCheck)
        {
            int fLap = GameObject.Find("Player").GetComponent<CarPosSprite>().getAlert();
            if (fLap == 0)
                txtAlert.text = "FINISH";
            else
                txtAlert.text = "LAP " + fLap;
        }
        else if (pos == 1)
        {
            txtAlert.text = "";
        }
    }

    /// <summary>
    /// Shows 3−time and plays the sound only when the shown digit changes, so once per second.
    /// </summary>
    public void updateAlert(int time)
    {
        if (!txtAlert.text.Equals((3 - time) + ""))
            Ads.Instance.playSound("boost");
        txtAlert.text = (3 - time) + "";
        if (time == 3)
            txtAlert.text = "GO";
    }

    public void clickBackPos()
    {
        carSprite.transform.position = mBackPos;
        carSprite.transform.eulerAngles = mBackRot;
    }
}
