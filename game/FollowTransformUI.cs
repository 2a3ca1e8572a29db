/*
 * Makes this object trail a target, easing toward its position on chosen axes and toward its yaw
 * while keeping its own pitch and roll. OnEnable and Start snap rotation and position first, so
 * targetTransform must be set by then.
 */
using JetBrains.Annotations;
using UnityEngine;


public class FollowTransformUI : MonoBehaviour {

	public Transform targetTransform;
	public Vector3 positionCopyVector = new Vector3(1, 1, 1);
	float currentAngle;

	[Range (-1,1)] public float rotationSpeedFactor = 0.03f; 

	void OnEnable () {


		// A t of 100 clamps to 1, so the yaw is copied at once.
		transform.rotation = Quaternion.Lerp(transform.rotation,Quaternion.Euler(new Vector3(transform.eulerAngles.x, targetTransform.eulerAngles.y, transform.eulerAngles.z)), 100);
	}

	void Start () {
		transform.position = targetTransform.position;
		positionCopyVector = ClampTo01(positionCopyVector);
	}

	 void Update () {
		transform.position = Vector3.Lerp(transform.position, patterniozedPosition(targetTransform.position, transform.position, positionCopyVector), Time.deltaTime * 10);
		currentAngle = Quaternion.Angle (transform.rotation, targetTransform.rotation);
		// Step size is deltaTime × angle × factor, so larger gaps turn faster.
		transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.Euler(new Vector3(transform.eulerAngles.x, targetTransform.eulerAngles.y, transform.eulerAngles.z)), Time.deltaTime * currentAngle * rotationSpeedFactor);
	}

	Vector3 ClampTo01 (Vector3 vec3)
	{
		vec3.x = vec3.x > 0 ? 1 : 0;
		vec3.y = vec3.y > 0 ? 1 : 0;
		vec3.z = vec3.z > 0 ? 1 : 0;

		return vec3;
	}

	/// <summary>
	/// With pattern (1,0,1) the result takes x and z from vec1 and y from vec2.
	/// </summary>
	Vector3 patterniozedPosition(Vector3 vec1, Vector3 vec2, Vector3 pattern)
	{
		Vector3 vec1Pattern = new Vector3 (vec1.x * pattern.x, vec1.y * pattern.y, vec1.z * pattern.z);
		Vector3 vec2Pattern = new Vector3 (vec2.x * (1f - pattern.x), vec2.y * (1f - pattern.y), vec2.z * (1f - pattern.z));

		return vec1Pattern + vec2Pattern;
	}
}
