/*
 * Extends the IAP entry so the title leads with the content's soft-currency amount, overwriting
 * the base title. An amount of 500 with title Coins shows 500 and Coins on two lines when
 * linebreakInText is set, or "500 Coins" otherwise.
 */
using UnityEngine;

public class UIProductIAPCoins : UIProductIAP
{
	[Header("Formatting"), SerializeField]
	protected bool linebreakInText = true;

	protected override void OnLanguageUpdate()
	{
		base.OnLanguageUpdate();
		if ( this._content == null )
		{
			return;
		}
		string title;
		if ( !Localization.TryGet( this.titleKey, out title ) )
		{
			title = this.titleKey;
		}
		if ( this.linebreakInText )
		{
			this.titleText.text = string.Format( "{0}\n{1}", this._content.currencySoftAmount, title );
			return;
		}
		this.titleText.text = string.Format( "{0} {1}", this._content.currencySoftAmount, title );
	}
}
