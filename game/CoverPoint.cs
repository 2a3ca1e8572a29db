/*
 * Serializable record of one cover spot: its parent transform, whether it is occupied, and its
 * safe and firing child transforms.
 */
using UnityEngine;


[System.Serializable]
public class CoverPoint
{
	public bool occupied;
	public Transform Parent;
	[HideInInspector]
	public Transform firingPoint = null;
	[HideInInspector]
	public Transform safePoint = null;	

}
