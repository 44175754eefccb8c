using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Challenge (Special Stage) target screen for
/// the <see href="GMTargets">GMTargets</see> game mode.
/// This form is here to display the number of throws the
/// player has.
/// </summary>
public class UIFormGMTargets : UIForm
{
	[Header("Throw Counter")]
	[SerializeField] private Text throwsText = default;

	//	PUBLIC METHODS --------------------------------------------------------
	public void Setup(GMCTargets targets)
	{
		throwsText.text = targets.ThrowsRemaining.ToString();
		// The handler is added on every Setup call and never removed, so calling it again for the
		// same targets subscribes the handler twice.
		targets.throwUsed += OnThrowUsed;
	}
	
	//	CALLBACKS -------------------------------------------------------------
	private void OnThrowUsed(int throwsLeft)
	{
		throwsText.text = throwsLeft.ToString();
	}
}
