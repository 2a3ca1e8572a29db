using UnityEngine;
using SWS;
using DG.Tweening;

/// <summary>
/// Input example for camera movement.
/// </summary>
public class CameraInputDemo : MonoBehaviour
{
	#region Variables

	/// <summary>
	/// Text to show to the user.
	/// </summary>
	public string infoText = "Welcome to this customized input example";

	/// <summary>
	/// Path moving script attached.
	/// </summary>
	private splineMove myMove;

	#endregion

	#region Main Methods

	/// <summary>
	/// StartMove builds the tween and Pause holds it at the start until the up arrow is pressed.
	/// </summary>
	void Start()
	{
		//get the componenet
		myMove = this.gameObject.GetComponent<splineMove>();
		//start moving
		myMove.StartMove();
		//pause it
		myMove.Pause(0f);
	}

	void Update()
	{
		//if the movement is paused
		if(myMove.tween == null || myMove.tween.IsPlaying()) return;

		//move forward on keypress
		if(Input.GetKeyDown(KeyCode.UpArrow)) myMove.Resume();
	}

	void OnGUI()
	{
		// The info box is drawn only while not moving.
		if(myMove.tween != null && myMove.tween.IsPlaying()) return;

		//display the box and info text at a fixed position
		GUI.Box(new Rect((Screen.width - 150), ((Screen.height / 2)), 150, 100), string.Empty);
		Rect textPos = new Rect((Screen.width - 130), ((Screen.height / 2) + 10), 110, 90);
		GUI.Label(textPos, infoText);
	}
	#endregion
	
	#region Public Methods

	/// <summary>
	/// Changes the information text for the user.
	/// </summary>
	public void ShowInformation(string text)
	{
		infoText = text;
	}
	#endregion
}
