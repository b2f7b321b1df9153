// Stand-ins for the car-physics asset (RCC_*) and the AI-car asset (SAICSmartAICar): components with
// the fields that the game's scripts set and read. No vehicle is driven or simulated.
using UnityEngine;

public class RCC_CarControllerV3 : MonoBehaviour
{
    public float engineTorque, maxspeed;
}

public class RCC_UIController : MonoBehaviour
{
    public bool pressing;
}

public class RCC_Skidmarks : MonoBehaviour
{
    public bool updated;
}

public class RCC_CharacterController : MonoBehaviour { }

public class RCC_CameraConfig : MonoBehaviour { }

public class SAICSmartAICar : MonoBehaviour
{
    public float maximumSpeed;
    /// <summary>The top speed that the engine now drives to.</summary>
    public float engineSpeed;

    public void EngineCurveInit(float speed) => engineSpeed = speed;
}
