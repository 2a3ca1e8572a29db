/*
 * Settings for a following camera. lookTarget turns the object toward a target with Slerp and
 * moves it toward the target position plus camOffset with Lerp, using turnSpeed and
 * targetMoveSpeed as fixed interpolation fractions on each call.
 */
using UnityEngine;

public class RotationLerp : MonoBehaviour {

	public float turnSpeed{ get; set;}
	public Vector3 camOffset{get; set;}
	public float targetMoveSpeed{get; set;}

	// Use this for initialization
	void Start () {

	

	}
	// Update is called once per frame
	void Update () {

	

	 }

	void lookTarget(Transform _lookTarget){

		Quaternion targetRotation = Quaternion.LookRotation(
			_lookTarget.position - transform.position);
		
		transform.rotation =Quaternion.Slerp(
			transform.rotation, targetRotation, turnSpeed );

		transform.position = Vector3.Lerp (transform.position, _lookTarget.position+camOffset, targetMoveSpeed);

	}
}
