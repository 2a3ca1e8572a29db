/*
 * Each frame copies the target's Euler angles scaled per axis. For example, target (10, 200, 30)
 * with targetAxis (0, 1, 0) gives (0, 200, 0).
 */
using UnityEngine;

public class CopyRotation : MonoBehaviour
{
	public Transform target;

	public Vector3 targetAxis = new Vector3(1f, 1f, 1f);

	private void Update()
	{
		Vector3 eulerAngles = this.target.eulerAngles;
		eulerAngles.x *= this.targetAxis.x;
		eulerAngles.y *= this.targetAxis.y;
		eulerAngles.z *= this.targetAxis.z;
		base.transform.eulerAngles = eulerAngles;
	}
}
