/*
 * Extends the IAP entry to also show the content's energy increase in its own text, optionally
 * after a fixed prefix. The base title is set first. A prefix of "+" with an amount of 5 shows
 * "+5".
 */
using UnityEngine;
using UnityEngine.UI;

public class UIProductIAPEnergyIncrease : UIProductIAP
{
	[SerializeField, Header("Energy increase specific")]
	private Text _energyText;
	[SerializeField]
	private bool _usePrefix;
	[SerializeField]
	private string _prefix = string.Empty;

	protected override void OnLanguageUpdate()
	{
		base.OnLanguageUpdate();
		if ( this._content == null )
		{
			return;
		}
		if ( this._energyText != null )
		{
			if( _usePrefix )
			{
				this._energyText.text = _prefix + this._content.energyIncreaseAmount.ToString();
			}
			else
			{
				this._energyText.text = this._content.energyIncreaseAmount.ToString();
			}
		}
	}
}
