using System.Collections;

/// <summary>
/// Plays the menu tutorials below it one at a time, in their order, when it starts: each is asked
/// to play, and the next one is asked only once it has ended.
/// </summary>
public class UITutorialManager : MonoSingleton<UITutorialManager> {
	#region Fields...
	private UITutorial[] tutorials = new UITutorial[0];
	#endregion

	#region Methods...
	private void Start() {
		tutorials = GetComponentsInChildren<UITutorial>();
		StartCoroutine(DoPlayAll());
	}

	/// <summary>
	/// True while one of its tutorials is playing.
	/// </summary>
	public bool IsPlaying() {
		for(int i = 0; i < tutorials.Length; i++) {
			if(tutorials[i].IsPlaying) {
				return true;
			}
		}
		return false;
	}

	private IEnumerator DoPlayAll() {
		for(int i = 0; i < tutorials.Length; i++) {
			UITutorial tutorial = tutorials[i];
			if(!tutorial.Play()) {
				continue;
			}

			while(tutorial.IsPlaying) {
				yield return null;
			}
		}
	}
	#endregion
}
