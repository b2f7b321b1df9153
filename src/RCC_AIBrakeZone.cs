using UnityEngine;

/// <summary>
/// RCC AI Brake zone all in one. Traffic vehicles are brake immediately when incoming it.
/// </summary>
[AddComponentMenu("BoneCracker Games/Realistic Car Controller/AI/Brake Zone")]
public class RCC_AIBrakeZone : MonoBehaviour {

    /// <summary>
    /// Per-zone value, 50 unless changed in the Inspector.
    /// </summary>
    public float targetSpeed = 50f;

}
