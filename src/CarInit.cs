/*
 * Spawns the player car on a random grid slot and AI rivals on the other slots in Awake, and
 * registers each in CarPosController.fCars. Start disables them all until CanvasController calls
 * setGo after the countdown. mListGo keeps spawn order: index 0 is the player and every later
 * entry is an AI car.
 */
using System.Collections.Generic;
using UnityEngine;

public class CarInit : MonoBehaviour
{

    GameObject mAICar;
    Transform mPos;

    int carAIType;
    int maxAISpeed,maxCarSpeed;
    public float rangeCarSpeed;
    public float rangeAICarBoost;

    List<GameObject> mListGo;

    void Awake()
    {
        rangeAICarBoost = 10;
        mListGo = new List<GameObject>();
        carAIType = PlayerPrefs.GetInt(Global.KEY_CAR);
        // KEY_CAR is 1-based, hence −1. Speed rises by a tenth per nine maps: base 100 on map 19
        // gives (18/9)=2, so 100 + 2×100/10 = 120.
        maxAISpeed = Global.AISpeed[carAIType - 1] + ((Global.sMap - 1) / 9) * Global.AISpeed[carAIType - 1] / 10;
        // The player's top speed is stored under KEY_CAR with the car number appended.
        maxCarSpeed = PlayerPrefs.GetInt(Global.KEY_CAR + PlayerPrefs.GetInt(Global.KEY_CAR));
        mPos = GameObject.Find("Poses").transform;
        // The player starts at a random grid slot out of 8. The remaining slots fill in order
        // until ValriroUtil.maxCar() cars exist.
        int playerSlot = Random.Range(0, 8);
        int carCount = 1;

        Transform ts = mPos.GetChild(playerSlot);
        GameObject temp = Instantiate(ValriroUtil.getPrefab("Vehicles/" + PlayerPrefs.GetInt(Global.KEY_CAR)), ts.position, ts.rotation);
        GetComponent<CarPosController>().fCars.Add(temp.GetComponent<CarPosSprite>());
        temp.GetComponent<CarPosSprite>().mPlayerDetail = 100;
        temp.GetComponent<RCC_CarControllerV3>().maxspeed = maxCarSpeed;
        mListGo.Add(temp);

        // Rivals get mPlayerDetail equal to the slot index, minus one past the player's slot, so
        // ids run 0..6 without gaps. With the player in slot 3, slots 4–7 become 3–6.
        for (int i = 0; i < 8; i++)
        {
            if (playerSlot != i)
            {
                carCount++;
                if (carCount > ValriroUtil.maxCar())
                    break;
                temp = Instantiate(ValriroUtil.getPrefab("AICar/" + carAIType), mPos.GetChild(i).position, mPos.GetChild(i).rotation);
                temp.name = "AIPlayer";
                temp.GetComponent<CarPosSprite>().mPlayerDetail = i;
                if (i > playerSlot)
                    temp.GetComponent<CarPosSprite>().mPlayerDetail = i - 1;
                // Each AI's top speed is spread by up to ±rangeCarSpeed as a fraction.
                temp.GetComponent<SAICSmartAICar>().maximumSpeed = maxAISpeed + Random.Range(-maxAISpeed * rangeCarSpeed, maxAISpeed * rangeCarSpeed);
                GetComponent<CarPosController>().fCars.Add(temp.GetComponent<CarPosSprite>());
                mListGo.Add(temp);
            }
        }

    }

    // Use this for initialization
    void Start()
    {
        setReady();
    }

    /// <summary>
    /// Start runs after every Awake, so all spawned cars exist and are frozen here.
    /// </summary>
    void setReady()
    {
        mListGo[0].GetComponent<RCC_CarControllerV3>().enabled = false;
        for (int i = 1; i < mListGo.Count; i++)
        {
            mListGo[i].GetComponent<SAICSmartAICar>().enabled = false;
        }
    }

    public void setGo()
    {
        mListGo[0].GetComponent<RCC_CarControllerV3>().enabled = true;
        for (int i = 1; i < mListGo.Count; i++)
        {
            mListGo[i].GetComponent<SAICSmartAICar>().enabled = true;
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
