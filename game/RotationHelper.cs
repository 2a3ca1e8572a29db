/*
 * Rotates the object about its local X axis by rotation degrees over duration seconds, at linear
 * speed and looping forever.
 */
using DG.Tweening;
using UnityEngine;
//Game OBject Rotater Implement Using Script
public class RotationHelper : MonoBehaviour
{
    public float duration;
    public int rotation;
    void Start()
    {
        transform.DORotate(new Vector3(rotation, 0, 0), duration, RotateMode.LocalAxisAdd).SetEase(Ease.Linear).SetLoops(-1);
    }
}
