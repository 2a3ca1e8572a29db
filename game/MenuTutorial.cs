/*
 * Runs the in-menu controls tutorial. StartDemoPlay swaps menu objects for tutorial objects.
 * Update then steps through joystickControls, advancing when the current control reports a click
 * or Z is released, and shows the completion dialog after the last one. EndDemoPlay swaps the
 * objects back and returns the player to the position and rotation captured in Start. NextControl
 * walks a separate sequence of text, hand and OK objects taken from tutHandParent's children.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MenuTutorial : MonoBehaviour {
    public static MenuTutorial instance;

    public camerarotate smoothMouseLook;
    public Transform player;
    public Rigidbody playerRigibody;
    public weaponselector playerWeapons;

    private Quaternion playerStartRotation;
    private Vector3 playerStartPosition;
    private Vector2 smoothMouseLookStartRotation;

    public GameObject completeDialog;
    public GameObject NextBtn;
    public GameObject[] menuObjs;
    public GameObject[] tutObjs;
	public GameObject tutHandParent;
	public GameObject tutJSParent;
    private GameObject[] tutText;
    private GameObject[] tutHand;
    private GameObject[] tutOKbtn;

    public Text joystickControlsDescText;
    public Control[] joystickControls;
    private int joystickControlIndex=0;

    private int currentControlIndex = 0;

    public MenuTutorial(){
	}

    void OnEnable()
    {
        instance = this;
    }

    void OnDisable()
    {
    }


    void Start () {
		// Children 0 to 6 become text, 7 to 13 hands and 14 onward OK buttons, each stored at i %
		// 7, e.g. child 9 goes to tutHand[2]. The loop stops before the last child.
		tutText = new GameObject[7];
        tutHand = new GameObject[7];
        tutOKbtn = new GameObject[7];
        for (int i = 0; i < tutHandParent.transform.childCount-1; i++)
        {
            if (i < 7)
            {
                tutText[i] = tutHandParent.transform.GetChild(i).gameObject;
            }
            else if (i < 14)
            {
                tutHand[i % 7] = tutHandParent.transform.GetChild(i).gameObject;
            }
            else
            {
                tutOKbtn[i % 7] = tutHandParent.transform.GetChild(i).gameObject;
            }
        }
        ResetTutGUI();

        // The start pose is captured once and restored by EndDemoPlay.
        playerStartPosition = player.position;
        playerStartRotation = player.rotation;
    }

    public void StartDemoPlay()
    {
        ResetTutGUI();
        for (int i = 0; i < menuObjs.Length; i++)
        {
            menuObjs[i].SetActive(false);
        }
        for (int i = 0; i < tutObjs.Length; i++)
        {
            tutObjs[i].SetActive(true);
        }

        if (playerWeapons.currentweapon != 0)
        {
        }
    }

    public void EndDemoPlayDialog()
    {
        NextBtn.SetActive(false);
        tutJSParent.SetActive(false);
        tutHandParent.SetActive(false);
        completeDialog.SetActive(true);
    }

    void ResetTutGUI()
    {
		tutHandParent.SetActive (false);
		tutJSParent.SetActive (true);
		completeDialog.SetActive (false);
        // Hides every control, then shows the first one, because the index was reset to 0.
        joystickControlIndex = 0;
        for (int i = 0; i < joystickControls.Length; i++)
        {
            JS_ControlViewUpdate(false, i);
        }
        JS_ControlViewUpdate(true);
    }

    void JS_ControlViewUpdate(bool show,int index=-1)
    {
        // An index of -1 means the current joystickControlIndex.
        if (index == -1)
        {
            index = joystickControlIndex;
        }
        joystickControls[index].UpdateButtonObjsStatus(show);
    }

    void Update ()
    {
        // Once every control has been passed, the step sequence stops, but the skip check below
        // still runs.
        if (joystickControlIndex<joystickControls.Length)
        {
            if (joystickControls[joystickControlIndex].isClicked()||Input.GetKeyUp(KeyCode.Z))
            {
                JS_ControlViewUpdate(false);
                joystickControlIndex++;
                if (joystickControlIndex < joystickControls.Length)
                {
                    JS_ControlViewUpdate(true);
                }
                else
                {
                    EndDemoPlayDialog();
                    return;
                }
            }
            // Builds a prompt such as "Press " followed by the control's name and description.
            joystickControlsDescText.text = "Press "+ joystickControls[joystickControlIndex].controlButtonName + " "+joystickControls[joystickControlIndex].controlDescText;
        }       
        // Control 8 or the X key ends the tutorial at any point, so at least nine controls are
        // needed.
        if (joystickControls[8].isClicked() || Input.GetKeyUp(KeyCode.X))
        {
            EndDemoPlayDialog();
        }
    }

	public void EndDemoPlay () {
        ResetTutGUI();
        for (int i = 0; i < tutObjs.Length; i++)
        {
            if (tutObjs[i])tutObjs[i].SetActive(false);
        }
        for (int i = 0; i < menuObjs.Length; i++)
        {
            menuObjs[i].SetActive(true);
        }
        completeDialog.SetActive(false);
        player.position = playerStartPosition;
        player.rotation = playerStartRotation;
    }

    /// <summary>
    /// currentControlIndex points at the shown step; it starts at the first, 0.
    /// </summary>
    public void NextControl()
    {
        // Hides the current step before advancing; moving from step 6 to 7 reaches tutHand.Length
        // and shows the completion dialog.
        tutText[currentControlIndex].SetActive(false);
        tutHand[currentControlIndex].SetActive(false);
        tutOKbtn[currentControlIndex].SetActive(false);
        currentControlIndex++;
        if (currentControlIndex < tutHand.Length)
        {
            tutText[currentControlIndex].SetActive(true);
            tutHand[currentControlIndex].SetActive(true);
            tutOKbtn[currentControlIndex].SetActive(true);
        }
        else
        {

            EndDemoPlayDialog();
        }
    }
}
