namespace Data {
	/// <summary>
	/// Where an ad is shown. The names are logged as they are.
	/// </summary>
	public enum EAdPlacement : byte {
		startup = 0,
		revive = 1,
		shop = 2,
		map = 3,
		endGame = 4
	}
}
