/// <summary>
/// The seven states of a level's game; Program prints each change of LevelControl's
/// currentGameStatus.
/// </summary>
public enum GameStatus
{
	defaultStatus,
	Delay,
	Playing,
	Pause,
	Restart,
	Failed,
	Clear
}
