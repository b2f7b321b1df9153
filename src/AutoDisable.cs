/*
 * Destroys its GameObject one second after Start by calling destroyThis through a delayed Invoke.
 */
using UnityEngine;
public class AutoDisable : MonoBehaviour {
	void Start () {
        Invoke("destroyThis", 1f);
	}
    void destroyThis(){
        Destroy(gameObject);
    }
    void Update () {
		
	}
}
