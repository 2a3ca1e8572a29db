/*
 * Tracks one run's kills, headshots, hits and shots, and shows them on the failed or complete
 * panel. It turns them into a cash reward. Cash is kept in PlayerPrefs and shown on the pause
 * panel whenever it changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameScores : MonoBehaviour
{
	public static GameScores instance;

	[HideInInspector]
	public int kills;

	[HideInInspector]
	public int headshots;

	[HideInInspector]
	public int hits;

	[HideInInspector]
	public int fired;

	[HideInInspector]
	public float timeAtload;

	public Text FailedkillsText;

	public Text FailedheadshotsText;

	public Text FailedAccuracyText;

	public Text FailedTimeText;

	public Text FailedMissionText;

	public Text CompletekillsText;

	public Text CompleteheadshotsText;

	public Text CompleteAccuracyText;

	public Text CompletehTimeText;

	public Text CompleteMissionText;

	public Text PasueCashText;

	private float Cash;

	private string CashString = "GameCash";

	/// <summary>
	/// Every set writes the value to PlayerPrefs under GameCash, saves at once and refreshes the
	/// pause label, including the load done in Awake.
	/// </summary>
	[HideInInspector]
	public float cash
	{
		get
		{
			return this.Cash;
		}
		set
		{
			this.Cash = value;
			PlayerPrefs.SetFloat(this.CashString, this.Cash);
			PlayerPrefs.Save();
			this.PasueCashText.text = string.Empty + this.Cash;
		}
	}

	private void OnEnable()
	{
		GameScores.instance = this;
	}

	private void Awake()
	{
		// The run timer starts here, and the end panels show the time elapsed since this point.
		this.timeAtload = Time.time;
		if (!PlayerPrefs.HasKey(this.CashString))
		{
			// When no key exists, this sets 0 and so creates the key.
			this.cash = 0f;
		}
		else
		{
			this.cash = PlayerPrefs.GetFloat(this.CashString);
		}
		this.PasueCashText.text = string.Empty + this.Cash;
	}

	public void UpdateFailed()
	{
		float accuracy = 0f;
		// With no shots fired, accuracy stays 0 instead of dividing by zero, and the reward
		// becomes 0.
		if (this.fired > 0)
		{
			accuracy = (float)this.hits / this.fired * 100f;
		}
		this.FailedkillsText.text = string.Empty + this.kills;
		this.FailedheadshotsText.text = string.Empty + this.headshots;
		this.FailedAccuracyText.text = accuracy.ToString("F2") + "%";
		this.FailedTimeText.text = string.Empty + LevelControl.instance.GetTimeString(Time.time - this.timeAtload);
		// The build index minus one is prefixed with "0", so index 3 shows "02" and index 11 shows
		// "010".
		this.FailedMissionText.text = "0" + (Application.loadedLevel - 1);
		// For example, 4 kills and 2 headshots with 8 hits from 10 shots give (200 + 160) × 0.8 =
		// 288, rounded up and added to cash.
		float reward = this.kills * 50;
		reward += this.headshots * 80;
		reward *= accuracy / 100f;
		this.cash += Mathf.Ceil(reward);
	}

	/// <summary>
	/// Same calculation as UpdateFailed, written to the complete panel instead.
	/// </summary>
	public void UpdateComplete()
	{
		float accuracy = 0f;
		if (this.fired > 0)
		{
			accuracy = (float)this.hits / this.fired * 100f;
		}
		this.CompletekillsText.text = string.Empty + this.kills;
		this.CompleteheadshotsText.text = string.Empty + this.headshots;
		this.CompleteAccuracyText.text = accuracy.ToString("F2") + "%";
		this.CompletehTimeText.text = string.Empty + LevelControl.instance.GetTimeString(Time.time - this.timeAtload);
		this.CompleteMissionText.text = "0" + (Application.loadedLevel - 1);
		float reward = this.kills * 50;
		reward += this.headshots * 80;
		reward *= accuracy / 100f;
		this.cash += Mathf.Ceil(reward);
	}
}
