/*
 * Wobbles this object's local rotation every frame, turning each axis at a rate that swings
 * between minus and plus its speed value in degrees per second.
 */
using System;
using UnityEngine;

[Serializable]
public partial class SimpleRotate : MonoBehaviour
{
    public Vector3 speed;
    public SimpleRotate()
    {
        speed = new Vector3(20, 15, 5);
    }
    public virtual void Update()
    {
        // The three sine frequencies differ, so the axes drift out of step; multiplying by
        // deltaTime keeps the turning independent of frame rate.
        this.transform.localEulerAngles = (this.transform.localEulerAngles + (new Vector3(Mathf.Sin(Time.time) * speed.x, Mathf.Sin(Time.time * 0.37f) * speed.y, Mathf.Sin(Time.time * 0.13f) * speed.z) * Time.deltaTime));
    }

    public virtual void Main()
    {
    }
}
