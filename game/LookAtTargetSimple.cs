/*
 * Points the object's forward axis at target every frame, defaulting to the player.
 */
using UnityEngine;

public class LookAtTargetSimple : MonoBehaviour
{
    public Transform target;

    void Start()
    {
        if (!target)
        {
            target = GameReferences.instance.fpsPlayer.transform;
        }
    }
    // Update is called once per frame
    void Update()
    {
        transform.LookAt(target);
    }
}
