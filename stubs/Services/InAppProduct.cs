// Stand-in for a store product of the billing service: the id, a fixed price and its currency code.
public class InAppProduct
{
	private string productId = string.Empty;
	private string price = string.Empty;
	private string currencyCode = string.Empty;

	public InAppProduct()
	{
	}

	public InAppProduct(string productId, string price, string currencyCode)
	{
		this.productId = productId;
		this.price = price;
		this.currencyCode = currencyCode;
	}

	public string ProductId
	{
		get { return productId; }
	}

	public string Price
	{
		get { return price; }
	}

	public string CurrencyCode
	{
		get { return currencyCode; }
	}
}
