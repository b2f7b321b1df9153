using UnityEngine;

/// <summary>
/// Both callbacks are empty, so it adds no behaviour.
/// </summary>
public class RCCHoodCamera : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
