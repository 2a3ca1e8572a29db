/*
 * Blinks a UI graphic while enabled: a coroutine toggles it off and on, and disabling ends the
 * loop and leaves it visible.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;

public class BlinkingUIImage : MonoBehaviour
{
    [SerializeField]
    MaskableGraphic flashingImage;

    [NonSerialized]
    public float blinkSpeed1 = 10f;

   [NonSerialized]
    public float blinkSpeed2 = 10f;

    bool continueBlinking = true;

    void OnEnable()
    {
        if (flashingImage == null)
        {
            flashingImage = GetComponent<Image>();
        }

        continueBlinking = true;
        // Stops an earlier loop that may still be waiting, so two loops never run at once.
        StopAllCoroutines();
        StartCoroutine(BlinkImage());
    }

    void OnDisable()
    {
        continueBlinking = false;
        flashingImage.enabled = true;
    }

    public IEnumerator BlinkImage()
    {


        while (continueBlinking)
        {
            flashingImage.enabled = false;
            // The graphic is hidden for 1/blinkSpeed1 seconds and shown for 1/blinkSpeed2 seconds;
            // at 10 each, both phases last 0.1 s.
            yield return new WaitForSeconds(1f / blinkSpeed1);
            flashingImage.enabled = true;
            yield return new WaitForSeconds(1f / blinkSpeed2);
        }
    }
}
