/*
 * Shows a joystick test overlay: the name given to the held button, plus four axis readings to one
 * decimal, drawn with IMGUI scaled from a 1280×800 layout.
 */
using UnityEngine;

public class controller1 : MonoBehaviour
{
	private string chr_show;

	private bool showd;

	public GUIStyle ls;

	private float nativeWidth = 1280f;

	private float nativeHeight = 800f;

	private void Start()
	{
	}

	private void Update()
	{
		// Cleared every frame, so the label is empty when nothing is held. The checks run in a
		// fixed order and a later match overwrites an earlier one, so holding buttons 14 and 0
		// together shows SELECT.
		this.chr_show = string.Empty;
		if (Input.GetKey(KeyCode.JoystickButton14))
		{
			this.chr_show = "A";
		}
		if (Input.GetKey(KeyCode.JoystickButton13))
		{
			this.chr_show = "B";
		}
		if (Input.GetKey(KeyCode.JoystickButton15))
		{
			this.chr_show = "X";
		}
		if (Input.GetKey(KeyCode.JoystickButton12))
		{
			this.chr_show = "Y";
		}
		if (Input.GetKey(KeyCode.JoystickButton8))
		{
			this.chr_show = "L1";
		}
		if (Input.GetKey(KeyCode.JoystickButton10))
		{
			this.chr_show = "R1";
		}
		if (Input.GetKey(KeyCode.JoystickButton9))
		{
			this.chr_show = "L2";
		}
		if (Input.GetKey(KeyCode.JoystickButton11))
		{
			this.chr_show = "R2";
		}
		if (Input.GetKey(KeyCode.JoystickButton3))
		{
			this.chr_show = "START";
		}
		if (Input.GetKey(KeyCode.JoystickButton0))
		{
			this.chr_show = "SELECT";
		}
	}

	private void OnGUI()
	{
		// On a 1920×1200 screen the scale is (1.5, 1.5), so a label placed at x 640 draws at 960.
		Vector2 scale = new Vector2(Screen.width / this.nativeWidth, Screen.height / this.nativeHeight);
		GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, new Vector3(scale.x, scale.y, 1f));
		GUI.Label(new Rect(0f, 0f, 100f, 100f), "Pressed Button : " + this.chr_show, this.ls);
		GUI.Label(new Rect(0f, 50f, 100f, 100f), "Joystick-1 V-axis : " + Input.GetAxis("Vertical").ToString("F1"), this.ls);
		GUI.Label(new Rect(640f, 50f, 100f, 100f), "Joystick-1 H-axis : " + Input.GetAxis("Horizontal").ToString("F1"), this.ls);
		GUI.Label(new Rect(0f, 100f, 100f, 100f), "Joystick-2 V-axis : " + Input.GetAxis("Mouse Y").ToString("F1"), this.ls);
		GUI.Label(new Rect(640f, 100f, 100f, 100f), "Joystick-2 H-axis : " + Input.GetAxis("Mouse X").ToString("F1"), this.ls);
	}
}
