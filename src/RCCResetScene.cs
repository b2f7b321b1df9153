using UnityEngine;
using UnityEngine.SceneManagement;

public class RCCResetScene : MonoBehaviour {

	// Update is called once per frame
	void Update () {

		// Fires on release, so holding R reloads only once.
		if (Input.GetKeyUp (KeyCode.R))
			SceneManager.LoadScene (SceneManager.GetActiveScene ().buildIndex);

	}

}
