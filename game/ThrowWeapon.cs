/*
 * On Die, swaps which objects are visible and spawns a copy of weapon at this position, giving it
 * an upward impulse of 18, adding a forward impulse of 8 when applyForce is set, and destroying it
 * after 30 seconds.
 */
using UnityEngine;

public class ThrowWeapon : MonoBehaviour {

	public GameObject weapon ;
	public GameObject otherObject ;
	public GameObject wireless;
	public GameObject disableWeapon;
	public bool applyForce;

	void Die () {
		if (disableWeapon) {
			disableWeapon.SetActive (false);
		}
		if (otherObject) {
			otherObject.SetActive (true);
		}
		if (wireless) {
			wireless.SetActive (true);
		}
		GameObject temp = Instantiate (weapon, transform.position + new Vector3 (0, 5, 0), transform.rotation);
		if (temp) {
			temp.transform.position = transform.position;
			temp.SetActive (true);
			temp.GetComponent<Rigidbody> ().velocity = Vector3.zero;
			temp.GetComponent<Rigidbody> ().AddForce (temp.transform.up * 18, ForceMode.Impulse);
			if (temp.GetComponent<Rigidbody> () && applyForce) {
				temp.GetComponent<Rigidbody> ().AddForce (temp.transform.forward * 8, ForceMode.Impulse);
			}
		}
		Destroy (temp, 30f);
	}
}
