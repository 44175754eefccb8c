using System;
using UnityEngine;

/// <summary>
/// The server's answer to a level leaderboard request: the best entries of that level.
/// </summary>
[Serializable]
public class WebDataLevelGet
{
	[SerializeField]
	private Entry[] entries = new Entry[0];

	public WebDataLevelGet(Entry[] entries)
	{
		this.entries = entries;
	}

	public Entry[] Entries
	{
		get { return entries; }
	}

	/// <summary>
	/// One row of a level leaderboard. A class, not a struct: Leaderboard changes rows through
	/// local references and keeps them in saved prefs.
	/// </summary>
	[Serializable]
	public class Entry
	{
		[SerializeField]
		private long id;
		[SerializeField]
		private string name;
		[SerializeField]
		private string image;
		[SerializeField]
		private int points;
		[SerializeField]
		private int position;

		public Entry(long id, string name, string image, int points)
		{
			this.id = id;
			this.name = name;
			this.image = image;
			this.points = points;
		}

		public long Id
		{
			get { return id; }
		}

		public string Name
		{
			get { return name; }
		}

		public int Points
		{
			get { return points; }
		}

		public void SetName(string name)
		{
			this.name = name;
		}

		public void SetPoints(int points)
		{
			this.points = points;
		}

		public void SetPosition(int position)
		{
			this.position = position;
		}
	}
}
