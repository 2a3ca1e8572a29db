using UnityEngine;

/// <summary>
/// The tutorial's mouse-look script; MenuTutorial only holds a reference to it.
/// </summary>
public class camerarotate : MonoBehaviour
{
}
