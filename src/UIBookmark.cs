using UnityEngine;

/// <summary>
/// Simple struct to keep track of an amount of <see cref="UIForm"/> instances.
/// </summary>
[System.Serializable]
public struct UIBookmark {
	#region Fields...
	/// <summary>
	/// Holds whatever array it was given; a default-constructed bookmark has a null array and
	/// SetVisibility on it would throw.
	/// </summary>
	private UIForm[] forms;
	#endregion

	#region Constructors...
	/// <summary>
	/// Initializes a new instance of the <see cref="UIBookmark"/> struct.
	/// </summary>
	/// <param name="forms">Forms.</param>
	public UIBookmark(UIForm[] forms) {
		this.forms = forms;
	}
	#endregion

	#region Methods...
	/// <summary>
	/// Sets the visibility of all the <see cref="UIForm"/> instance in this instance.
	/// </summary>
	/// <param name="visible">If set to <c>true</c> visible.</param>
	public void SetVisibility(bool visible) {
		// Forms are shown or hidden in the stored order, each through its own transition.
		for(int i = 0; i < forms.Length; i++) {
			forms[i].SetVisibility(visible);
		}
	}
	#endregion
}
