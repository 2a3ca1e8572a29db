/*
 * Holds the price text fields used by the store screen.
 */
using UnityEngine;
using UnityEngine.UI;


public class MenuStoreManager : MonoBehaviour {
    public Text[] priceText;

    public MenuStoreManager(){
	}

	void Start () {
	}

    void UpdatePrices(){
    }
}
