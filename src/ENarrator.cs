/// <summary>
/// Character who speaks in a narrator bubble.
/// </summary>
public enum ENarrator
{
	Quest,
	DailyTreasure,
	Bjorn
}
