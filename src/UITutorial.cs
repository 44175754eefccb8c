using System.Collections;
using UnityEngine;

/// <summary>
/// A tutorial of the menus, played by UITutorialManager. Play starts its DoTutorial steps and says
/// whether it started; it is playing until the steps end or Stop is called.
/// </summary>
public class UITutorial : MonoBehaviour {
	#region Properties...
	public bool IsPlaying {
		get;
		private set;
	}
	#endregion

	#region Methods...
	/// <summary>
	/// Starts the tutorial. Subclasses check their conditions first and return false to skip it.
	/// </summary>
	public virtual bool Play() {
		IsPlaying = true;
		StartCoroutine(DoRun());
		return true;
	}

	/// <summary>
	/// Ends the tutorial.
	/// </summary>
	public void Stop() {
		IsPlaying = false;
	}

	private IEnumerator DoRun() {
		yield return StartCoroutine(DoTutorial());

		// A tutorial whose steps end without Stop has ended all the same.
		IsPlaying = false;
	}
	#endregion

	#region Events...
	/// <summary>
	/// The tutorial's steps; subclasses run this first and then their own.
	/// </summary>
	protected virtual IEnumerator DoTutorial() {
		yield break;
	}
	#endregion
}
