/*
 * Shows one gift sent by a friend, with the sender's picture, a localized caption and a chest
 * preview, and handles claiming it. SetProduct fills the entry from the gift's configured item and
 * the friend list. SetVisible and SetInvisible load and free the picture as the entry comes into
 * or leaves view. A click sends a collect request to the gift reward service, and OnCollected
 * hears every reply but grants items only for its own gift id. On success a coroutine opens the
 * chest, fades the entry and shrinks its layout width so neighbours slide over, then destroys it
 * and reports it unavailable.
 */
using System;
using System.Collections;
using Extensions;
using UnityEngine;
using UnityEngine.UI;

public class UIProductSocialGiftClaim : UIProduct
{
	[Header("UI Elements")]
	[SerializeField]
	private Image profilePicture;

	[SerializeField]
	private Sprite defaultPicture;

	[SerializeField]
	private Text receivedGiftText;

	[SerializeField]
	private UIChest present;

	[SerializeField]
	private UIButtonBehaviour buttonBehaviour;

	[SerializeField]
	private RectTransform _rtTransform;

	[Header("Animation"), SerializeField]
	private UICanvasGroupModifier canvasGroupModifier;

	[SerializeField]
	private AnimationCurve widthAnimationCurve;

	[SerializeField]
	private LayoutElement claimLayoutElement;

	[SerializeField]
	private LayoutElement leftPaddingElement;
	
	[SerializeField]
	private LayoutElement rightPaddingElement;

	[SerializeField]
	private float unitSize = 1f;

	[SerializeField]
	private float widthScaleDuration = 1f;

	[PALocalization, SerializeField, Header("Localization")]
	private string recievedGiftKey;

	/// <summary>
	/// Set on a successful collect; once set, clicks send no further collect requests.
	/// </summary>
	private bool _isClaimed;
	private GiftProduct _gift;
	/// <summary>
	/// True when the friend's texture was already present as the gift was set. SetInvisible then
	/// frees only the sprite and does not dispose the friend.
	/// </summary>
	private bool _imageLoadedInMap;

	/// <summary>
	/// Raised after each collect request sent from a click.
	/// </summary>
	public Action onGiftCollecting;

	public RectTransform RtTransform
	{
		get
		{
			return this._rtTransform;
		}
	}

	public bool IsClaimed
	{
		get
		{
			return this._isClaimed;
		}
	}

	public GiftProduct Gift
	{
		get
		{
			return this._gift;
		}
	}

	public bool ImageLoadedInMap
	{
		get
		{
			return this._imageLoadedInMap;
		}
		set
		{
			this._imageLoadedInMap = value;
		}
	}

	protected override void Awake()
	{
		base.Awake();
		this.Subscribe();
		this.buttonBehaviour.onClicked += this.OnButtonBehaviourClicked;
	}

	private void Start()
	{
		this._content = new Data.ProductContent();
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		// Sprites built from friend textures belong to this entry and are destroyed with it; the
		// shared default sprite is left alone.
		if ( this.profilePicture.sprite != null && this.profilePicture.sprite != this.defaultPicture)
		{
			UnityEngine.Object.Destroy( this.profilePicture.sprite );
		}
		this.Unsubscribe();
	}

	private void Update()
	{
		// Whenever the sprite has been cleared, for example by SetInvisible, the next frame
		// rebuilds it from the sender's texture or the default picture.
		if ( this.profilePicture.sprite != null )
		{
			return;
		}
		Friends.Friend friend = MonoSingleton<Friends>.Instance.List.GetFriend( this._gift.From );
		this.SetSprite( friend );
	}

	public void SetProduct(GiftProduct content)
	{
		this._gift = content;
		// Amounts come from the configured gift item looked up by ItemId; hard currency is not set
		// here.
		Data.DailyProduct gift = DataStorage.Configuration.GetGift( this._gift.ItemId );
		this._content = new Data.ProductContent();
		this._content.currencySoftAmount = gift.GetSoftCurrency();
		this._content.energyAmount = gift.GetEnergy();
		Data.DailyConsumable consumable = gift.GetConsumable();
		if ( this.present != null )
		{
			// Only the first configured consumable is passed to the chest. With none, -1 for id
			// and amount and an empty name are passed.
			if ( gift.Consumables.Length > 0 )
			{
				Data.Consumable consumableDefinition = DataStorage.Consumables.Get( gift.Consumables[ 0 ].Id );
				this.present.Setup( this._content.currencySoftAmount, this._content.currencyHardAmount, this._content.energyAmount, consumableDefinition.Id, consumable.GetAmount(), consumableDefinition.Name );
			}
			else
			{
				this.present.Setup( this._content.currencySoftAmount, this._content.currencyHardAmount, this._content.energyAmount, -1, -1, string.Empty );
			}
		}
		this.SetDescription();
		Friends.Friend friend = MonoSingleton<Friends>.Instance.List.GetFriend( this._gift.From );
		if ( friend != null && friend.Texture != null )
		{
			this._imageLoadedInMap = true;
		}
		this.SetSprite( friend );
	}

	public void SetVisible()
	{
		Friends.Friend friend = MonoSingleton<Friends>.Instance.List.GetFriend( this._gift.From );
		// Acts only when a sprite exists and its texture differs from the friend's. The image load
		// is requested if the friend has no texture yet. SetSprite then shows the friend's texture
		// if present, otherwise the default picture.
		if ( friend != null && this.profilePicture.sprite != null && this.profilePicture.sprite.texture != friend.Texture )
		{
			if ( friend.Texture == null )
			{
				friend.LoadImage();
			}
			this.SetSprite( friend );
		}
	}

	public void SetInvisible()
	{
		// The default sprite is never destroyed. The sprite is detached from the Image before
		// Destroy, so the Image no longer refers to it.
		if ( this.profilePicture.sprite != null && this.profilePicture.sprite != this.defaultPicture )
		{
			Sprite sprite = profilePicture.sprite;
			profilePicture.sprite = null;
			UnityEngine.Object.Destroy( sprite );
			// A friend whose texture was already loaded when the gift was set is kept; otherwise
			// the friend is disposed along with the picture.
			if ( this._imageLoadedInMap )
			{
				return;
			}
			Friends.Friend friend = MonoSingleton<Friends>.Instance.List.GetFriend( this._gift.From );
			friend.Dispose();
		}
	}

	protected override void Subscribe()
	{
		base.Subscribe();
		if ( MonoSingleton<GiftReward>.Instance != null )
		{
			MonoSingleton<GiftReward>.Instance.onCollected += this.OnCollected;
		}
		Localization.AddListener( new Localization.OnLanguageUpdated( this.OnLanguageUpdated ) );
	}

	protected override void Unsubscribe()
	{
		base.Unsubscribe();
		if ( MonoSingleton<GiftReward>.Instance != null )
		{
			MonoSingleton<GiftReward>.Instance.onCollected -= this.OnCollected;
		}
		Localization.RemoveListener( new Localization.OnLanguageUpdated( this.OnLanguageUpdated ) );
	}

	private void OnLanguageUpdated()
	{
		this.SetDescription();
	}

	private void SetDescription()
	{
		// Nothing to describe until SetProduct assigns a gift. A missing translation falls back to
		// the raw key.
		if ( this._gift == null )
		{
			return;
		}
		string description = string.Empty;
		if ( !Localization.TryGet( this.recievedGiftKey, out description ) )
		{
			description = this.recievedGiftKey;
		}
		Friends.Friend friend = MonoSingleton<Friends>.Instance.List.GetFriend( this._gift.From );
		if ( friend != null )
		{
			// Without "$1" in the description only the friend's name is shown; the label is set only
			// when the friend is found.
			if ( description.Contains( "$1" ) )
			{
				description = description.Replace( "$1", friend.Name );
			}
			else
			{
				description = friend.Name;
			}
			// The caption is uppercased, so "sent by $1" shows as "SENT BY " followed by the
			// uppercased friend name.
			this.receivedGiftText.text = description.ToUpper();
		}
	}

	private void SetSprite(Friends.Friend friend)
	{
		if ( friend != null && friend.Texture != null )
		{
			this.SetPicture( friend.Texture );
			return;
		}
		this.profilePicture.sprite = this.defaultPicture;
	}

	private void SetPicture(Texture2D texture)
	{
		if ( texture != null )
		{
			Vector2 scale = Vector2.one;
			Vector4 textureOffset = Vector4.zero;
			// CreateSquare returns a sprite together with a scale and an offset. These are applied
			// to the picture's RectTransform, with the offset's x and y as its local position.
			Sprite sprite = SpriteUtility.CreateSquare( texture, this.unitSize, out textureOffset, out scale );
			this.profilePicture.sprite = sprite;
			RectTransform rectTransform = profilePicture.GetComponent<RectTransform>();
			rectTransform.localScale = new Vector3( scale.x, scale.y, 1f );
			rectTransform.localPosition = new Vector3( textureOffset.x, textureOffset.y, 0f );
			return;
		}
		this.profilePicture.sprite = this.defaultPicture;
	}

	private void OnCollected(GiftReward.ERespons respons, long id)
	{
		// Every entry hears every collect reply, so only its own gift id is handled.
		if ( id != this._gift.Id )
		{
			return;
		}
		if ( respons == GiftReward.ERespons.Success )
		{
			this._isClaimed = true;
			// Rewards are taken from the gift's product, not from _content.
			Prefs.AddSoftCurrency( this._gift.Product.GetSoftCurrency() );
			MonoSingleton<Energy>.Instance.AddEnergy( this._gift.Product.GetEnergy(), false );
			foreach ( Data.DailyConsumable consumable in this._gift.Product.Consumables )
			{
				Prefs.AddInventoryItem( consumable.Id, consumable.GetAmount() );
			}
		}
		else if ( respons == GiftReward.ERespons.AlreadyCollected )
		{
			// An already-collected gift is reported unavailable and its entry destroyed without
			// the claim animation, since OnPurchaseProduct then receives false.
			if (onAvailabilityChanged != null)
				onAvailabilityChanged.Invoke(false, this);

			UnityEngine.Object.Destroy( base.gameObject );
		}
		// Any response other than success reaches the base as a failed purchase.
		this.OnPurchaseProduct( respons == GiftReward.ERespons.Success );
	}

	protected override void OnClicked()
	{
		base.OnClicked();
		if ( !this._isClaimed )
		{
			// Locking the button keeps a second tap from sending another Collect for the same gift
			// while the reply is pending.
			this.buttonBehaviour.interactable = false;
			MonoSingleton<GiftReward>.Instance.Collect( this._gift.Id );

			if (onGiftCollecting != null)
				onGiftCollecting.Invoke();
		}
	}

	private void OnButtonBehaviourClicked( object[] objs )
	{
		this.OnClicked();
	}

	protected override void OnPurchaseProduct(bool success)
	{
		base.OnPurchaseProduct( success );
		if ( success )
		{
			// Only a successful collect plays the claim sequence.
			StartCoroutine( DoGiftClaimed() );
		}
	}

	private IEnumerator DoGiftClaimed()
	{
		this.present.Open( false );
		// Waits for the chest's open delay in scaled game time, then for the fade to finish.
		yield return new WaitForSeconds( this.present.OpenDelay );
		if ( this.canvasGroupModifier != null )
		{
			this.canvasGroupModifier.Go( false );
			while ( this.canvasGroupModifier.IsAnimating )
			{
				yield return null;
			}
		}
		//Start resize animation
		if ( claimLayoutElement != null ) 
		{
			// When the claim element is set, both padding elements must be set too; all three
			// shrink to zero together.
			float progress = 0f;

			float claimInitialWidth = claimLayoutElement.preferredWidth;
			float leftInitialWidth = leftPaddingElement.preferredWidth;
			float rightInitialWidth = rightPaddingElement.preferredWidth;

			// Clearing minWidth lets the layout shrink the element below its previous minimum.
			claimLayoutElement.minWidth = 0f;
			while (progress <= 1f) 
			{
				// With a duration of 0.5 seconds at 60 frames per second, progress grows by about
				// 0.033 per frame and the loop ends after about 30 frames. The curve maps progress
				// to the lerp factor.
				progress += Time.deltaTime / widthScaleDuration;

				float value = widthAnimationCurve.Evaluate( progress );

				//Set this element and padding to resize so that the other buttons smoothly move along
				claimLayoutElement.preferredWidth = Mathf.Lerp( claimInitialWidth, 0, value );
				leftPaddingElement.preferredWidth = Mathf.Lerp( leftInitialWidth, 0, value );
				rightPaddingElement.preferredWidth = Mathf.Lerp( rightInitialWidth, 0, value );

				yield return null;
			}
		}
		// Frees the built picture before the entry goes away.
		this.SetInvisible();
		if ( MonoSingleton<Analytics>.Instance != null )
		{
			Analytics.LogSocailGiftClaimed();
		}
		// No yield follows, so the lines below still run after the object is deactivated; Destroy
		// takes effect at the end of the frame.
		base.gameObject.SetActive( false );
		UnityEngine.Object.Destroy( base.gameObject );

        if (onAvailabilityChanged != null)
            onAvailabilityChanged.Invoke(false, this);
	}
}
