using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Entire UI is handled by this "manager class",
/// which also controls the order, which forms are rendered.
/// </summary>
public class UIManager : MonoSingleton<UIManager> {
	#region Fields...
	[SerializeField]
	[HideInInspector]
	private List<UIForm> forms = new List<UIForm>();

	[HideInInspector]
	[SerializeField]
	private List<UIBookmark> bookmarks = new List<UIBookmark>();
	#endregion

	#region Methods...
	protected override void OnDestroy() {
		base.OnDestroy();
		forms.Clear();
	}

	/// <summary>
	/// Updates this instance.
	/// </summary>
	private void Update() {
		// Handle hardware key response for the closable form.
		if(Input.GetKeyUp(KeyCode.Escape)) {
			UIForm f = GetFirstClosable();
			if(f != null) {
				f.Close();
			}
		}
	}

	/// <summary>
	/// Adds a user interface form to this instance and sorts all known forms based on their sibling indexes.
	/// </summary>
	/// <param name="form">Form.</param>
	public void AddForm(UIForm form) {
		forms.Add(form);
		// Kept sorted by sibling index so render order and lookup order match; the index is read
		// at registration time only.
		forms.Sort((f0, f1) => {
			return f0.transform.GetSiblingIndex().CompareTo(f1.transform.GetSiblingIndex());
		});
	}

	/// <summary>
	/// Gets the first form which equals the specified generic Type.
	/// </summary>
	/// <returns>The form.</returns>
	/// <typeparam name="T">The form Type</typeparam>
	public T GetForm<T>() where T : UIForm {
		// Returns the first match in sibling order, or null when no form of that type is
		// registered.
		for(int i = 0; i < forms.Count; i++) {
			UIForm form = forms[i];
			if(form is T) {
				return (T)form;
			}
		}
		return default(T);
	}

	/// <summary>
	/// Gets the first closable form.
	/// The first one starting from having inserted last.
	/// </summary>
	/// <returns>The first closable.</returns>
	public UIForm GetFirstClosable() {
		// While manager input is disabled, the back key closes nothing.
		if(GetComponent<GraphicRaycaster>().enabled == false) {
			return null;
		}

		Transform t = transform;
		// Searches from the topmost child down; the topmost visible closable form blocks those
		// below it, even when its own input is off.
		for(int i = t.childCount - 1; i >= 0; i--) {
			UIForm f = t.GetChild(i).GetComponent<UIForm>();
			if(f != null && f.IsVisible && f.IsClosable) {
				return (f.IsInputEnabled ? f : null);
			}
		}
		return null;
	}

	/// <summary>
	/// Determines whether the specified generic Type is before all other instances of that same generic Type.
	/// </summary>
	/// <typeparam name="T">The generic Type.</typeparam>
	public bool IsRenderedBefore<T>() where T : UIForm {
		// True when a visible, non-ignored form comes before the first form of type T; false when
		// T is missing.
		bool isBefore = false;
		for(int i = 0; i < forms.Count; i++) {
			UIForm form = forms[i];
			if(form.IgnoreOrderLookup) {
				continue;
			}
			if(form is T) {
				return isBefore;
			}
			// Visibility is only checked for forms before T.
			isBefore |= form.IsVisible;
		}
		return false;
	}

	/// <summary>
	/// Determines whether the specified generic Type is after all other instances of that same generic Type.
	/// </summary>
	/// <typeparam name="T">The generic Type.</typeparam>
	public bool IsRenderedAfter<T>() where T : UIForm {
		bool isAfter = false;
		for(int i = 0; i < forms.Count; i++) {
			UIForm form = forms[i];
			if(form is T) {
				isAfter = true;
				continue;
			}
			// True when any visible, non-ignored form sits after a form of type T.
			if(isAfter && form.IsVisible && !form.IgnoreOrderLookup) {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Pushes the bookmark.
	/// </summary>
	/// <returns>The bookmark.</returns>
	public UIBookmark PushBookmark() {
		// Snapshot of the forms visible right now; the bookmark list works as a stack.
		List<UIForm> l = new List<UIForm>();
		for(int i = 0; i < forms.Count; i++) {
			UIForm f = forms[i];
			if(f.IsVisible) {
				l.Add(f);
			}
		}
		UIBookmark b = new UIBookmark(l.ToArray());
		bookmarks.Add(b);

		return b;
	}

	/// <summary>
	/// Tries to pop a stored bookmark from the history.
	/// </summary>
	/// <returns><c>true</c>, if pop bookmark was tryed, <c>false</c> otherwise.</returns>
	/// <param name="bookmark">Bookmark.</param>
	public bool TryPopBookmark(out UIBookmark bookmark) {
		if(bookmarks.Count != 0) {
			int i = (bookmarks.Count - 1);
			 bookmark = bookmarks[i];
			bookmarks.RemoveAt(i);
			return true;
		}
		// On an empty stack the out value is a default bookmark with a null form array.
		bookmark = new UIBookmark();
		return false;
	}

	/// <summary>
	/// Sets whether this instance is input enabled or not.
	/// </summary>
	/// <param name="enabled">Enable or disable input handling for this instance.</param>
	public void SetInputEnabled(bool enabled) {
		GraphicRaycaster gr = GetComponent<GraphicRaycaster>();
		gr.enabled = enabled;
	}

	/// <summary>
	/// Sets the visibility of all <see cref="UIForm"/>.
	/// </summary>
	/// <param name="visible">If set to <c>true</c> visible.</param>
	public void SetVisibility(bool visible) {
		for(int i = 0; i < forms.Count; i++) {
			forms[i].SetVisibility(visible);
		}
	}
	#endregion
}
