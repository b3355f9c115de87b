/// <summary>
/// Names the three ad kinds: Banner, Insert and Reward.
/// </summary>
public enum AdsType
{
	Banner,
	Insert,
	Reward
}
