/// <summary>
/// Kinds of share text: none, a target share, or a score share.
/// </summary>
public enum ShareTextType
{
	None,
	ShareTarget,
	ShareScore
}
