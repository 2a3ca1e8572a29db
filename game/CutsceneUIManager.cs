/*
 * Runs one cutscene object at a time and swaps the UI around it. StartCutscene hides the panel,
 * shows the parent's second child and spawns the prefab. Update then watches the hangar camera,
 * and CutsceneEnded removes the object, brings the panel back with its second child showing
 * instead of its first, and hides the parent's second child again.
 */
using System;
using UnityEngine;

public class CutsceneUIManager : MonoBehaviour
{
	public static CutsceneUIManager instance;

	public GameObject cutScenePrefab;

	public GameObject cutSceneUIPanel;

	public Transform hangarCamera;

	private GameObject cutSceneObj;

	private void Start()
	{
		instance = this;
		this.cutSceneUIPanel.transform.GetChild(0).gameObject.SetActive(true);
		this.cutSceneUIPanel.transform.GetChild(1).gameObject.SetActive(false);
		this.cutSceneUIPanel.transform.parent.GetChild(1).gameObject.SetActive(false);
	}

	private void Update()
	{
		// Nothing to watch until StartCutscene has created an object. Once CutsceneEnded destroys
		// it, this check stops further end calls.
		if (!this.cutSceneObj)
		{
			return;
		}
		// Uses this manager's own rotation turned a further 90 degrees about Y. When the hangar
		// camera comes within 85 degrees of that facing, the cutscene ends.
		Vector3 facing = base.transform.rotation.eulerAngles;
		facing.y += 90f;
		if (Quaternion.Angle(Quaternion.Euler(facing), this.hangarCamera.rotation) <= 85f)
		{
			this.CutsceneEnded();
		}
	}

	private GameObject NewCutsceneObj()
	{
		Vector3 position = new Vector3(60.72565f, 41.48076f, -235.4707f);
		return UnityEngine.Object.Instantiate<GameObject>(this.cutScenePrefab, position, Quaternion.identity);
	}

	public void StartCutscene()
	{
		// DestroyImmediate removes any previous cutscene object before the new one is created, so
		// a second call never leaves two in the scene.
		if (this.cutSceneObj)
		{
			UnityEngine.Object.DestroyImmediate(this.cutSceneObj);
		}
		this.cutSceneUIPanel.transform.parent.GetChild(1).gameObject.SetActive(true);
		this.cutSceneObj = this.NewCutsceneObj();
		this.cutSceneUIPanel.SetActive(false);
	}

	public void CutsceneEnded()
	{
		UnityEngine.Object.DestroyImmediate(this.cutSceneObj);
		this.cutSceneUIPanel.SetActive(true);
		this.cutSceneUIPanel.transform.GetChild(0).gameObject.SetActive(false);
		this.cutSceneUIPanel.transform.GetChild(1).gameObject.SetActive(true);
		this.cutSceneUIPanel.transform.parent.GetChild(1).gameObject.SetActive(false);
	}
}
