/*
 * Keeps one serializable input binding that can be a button or an axis direction, and can show or
 * hide the on-screen objects tied to it. isClicked checks each input name in controlText.
 */
using System;
using UnityEngine;

[Serializable]
public class Control
{
	public bool isControlAxis;

	public int controlAxisValue;

	public GameObject[] buttonObjs;

	public string controlButtonName = "A";

	public string[] controlText = new string[]
	{
		"joystick button 0"
	};

	public string controlDescText = "fire.";

	public void UpdateButtonObjsStatus(bool show)
	{
		foreach (GameObject buttonObj in this.buttonObjs)
		{
			buttonObj.SetActive(show);
		}
	}

	/// <summary>
	/// Stops at the first input name that matches. An empty controlText returns false. Axis mode is
	/// true on every frame the axis is held, but button mode is true only on the frame the press
	/// starts.
	/// </summary>
	public bool isClicked()
	{
		foreach (string inputName in this.controlText)
		{
			if (this.isControlAxis)
			{
				// Mathf.Sign gives ±1 for a nonzero reading, so for example controlAxisValue -1
				// matches a raw -0.5. A controlAxisValue of 0 never matches.
				if (Input.GetAxisRaw(inputName) != 0f && Mathf.Sign(Input.GetAxisRaw(inputName)) == this.controlAxisValue)
				{
					return true;
				}
			}
			else if (Input.GetButtonDown(inputName))
			{
				return true;
			}
		}
		return false;
	}
}
