/*
 * Waits until the end of the first frame, after that frame's Start and Update calls, then sets
 * this camera's far clip plane to 755.
 */
using System.Collections;
using UnityEngine;

public class LateUpdateCameraFar : MonoBehaviour
{
	private Camera cam;

	private void Start()
	{
		this.cam = base.GetComponent<Camera>();
		base.StartCoroutine(this.LateUpdater());
	}

	private void Update()
	{
	}

	private IEnumerator LateUpdater()
	{
		yield return new WaitForEndOfFrame();
		this.cam.farClipPlane = 755f;
		yield break;
	}
}
