/*
 * Resets the time scale to 1 and the physics step to 0.02 seconds on Awake.
 */
using UnityEngine;

public class MenuTimeScale : MonoBehaviour {
	public MenuTimeScale(){
	}

	void Awake () {
		Time.timeScale = 1;
		Time.fixedDeltaTime = 0.02F;
	}

	void Start () {
    }
}
