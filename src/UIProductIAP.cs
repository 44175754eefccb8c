/*
 * Shows one store purchase entry for a product id and keeps it in step with the IAP manager. Awake
 * hides one-time products that were already bought and subscribes to the manager. It fills the
 * entry at once if the product list is already loaded; otherwise OnFetchProductList fills it when
 * a fetch succeeds. SetProduct matches the store product against the configured content, writes
 * the price and badges, and marks the entry available. A click asks the manager to buy, and
 * OnPurchaseProduct hears every purchase result but acts only on its own id.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UIProductIAP : UIProduct
{
	[Header( "Product Id" ), SerializeField]
	private string _productId;
	[SerializeField, Header("Title")]
	protected Text titleText;

	[SerializeField]
	private Text priceText;

	[Header("Settings"), SerializeField]
	private bool onlyBuyableOnce;

	[Header("Value objects"), SerializeField]
	private GameObject bestValueObject;

	[SerializeField]
	private GameObject bestSellerObject;

	[Header("Removes ads objects"), SerializeField]
	private GameObject disablesAdsLeft;

	[SerializeField]
	private GameObject disablesAdsRight;

	/// <summary>
	/// Becomes true only in SetProduct, once the id is found in both the store list and the
	/// configuration.
	/// </summary>
	private bool isAvailable;

	[SerializeField, PALocalization]
	protected string titleKey = string.Empty;

	[Header("Message keys"), PALocalization, SerializeField]
	private string errorMessageKey = string.Empty;

	/// <summary>
	/// A bought one-time product counts as available even though Awake hid it; otherwise the result
	/// is whether the object is active.
	/// </summary>
	public bool IsAvailable()
	{
		if ( this.onlyBuyableOnce && Prefs.GetHasBoughtProduct( this._productId ) )
		{
			return true;
		}
		return base.gameObject.activeSelf;
	}

	protected override void Awake()
	{
		base.Awake();
		if ( this.onlyBuyableOnce && Prefs.GetHasBoughtProduct( this._productId ) )
		{
			base.gameObject.SetActive( false );
			return;
		}
		// isAvailable is still false unless SetProduct has already run, so the entry starts hidden
		// until its product is found.
		base.gameObject.SetActive( this.isAvailable );
		this.Subscribe();
		if ( MonoSingleton<IAPManager>.Instance.HasProducts )
		{
			this.SetProduct();
		}
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		this.Unsubscribe();
	}

	protected override void Subscribe()
	{
		base.Subscribe();
		if(MonoSingleton<IAPManager>.Instance != null)
		{
			MonoSingleton<IAPManager>.Instance.onFetchProductList += OnFetchProductList;
			MonoSingleton<IAPManager>.Instance.onPurchaseProduct += OnPurchaseProduct;
		}
	}

	protected override void Unsubscribe()
	{
		base.Unsubscribe();
		if ( MonoSingleton<IAPManager>.Instance != null )
		{
			MonoSingleton<IAPManager>.Instance.onFetchProductList -= OnFetchProductList;
			MonoSingleton<IAPManager>.Instance.onPurchaseProduct -= OnPurchaseProduct;
		}
		// Removes the ads listener that SetProduct adds while ads are enabled.
		Prefs.onAdsEnabled -= OnAdsEnabledChanged;
	}

	private void OnFetchProductList(bool success)
	{
		if ( !success )
		{
			return;
		}
		this.SetProduct();
	}

	protected override void SetProduct()
	{
		base.SetProduct();
		InAppProduct[] products = MonoSingleton<IAPManager>.Instance.Products;
		bool isListed = false;
		InAppProduct inAppProduct = new InAppProduct();
		// Linear search by id. On no match, inAppProduct holds the last array element, but it goes
		// unused because the entry is hidden.
		for ( int i = 0; i < products.Length; i++ )
		{
			inAppProduct = products[ i ];
			Data.ProductContent content;
			if ( inAppProduct.ProductId == this._productId && DataStorage.Configuration.TryGetProductAmount( this._productId, out content ) )
			{
				this._content = content;
				isListed = true;
				break;
			}
		}
		if ( !isListed )
		{
			base.gameObject.SetActive( false );
			return;
		}
		base.gameObject.SetActive( true );
		this.OnLanguageUpdate();
		string currencyCode = inAppProduct.CurrencyCode.ToUpper();
		// For example, a price of 0.99 with code usd shows as "0.99 USD".
		this.priceText.text = inAppProduct.Price + " " + currencyCode;
		if ( this.bestSellerObject != null )
		{
			this.bestSellerObject.SetActive( this._content.tag == Data.ProductContent.ESpecialType.Seller );
		}
		if ( this.bestValueObject != null )
		{
			this.bestValueObject.SetActive( this._content.tag == Data.ProductContent.ESpecialType.Value );
		}
		bool adsEnabled = Prefs.GetAdsEnabled();
		// Tagged offers (seller or value) show the ads-removal mark on the left and untagged ones
		// on the right. Either shows only when the content disables ads and ads are still enabled.
		if ( this.disablesAdsLeft != null )
		{
			this.disablesAdsLeft.SetActive( this._content.tag != Data.ProductContent.ESpecialType.None && this._content.disableAds && adsEnabled );
		}
		if ( this.disablesAdsRight != null )
		{
			this.disablesAdsRight.SetActive( this._content.tag == Data.ProductContent.ESpecialType.None && this._content.disableAds && adsEnabled );
		}
		// Listening while ads are on lets OnAdsEnabledChanged hide both marks if ads are turned
		// off later.
		if ( adsEnabled )
		{
			Prefs.onAdsEnabled += OnAdsEnabledChanged;
        }
        
        isAvailable = true;

        if (onAvailabilityChanged != null)
            onAvailabilityChanged.Invoke(isAvailable, this);
	}

	protected override void SetHasBoughtProduct()
	{
		base.SetHasBoughtProduct();
		Prefs.SetHasBoughtProduct( this._productId, true );
	}

	protected override void OnClicked()
	{
		base.OnClicked();
		MonoSingleton<IAPManager>.Instance.BuyProduct( this._productId );
	}

	protected void OnPurchaseProduct(bool success, string productId)
	{
		// Every entry receives every purchase result, so results for other ids are ignored.
		if ( productId != this._productId )
		{
			return;
		}
		base.OnPurchaseProduct( success );
		if ( success )
		{
			this.SetHasBoughtProduct();
			Analytics.LogIapPurchase( productId );
			return;
		}
		// A failed purchase shows the configured error message on the please-wait form.
		var form = MonoSingleton<UIManager>.Instance.GetForm<UIFormPleaseWait>();
		form.ShowKey( this.errorMessageKey, true, false );
	}

	private void OnAdsEnabledChanged(bool enabled)
	{
		if ( !enabled )
		{
			if ( this.disablesAdsLeft != null )
			{
				this.disablesAdsLeft.SetActive( false );
			}
			if ( this.disablesAdsRight != null )
			{
				this.disablesAdsRight.SetActive( false );
			}
		}
	}

	protected override void OnLanguageUpdate()
	{
		base.OnLanguageUpdate();
		// Nothing is titled before SetProduct stores content. A missing translation falls back to
		// the key itself.
		if ( this._content == null )
		{
			return;
		}
		if (this.titleText != null)
		{
			string title;
			if ( !Localization.TryGet( this.titleKey, out title ) )
			{
				title = this.titleKey;
			}
			this.titleText.text = title;
		}
	}

	public override void SetVisibility( bool visible )
	{
		// Acts only for one-time products that were listed, hiding the entry once the purchase is
		// recorded.
		if ( isAvailable && this.onlyBuyableOnce )
		{
			bool hasBoughtProduct = Prefs.GetHasBoughtProduct( this._productId );
			base.gameObject.SetActive( !hasBoughtProduct );
		}
	}
}
