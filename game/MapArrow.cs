/*
 * Turns a minimap arrow, caching its RectTransform on first use and logging an error if none
 * exists.
 */
using UnityEngine;
using UnityEngine.UI;

[AddComponentMenu("MiniMap/Map arrow")]
public class MapArrow : MonoBehaviour
{

    private RectTransform _arrowRect;
    public RectTransform ArrowRect
    {
        get
        {
            if (!_arrowRect)
            {
                _arrowRect = GetComponent<RectTransform>();
                if (!_arrowRect)
                {
                    Debug.LogError("RectTransform not found. MapArrow script must by attached to an Image.");
                }
            }
            return _arrowRect;
        }
    }

    public void rotate(Quaternion quat)
    {
        // This sets world rotation, not local rotation.
        ArrowRect.rotation = quat;
    }
}
