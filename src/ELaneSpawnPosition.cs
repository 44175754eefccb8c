/// <summary>
/// Where units of a lane spawn.
/// </summary>
public enum ELaneSpawnPosition
{
	WorldPosition
}
