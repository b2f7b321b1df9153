/*
 * Spins a pickup about its y axis. When a Player-tagged collider touches it, it plays a sound and
 * adds 50 boost through the CarController. It then spawns a sparkle effect two units above itself
 * and hides for five seconds.
 */
using UnityEngine;

public class OilSprite : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

        Vector3 ang = transform.eulerAngles;
        ang.y += Time.smoothDeltaTime * 100;
        transform.eulerAngles = ang;
    }

    void OnTriggerEnter(Collider col)
    {
        if (col.transform.tag.Equals("Player"))
        {
            Ads.Instance.playSound("colect_power");
            GameObject.Find("Script").GetComponent<CarController>().updateBoost(50f);
            gameObject.SetActive(false);
            // Invoke still runs on the deactivated object, so the pickup comes back after 5
            // seconds.
            Invoke("backNormal", 5f);
           Vector3 pos = gameObject.transform.position;
            pos.y += 2;
            Instantiate(ValriroUtil.getPrefab("Particles/OilSparkles"), pos, Quaternion.identity);
         
        }
    }
    void backNormal()
    {
        gameObject.SetActive(true);
    }
}
