using UnityEngine;

/// <summary>
/// Play or replay button that can cost one energy. Set shows whether the level needs energy and
/// whether the player has any; Use plays the animation of spending it, Refill shows energy as
/// available again. The click relay is UIButton's.
/// </summary>
public class UIButtonEnergy : UIButton
{
	// The energy cost badge, shown only when the level requires energy.
	[Header("Energy")]
	[SerializeField] private GameObject energyObj = null;
	[SerializeField] private GameObject hasEnergyObj = null;
	[SerializeField] private GameObject noEnergyObj = null;

	[Header("Animation")]
	[SerializeField] private UIModifier useModifier = null;
	[SerializeField] private UIModifier refillModifier = null;

	private bool requiresEnergy;
	private bool hasEnergy;

	public void Set(bool requiresEnergy, bool hasEnergy)
	{
		this.requiresEnergy = requiresEnergy;
		this.hasEnergy = hasEnergy;

		if (useModifier != null)
		{
			useModifier.Reset();
		}
		if (refillModifier != null)
		{
			refillModifier.Reset();
		}
		Refresh();
	}

	/// <summary>
	/// Plays the spending of one energy; the caller has already spent it.
	/// </summary>
	public void Use()
	{
		if (useModifier != null)
		{
			useModifier.Reset();
			useModifier.Go();
		}
	}

	/// <summary>
	/// Energy is available again; the refill animation plays only when the button showed none.
	/// </summary>
	public void Refill()
	{
		bool hadEnergy = hasEnergy;
		hasEnergy = true;
		Refresh();

		if (!hadEnergy && requiresEnergy && refillModifier != null)
		{
			refillModifier.Reset();
			refillModifier.Go();
		}
	}

	public bool IsAnimating()
	{
		return (useModifier != null && useModifier.IsAnimating)
			|| (refillModifier != null && refillModifier.IsAnimating);
	}

	private void Refresh()
	{
		if (energyObj != null)
		{
			energyObj.SetActive(requiresEnergy);
		}
		if (hasEnergyObj != null)
		{
			hasEnergyObj.SetActive(requiresEnergy && hasEnergy);
		}
		if (noEnergyObj != null)
		{
			noEnergyObj.SetActive(requiresEnergy && !hasEnergy);
		}
	}
}
