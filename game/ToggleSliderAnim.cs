/*
 * Caches the Slider on its own object and receives pointer down and up events, whose handlers take
 * no action.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ToggleSliderAnim : MonoBehaviour ,IPointerUpHandler, IPointerDownHandler {

	Slider slider;

	void Start () {
		slider = GetComponent<Slider>();
	}
	
	void Update () {
	
	}

	public void OnPointerUp(PointerEventData eventData)
	{
		
	}

	public void OnPointerDown(PointerEventData eventData)
	{
	
	}
}
