/// <summary>
/// Also the Animator's bool names. AnimationController writes every bool from walk to run, so
/// fire and reload stay between them.
/// </summary>
public enum AnimationType
{
	walk,
	fire,
	reload,
	run
}
