// Stand-in for ParachuteLogic (the parachute's own script): told when its payload lands, it switches the parachute off.
using UnityEngine;

public class ParachuteLogic : MonoBehaviour
{
    public void payloadCollisionEnter(Collision collision)
    {
        gameObject.SetActive(false);
    }
}
