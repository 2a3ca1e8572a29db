/*
 * Forwards every collision on this payload to its parachute logic's payload handler.
 */
using UnityEngine;

public class ParachutePayloadLogic : MonoBehaviour {

    public ParachuteLogic coreParachuteLogic;
	
    public void OnCollisionEnter(Collision collision)
    {
        coreParachuteLogic.payloadCollisionEnter(collision);
    }

}
