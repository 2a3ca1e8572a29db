/*
 * A serializable record describing one particle example: its title, multiline description,
 * weapon-effect flag, object, position and rotation.
 */
using System;
using UnityEngine;

[Serializable]
public class ParticleExamples
{
    public string title;

    [TextArea]
    public string description;

    public bool isWeaponEffect;
    public GameObject particleSystemGO;
    public Vector3 particlePosition;
    public Vector3 particleRotation;
}
