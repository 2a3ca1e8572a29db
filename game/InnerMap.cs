/*
 * Measures the inner minimap image, fetching its RectTransform once and caching it for later
 * calls.
 */
using UnityEngine;

[AddComponentMenu("MiniMap/Inner map")]
[RequireComponent(typeof(UnityEngine.UI.Image))]
public class InnerMap : MonoBehaviour
{

    private RectTransform _innerMapRect;
    public RectTransform InnerMapRect
    {
        get
        {
            if (!_innerMapRect)
            {
                _innerMapRect = GetComponent<RectTransform>();
            }
            return _innerMapRect;
        }
    }

    public float getMapRadius()
    {
        Vector3[] corners = new Vector3[4];
        InnerMapRect.GetLocalCorners(corners);
        float radius;
        // Takes the smaller pivot-to-edge distance of the bottom-left corner; a centred 200×120
        // rect gives corner (-100,-60), so the radius is 60.
        if (Mathf.Abs(corners[0].x) < Mathf.Abs(corners[0].y))
        {
            radius = Mathf.Abs(corners[0].x);
        }
        else
        {
            radius = Mathf.Abs(corners[0].y);
        }
        return radius;
    }
}
