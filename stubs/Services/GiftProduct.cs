// Stand-in for a friend's gift as the game's server hands it out: its id, the sender, the gift item and that item's content.
public class GiftProduct
{
	private readonly long id;
	private readonly long from;
	private readonly byte itemId;
	private readonly Data.DailyProduct product;

	public GiftProduct(long id, long from, byte itemId, Data.DailyProduct product)
	{
		this.id = id;
		this.from = from;
		this.itemId = itemId;
		this.product = product;
	}

	public long Id
	{
		get { return id; }
	}

	/// <summary>
	/// The sender's friend id.
	/// </summary>
	public long From
	{
		get { return from; }
	}

	/// <summary>
	/// Index of the gift in the configuration's gifts.
	/// </summary>
	public byte ItemId
	{
		get { return itemId; }
	}

	public Data.DailyProduct Product
	{
		get { return product; }
	}
}
