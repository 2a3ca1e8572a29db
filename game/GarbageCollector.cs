using UnityEngine;

/// <summary>
/// Forces a blocking full collection, so call it where a frame hitch is acceptable.
/// </summary>
public class GarbageCollector : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }
    void CollectNow()
    {
        System.GC.Collect();
    }
}
