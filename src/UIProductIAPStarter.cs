/*
 * Extends the coins entry with one text per consumable in the product content. Each text shows the
 * amount and the localized name, on one or two lines as linebreakInText sets.
 */
using System;
using UnityEngine;

public class UIProductIAPStarter : UIProductIAPCoins
{
	[SerializeField, Header("Consumable")]
	private UnityEngine.UI.Text[] consumableTexts;

	protected override void OnLanguageUpdate()
	{
		base.OnLanguageUpdate();
		if ( this._content == null )
		{
			return;
		}
		Data.ConsumableContent[] consumables = this._content.consumables;
		// consumableTexts is indexed in step with the content's consumables, so it needs at least
		// as many entries. The uppercased consumable Name is the lookup key and is shown as is
		// when untranslated.
		for ( int i = 0; i < consumables.Length; i++ )
		{
			Data.ConsumableContent consumableContent = consumables[ i ];
			string nameKey = DataStorage.Consumables.Get( consumableContent.consumableId ).Name.ToUpper();
			string localizedName;
			if ( !Localization.TryGet( nameKey, out localizedName ) )
			{
				localizedName = nameKey;
			}
			if ( this.linebreakInText )
			{
				this.consumableTexts[ i ].text = string.Format( "{0}\n{1}", this._content.consumables[ i ].consumableAmount, localizedName );
			}
			else
			{
				this.consumableTexts[ i ].text = string.Format( "{0} {1}", this._content.consumables[ i ].consumableAmount, localizedName );
			}
		}
	}
}
