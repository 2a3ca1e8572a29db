/*
 * Each frame, turns the object about the vertical axis so its back side faces the current target,
 * flattened to its own height. A missing target makes it step to the next array entry. An empty
 * array falls back to the player, or to the main camera.
 */
using UnityEngine;

public class LookAtTarget : MonoBehaviour {

    public Transform[] target;

    private int index;

    void Awake()
    {
        if (target.Length<=0)
        {
            target = new Transform[1];
            if (GameReferences.instance)
            {
                target[0] = GameReferences.instance.fpsPlayer.transform;
            }
            else
            {
                target[0] = Camera.main.transform;
            }
        }
    }

	// Update is called once per frame
	void Update () {
        if(!target[index]){
            index=(index+1)%target.Length;
        }else{
            transform.rotation = Quaternion.FromToRotation(-Vector3.forward,(new Vector3(target[index].position.x, transform.position.y, target[index].position.z)-transform.position).normalized);
        }
	}
}
