/*
 * Shows a GUITexture at the screen spot of a world position and fades it out; Update fades only
 * after Fade has set the flag.
 */
using UnityEngine;

public class BloodSplatterEnemy : MonoBehaviour {
    private GUITexture _guiTexture;
    private Color transparent = new Color(1f, 1f, 1f, 0f);
    private bool startRunning = false;

    void Start() {
        _guiTexture = GetComponent<GUITexture>();
        Fade(transform.position);
    }

    void Update() {
        if (!startRunning) {
            return;
        }

        // Each frame moves a deltaTime fraction of the remaining way, so alpha falls
        // exponentially; once it drops below 0.1 the object is destroyed.
        _guiTexture.color = Color.Lerp(_guiTexture.color, transparent, Time.deltaTime);
        if (_guiTexture.color.a <= 0.1f) {
            startRunning = false;
            Destroy(gameObject, 0.1f);
        }
    }

   public  void Fade(Vector3 position) {
        Vector3 worldUIPosition = Camera.main.WorldToScreenPoint(position);
        // Clamping pins off-screen points to the nearest screen edge.
        worldUIPosition = new Vector3(Mathf.Clamp(worldUIPosition.x, 0, Screen.width), Mathf.Clamp(worldUIPosition.y, 0, Screen.height), 0f);

        transform.position = Camera.main.ScreenToViewportPoint(worldUIPosition);
        startRunning = true;
    }
}
