/// <summary>
/// X2 popup kinds: None, Mission or Reward.
/// </summary>
public enum X2PopupType
{
	None,
	Mission,
	Reward
}
