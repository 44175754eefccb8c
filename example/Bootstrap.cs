using System;
using UnityEngine;

namespace Example
{
	/// <summary>
	/// Stands for a scene's own start-up script, which is not among the game's files: at Start it
	/// makes the calls that script would make.
	/// </summary>
	public class Bootstrap : MonoBehaviour
	{
		public Action onStart;

		private void Start()
		{
			if (onStart != null)
			{
				onStart();
			}
		}
	}
}
