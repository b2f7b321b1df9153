/*
 * On Awake, gives each rock a random uniform scale between 1.5 and 3 and a random rotation on all
 * three axes, then raises it one unit.
 */
using System;
using UnityEngine;

public class Rock : MonoBehaviour
{
    void Awake()
    {
        Vector3 ang = transform.eulerAngles;
        transform.localScale = Vector3.one * UnityEngine.Random.Range(1.5f, 3f);
        ang.y = UnityEngine.Random.Range(0f, 360f);
        ang.x = UnityEngine.Random.Range(0f, 360f);
        ang.z = UnityEngine.Random.Range(0f, 360f);
        transform.eulerAngles = ang;

        Vector3 pos = transform.position;
        pos.y += 1;
        transform.position = pos;
    }

    // Update is called once per frame
    void Update()
    {

    }
}
