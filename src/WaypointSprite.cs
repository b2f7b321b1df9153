using UnityEngine;

public class WaypointSprite : MonoBehaviour
{
    /// <summary>
    /// Order along the track; 0 is the start.
    /// </summary>
    public int pos;
    /// <summary>
    /// Set once the player passes.
    /// </summary>
    public bool isCheck;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
