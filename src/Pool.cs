using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Object pools keyed by the int hash code of their template (MonoPoolable.SetHashCode). Copies
/// are made up front, live beside the template (same parent) and stay inactive until Get. A pool
/// whose template has been destroyed (its level or scene is gone) is dropped, so the next Has is
/// false and the pool can be created again.
/// </summary>
public static class Pool
{
	private class Entry
	{
		public MonoPoolable template;
		public bool isExpandable;
		public readonly List<MonoPoolable> available = new List<MonoPoolable>();
		public readonly List<MonoPoolable> used = new List<MonoPoolable>();
	}

	private static readonly Dictionary<int, Entry> pools = new Dictionary<int, Entry>();

	public static bool Has(int hashCode)
	{
		Prune();
		return pools.ContainsKey(hashCode);
	}

	/// <summary>
	/// Makes count copies of the template; the template itself is never handed out. An expandable
	/// pool makes another copy when it runs empty, otherwise Get returns null. Creating a pool that
	/// exists adds the copies to it.
	/// </summary>
	public static void Create(MonoPoolable template, int count, bool isExpandable)
	{
		Prune();

		Entry entry;
		if (!pools.TryGetValue(template.PoolHashCode, out entry))
		{
			entry = new Entry();
			entry.template = template;
			pools.Add(template.PoolHashCode, entry);
		}
		entry.isExpandable = isExpandable;

		for (int i = 0; i < count; i++)
		{
			entry.available.Add(CreateCopy(entry));
		}
	}

	/// <summary>
	/// Activates a free object and runs its OnPostPoolUsed; null when the pool does not exist or is
	/// empty and not expandable.
	/// </summary>
	public static IPoolable Get(int hashCode)
	{
		Prune();

		Entry entry;
		if (!pools.TryGetValue(hashCode, out entry))
		{
			return null;
		}

		MonoPoolable item;
		if (entry.available.Count > 0)
		{
			item = entry.available[entry.available.Count - 1];
			entry.available.RemoveAt(entry.available.Count - 1);
		}
		else if (entry.isExpandable)
		{
			item = CreateCopy(entry);
		}
		else
		{
			return null;
		}

		entry.used.Add(item);
		item.IsPersistent = false;
		item.gameObject.SetActive(true);
		item.PostPoolUsed();
		return item;
	}

	/// <summary>
	/// Every object in use, in all pools, that is a T.
	/// </summary>
	public static T[] GetAllUsed<T>()
	{
		Prune();

		List<T> result = new List<T>();
		foreach (Entry entry in pools.Values)
		{
			for (int i = 0; i < entry.used.Count; i++)
			{
				if (entry.used[i] is T item)
				{
					result.Add(item);
				}
			}
		}
		return result.ToArray();
	}

	/// <summary>
	/// Puts an object in use back: OnPostPoolReturned runs, then it is deactivated. An object that
	/// is not in use is left alone.
	/// </summary>
	public static void Return(IPoolable obj)
	{
		MonoPoolable item = obj as MonoPoolable;
		if (item == null)
		{
			return;
		}

		Entry entry;
		if (!pools.TryGetValue(item.PoolHashCode, out entry) || !entry.used.Remove(item))
		{
			return;
		}

		entry.available.Add(item);
		item.PostPoolReturned();
		item.IsPersistent = false;
		item.gameObject.SetActive(false);
	}

	/// <summary>
	/// Returns every object in use; persistent ones only when includePersistent is set.
	/// </summary>
	public static void ReturnAll(bool includePersistent)
	{
		Prune();

		List<MonoPoolable> items = new List<MonoPoolable>();
		foreach (Entry entry in pools.Values)
		{
			for (int i = 0; i < entry.used.Count; i++)
			{
				if (includePersistent || !entry.used[i].IsPersistent)
				{
					items.Add(entry.used[i]);
				}
			}
		}

		for (int i = 0; i < items.Count; i++)
		{
			Return(items[i]);
		}
	}

	private static MonoPoolable CreateCopy(Entry entry)
	{
		GameObject obj = Object.Instantiate(entry.template.gameObject);
		obj.name = entry.template.name;
		obj.transform.parent = entry.template.transform.parent;

		MonoPoolable item = obj.GetComponent<MonoPoolable>();
		item.PostPoolCreate(entry.template);
		obj.SetActive(false);
		return item;
	}

	private static void Prune()
	{
		List<int> gone = null;
		foreach (KeyValuePair<int, Entry> pair in pools)
		{
			Entry entry = pair.Value;
			if (entry.template == null)
			{
				if (gone == null)
				{
					gone = new List<int>();
				}
				gone.Add(pair.Key);
				continue;
			}

			entry.available.RemoveAll(item => item == null);
			entry.used.RemoveAll(item => item == null);
		}

		if (gone == null)
		{
			return;
		}
		for (int i = 0; i < gone.Count; i++)
		{
			pools.Remove(gone[i]);
		}
	}
}
