/*
 * Keeps one object alive across scene loads. After each load it switches between two environment
 * roots and restores normal time scale. The static instance points at the latest object to wake.
 */
using System;
using System.Collections;
using UnityEngine;

public class DontDestroy : MonoBehaviour
{
	public static DontDestroy instance;

	public GameObject bootCamp;

	public GameObject millitaryBase;

	public bool EnableEnvSwitching = true;

	private void Awake()
	{
		UnityEngine.Object.DontDestroyOnLoad(base.gameObject);
		DontDestroy.instance = this;
	}

	public IEnumerator DestroyBeforeLoad()
	{
		UnityEngine.Object.DestroyImmediate(base.gameObject);
		yield return new WaitForSeconds(0.5f);
		yield break;
	}

	private void OnLevelWasLoaded(int level)
	{
		if (this.EnableEnvSwitching)
		{
			// Build indices 5 and 6 show millitaryBase. Every other index shows bootCamp. The pair
			// is skipped entirely when EnableEnvSwitching is off.
			if (level == 5 || level == 6)
			{
				this.millitaryBase.SetActive(true);
				this.bootCamp.SetActive(false);
			}
			else
			{
				this.bootCamp.SetActive(true);
				this.millitaryBase.SetActive(false);
			}
		}
		// This runs whatever EnableEnvSwitching is set to, so a scene left paused at scale 0 loads
		// at 1.
		if (Time.timeScale < 1f)
		{
			Time.timeScale = 1f;
		}
	}
}
