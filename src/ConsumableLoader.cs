using System.Collections;
using UnityEngine;

/// <summary>
/// Prepares the consumables of a level: at load, the Setup of every enabled and unlocked
/// consumable, then their PostSetup, one at a time as coroutines on this object, each waited for
/// while it reports IsLoading. Assets the consumables make are parented under this object.
/// </summary>
public class ConsumableLoader : MonoBehaviour
{
	private Data.Consumable[] consumables = new Data.Consumable[0];

	public IEnumerator Load()
	{
		consumables = DataStorage.Consumables.GetAvailable(false);

		for (int i = 0; i < consumables.Length; i++)
		{
			Data.Consumable consumable = consumables[i];
			yield return StartCoroutine(consumable.Setup(this));
			while (consumable.IsLoading)
			{
				yield return null;
			}
		}

		for (int i = 0; i < consumables.Length; i++)
		{
			Data.Consumable consumable = consumables[i];
			yield return StartCoroutine(consumable.PostSetup(this));
			while (consumable.IsLoading)
			{
				yield return null;
			}
		}
	}

	/// <summary>
	/// The level restarts: every loaded consumable ends its effect.
	/// </summary>
	public void Restart()
	{
		for (int i = 0; i < consumables.Length; i++)
		{
			consumables[i].Restart();
		}
	}

	/// <summary>
	/// The level is unloaded: every loaded consumable is cleared and forgotten.
	/// </summary>
	public void Clear()
	{
		for (int i = 0; i < consumables.Length; i++)
		{
			consumables[i].Clear();
		}
		consumables = new Data.Consumable[0];
	}
}
