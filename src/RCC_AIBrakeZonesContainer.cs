using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// RCC AI Brake zone containers. For optmization.
/// </summary>
[AddComponentMenu("BoneCracker Games/Realistic Car Controller/AI/Brake Zones Container")]
public class RCC_AIBrakeZonesContainer : MonoBehaviour {

	// Dragable gizmos.
	public List<Transform> brakeZones = new List<Transform>();

	/// <summary>
	/// Drawing the brake zones.
	/// </summary>
	void OnDrawGizmos() {

		for (int i = 0; i < brakeZones.Count; i++) {

			// Lets the cube follow each zone's position, rotation and scale.
			Gizmos.matrix = brakeZones[i].transform.localToWorldMatrix;
			Gizmos.color = new Color (1f, 0, 0f, .25f);
			// Every listed zone needs a BoxCollider; the collider's center is ignored.
			Vector3 scale = brakeZones [i].GetComponent<BoxCollider>().size;
			Gizmos.DrawCube (Vector3.zero, scale);

		}

	}

}
