using UnityEngine;
/// <summary>
/// Marker group is used for organisational purposes
/// You should assign a GameObject, which has the marker group script attached to it as a child to a
/// MiniMapMarker (Only one level).
/// </summary>
[AddComponentMenu("MiniMap/Marker Group")]
[RequireComponent(typeof(RectTransform))]
public class MarkerGroup: MonoBehaviour
{
    #region variables
    RectTransform _rectTransform;
    #endregion
    #region accessors
    public RectTransform MarkerGroupRect
    {
        get
        {
            // Unity's null check also treats a destroyed component as missing, so the
            // RectTransform is looked up again only then and cached otherwise.
            if (!_rectTransform)
            {
                _rectTransform = GetComponent<RectTransform>();
            }
            return _rectTransform;
        }
    }
    #endregion
}
