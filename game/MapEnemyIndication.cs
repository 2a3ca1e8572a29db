using UnityEngine;

public class MapEnemyIndication : MonoBehaviour {

    public Transform player;
    public RectTransform playerIndicator;

    Vector3 OriginalIndicatorPosition;
    Vector3 OriginalPosition;

    Vector3 offset = Vector3.zero;

    void Start()
    {
        // Falls back to the object tagged "Player".
        player = !player?GameObject.FindGameObjectWithTag("Player").transform: player;
        OriginalPosition = player.position;
        OriginalIndicatorPosition = playerIndicator.position;
    }

    void Update()
    {
        offset= player.position - OriginalPosition;
        print(offset);
        // World X moves the marker along X, and world Z moves it up Y one to one. Walking 3
        // units along +Z raises it by 3.
        playerIndicator.position = new Vector3(OriginalIndicatorPosition.x + offset.x, OriginalIndicatorPosition.y+offset.z, OriginalIndicatorPosition.z);
    }

}
