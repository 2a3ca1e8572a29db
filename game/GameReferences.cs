/*
 * Serves as a scene-wide registry of player, weapon and UI objects that other scripts read through
 * the static instance.
 */
using UnityEngine;

public class GameReferences : MonoBehaviour
{
	public static GameReferences instance;

	public playercontroller fpsPlayer;

	public weaponselector playerWeapons;

	public GameObject joystickObj;

	public GameObject HangarObj;

	public GameObject radarObj;

	public GameObject mapObj;

	[ContextMenu("Init")]
	private void OnEnable()
	{
		// A later GameReferences does not replace a live instance. ContextMenu also lets this run
		// from the inspector.
		if (GameReferences.instance == null)
		{
			GameReferences.instance = this;
		}
	}
}
