/*
 * Drives a grid of level buttons. Start unlocks levels from the saved currentLevel. selectLevel
 * swaps the highlight sprite and immediately loads the chosen level's scene. Update enables Play
 * only while something is selected.
 */
using UnityEngine;
using UnityEngine.UI;

public class GUIlevelManager : MonoBehaviour
{
	public GameObject[] levelButtons;

	public Sprite[] unlocked;

	public Sprite[] current;

	public static GUIlevelManager instance;

	public Button play;

	public Slider levelSlider;

	/// <summary>
	/// Turns a 1-based level number into a 0-based array slot. levelButtons, unlocked and current
	/// each need an entry for every unlocked level, up to 8.
	/// </summary>
	private int levelOffset = -1;

	[HideInInspector]
	public int selectedLevelIndex = -1;

	private int unlockedLevels = -1;

	private float maxLevels = 8f;

	private void Start()
	{
		GUIlevelManager.instance = this;
		if (PlayerPrefs.HasKey("currentLevel"))
		{
			// A saved currentLevel of 2 unlocks 3 levels, so slots 0 to 2 get the unlocked sprite.
			// The result is then clamped to the range 1 to 8.
			this.unlockedLevels = PlayerPrefs.GetInt("currentLevel") + 1;
		}
		else
		{
			this.unlockedLevels = 1;
		}
		this.unlockedLevels = (int)Mathf.Clamp(this.unlockedLevels, 1f, this.maxLevels);
		for (int i = 1; i <= this.unlockedLevels; i++)
		{
			this.unLockLevel(i);
		}
	}

	private void Update()
	{
		this.play.interactable = (this.selectedLevelIndex != -1);
	}

	private void unLockLevel(int index)
	{
		this.levelButtons[index + this.levelOffset].GetComponent<Image>().sprite = this.unlocked[index + this.levelOffset];
	}

	public void selectLevel(int index)
	{
		// Levels above the unlocked count are ignored, and the current selection is kept.
		if (index > this.unlockedLevels)
		{
			return;
		}
		if (this.selectedLevelIndex == -1)
		{
			this.selectedLevelIndex = index;
			this.levelButtons[index + this.levelOffset].GetComponent<Image>().sprite = this.current[index + this.levelOffset];
		}
		else
		{
			// Puts the previous selection back to its plain unlocked sprite before highlighting
			// the new one.
			this.levelButtons[this.selectedLevelIndex + this.levelOffset].GetComponent<Image>().sprite = this.unlocked[this.selectedLevelIndex + this.levelOffset];
			this.selectedLevelIndex = index;
			this.levelButtons[index + this.levelOffset].GetComponent<Image>().sprite = this.current[index + this.levelOffset];
		}
		this.loadSelectedLevel();
	}

	public void loadSelectedLevel()
	{
		if (this.selectedLevelIndex == -1)
		{
			return;
		}
		// Level numbers are offset by one from build indices, so selecting level 3 loads scene 4.
		LevelController.instance.LoadEnvPlusLevel(this.selectedLevelIndex + 1);
	}
}
