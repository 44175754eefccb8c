using UnityEngine;
using UnityEngine.Serialization;

/// <summary>
/// General purpose form base, which handles the basic logic for opening and closing and holding of <see cref="UIModifier"/> and <see cref="VModifier"/> array.
/// </summary>
public class UIForm : MonoBehaviour {
	#region Structs...
	/// <summary>
	/// Very simple UI modifier struct which makes life easier than in the old days.
	/// </summary>
	[System.Serializable]
	public struct VModifier {
		#region Fields...
		public bool isReverse;
		public UIModifier modifier;
		#endregion

		#region Properties...
		/// <summary>
		/// Gets the delay left in seconds.
		/// </summary>
		/// <value>The delay left in seconds.</value>
		public float DelayLeft {
			get {
				return (modifier != null ? modifier.DelayLeft : 0f);
			}
		}

		/// <summary>
		/// Gets the duration in seconds.
		/// </summary>
		/// <value>The duration in seconds.</value>
		public float Duration {
			get {
				return (modifier != null ? modifier.Duration : 0f);
			}
		}
		#endregion

		#region Methods...
		/// <summary>
		/// Play this V-modifier with the specified immediate boolean value.
		/// </summary>
		/// <param name="isImmediate">Enable or disable using the initial value of the transform component.</param>
		public void Go(bool isImmediate) {
			// Reset first so every run starts from the modifier's start pose, even if the previous
			// run was interrupted.
			modifier.Reset(isReverse);
			modifier.Go(isReverse, isImmediate);
		}
		#endregion
	}
	#endregion

	#region Fields...
	/// <summary>
	/// Number of show or hide modifiers still running; the form finishes its transition when this
	/// drops back to zero.
	/// </summary>
	private int modifiersAnimating = 0;

	[SerializeField]
	[Header("Options")]
	private bool _isVisible = true;
	[SerializeField]
	private bool _isInputEnabled = true;
	[SerializeField]
	private bool _ignoreOrderLookup;
	[SerializeField]
	private bool _isClosable;

	[SerializeField]
	[Header("Audio")]
	protected EAudioClip audioOpen;
	[SerializeField]
	protected EAudioClip audioClose;

	[SerializeField]
	[Header("Transition modifiers")]
	[FormerlySerializedAs("showModifiers")]
	protected VModifier[] _showModifiers = new VModifier[0];
	[SerializeField]
	[FormerlySerializedAs("hideModifiers")]
	protected VModifier[] _hideModifiers = new VModifier[0];
	#endregion

	#region Properties...
	/// <summary>
	/// Gets if this form is currently visible to the player.
	/// </summary>
	/// <value><c>true</c> if this form is visible; otherwise, <c>false</c>.</value>
	public bool IsVisible {
		get {
			// Counts as visible while its object is still active, so a form fading out stays
			// visible until the hide animation deactivates it.
			return (_isVisible || gameObject.activeSelf);
		}
	}

	/// <summary>
	/// Gets a value indicating whether this is input enabled.
	/// </summary>
	/// <value><c>true</c> if is input enabled; otherwise, <c>false</c>.</value>
	public bool IsInputEnabled {
		get {
			return _isInputEnabled;
		}
	}

	/// <summary>
	/// Gets if we should ignore this form when looking up which forms are placed before and after a specific <see cref="UIForm"/>.
	/// </summary>
	/// <value><c>true</c> if ignore order lookup; otherwise, <c>false</c>.</value>
	public bool IgnoreOrderLookup {
		get {
			return _ignoreOrderLookup;
		}
	}

	/// <summary>
	/// Gets if this form is closable by the UI system.
	/// This is used when determening the response for a hardware key, such as 'Esc' for Standalone and Editor.
	/// </summary>
	/// <value><c>true</c> if this instance is closable; otherwise, <c>false</c>.</value>
	public bool IsClosable {
		get {
			return _isClosable;
		}
	}

	/// <summary>
	/// Gets the show modifiers.
	/// </summary>
	/// <value>The show modifiers.</value>
	public VModifier[] ShowModifiers {
		get {
			return _showModifiers;
		}
	}

	/// <summary>
	/// Gets the hide modifiers.
	/// </summary>
	/// <value>The hide modifiers.</value>
	public VModifier[] HideModifiers {
		get {
			return _hideModifiers;
		}
	}
	#endregion

	#region Methods...
	/// <summary>
	/// Raises the awake event.
	/// </summary>
	protected virtual void Awake() {
		// Registered in Awake so the manager knows the form before any Start calls Show or Hide.
		MonoSingleton<UIManager>.Instance.AddForm(this);
	}

	/// <summary>
	/// Raises the start event.
	/// </summary>
	protected virtual void Start() {
		if(!_isVisible) {
			// Forms that start hidden snap closed with no animation or sound at scene start.
			SetVisibility(false, true);
		}
	}

	/// <summary>
	/// Raises the destroy event.
	/// </summary>
	protected virtual void OnDestroy() {
		// Clears completion callbacks so a modifier that outlives this form cannot call back into
		// it.
		for(int i = 0; i < _showModifiers.Length; i++) {
			VModifier vm = _showModifiers[i];
			if(vm.modifier != null) {
				vm.modifier.onComplete = null;
			}
		}

		for(int i = 0; i < _hideModifiers.Length; i++) {
			VModifier vm = _hideModifiers[i];
			if(vm.modifier != null) {
				vm.modifier.onComplete = null;
			}
		}
	}

	/// <summary>
	/// Sets whether this instance is input enabled or not.
	/// </summary>
	/// <param name="enabled">Enable or disable input handling for this instance.</param>
	/// <param name="disableButtonFade">Disables or enables button fading.</param>
	public virtual void SetInputEnabled(bool enabled, bool disableButtonFade = false) {
		_isInputEnabled = enabled;
	}

	/// <summary>
	/// Handles the visual logic for showing this instance.
	/// </summary>
	/// <param name="immediately">Use the initial RectTransform values if disabled (like in most cases).</param>
	protected virtual void Show(bool immediately) {
		// With no modifiers the form appears at once and accepts input straight away.
		if(_showModifiers.Length == 0) {
			SetInputEnabled(true);
			gameObject.SetActive(true);
		} else {
			if(immediately) {
				for(int i = 0; i < _showModifiers.Length; i++) {
					_showModifiers[i].Go(true);
				}
				SetInputEnabled(true);
				gameObject.SetActive(true);
				return;
			}

			// Activated before starting modifiers, otherwise their objects would not animate.
			gameObject.SetActive(true);

			// Input stays off until OnAnimationCompleted; only active modifiers are counted,
			// because inactive ones never report completion.
			modifiersAnimating = 0;
			for(int i = 0; i < _showModifiers.Length; i++) {
				VModifier vm = _showModifiers[i];

				if(vm.modifier.gameObject.activeSelf) {
					modifiersAnimating++;
					vm.modifier.onComplete = OnModifierComplete;
					vm.Go(false);
				}
			}

			if(audioOpen != 0 && MonoSingleton<UIAudioController>.Instance != null) {
				MonoSingleton<UIAudioController>.Instance.PlaySfx(audioOpen);
			}
		}
	}

	/// <summary>
	/// Handles the visual logic for hiding this instance.
	/// </summary>
	/// <param name="immediately">Use the initial RectTransform values if disabled (like in most cases).</param>
	protected virtual void Hide(bool immediately = false) {
		// Input is cut first so the form cannot be used while it is closing.
		SetInputEnabled(false);

		if(_hideModifiers.Length == 0) {
			gameObject.SetActive(false);
		} else if(immediately) {
			for(int i = 0; i < _hideModifiers.Length; i++) {
				_hideModifiers[i].Go(true);
			}
			gameObject.SetActive(false);
		} else {
			// When no hide modifier is active the count stays at zero and the form stays active,
			// since nothing calls OnAnimationCompleted.
			modifiersAnimating = 0;
			for(int i = 0; i < _hideModifiers.Length; i++) {
				VModifier vm = _hideModifiers[i];
				if(vm.modifier.gameObject.activeSelf) {
					modifiersAnimating++;
					vm.modifier.onComplete = OnModifierComplete;
					vm.Go(false);
				}
			}

			if(audioClose != 0 && MonoSingleton<UIAudioController>.Instance != null) {
				MonoSingleton<UIAudioController>.Instance.PlaySfx(audioClose);
			}
		}
	}

	/// <summary>
	/// Gets if this UI form is currently in an animation state.
	/// </summary>
	/// <returns><c>true</c> if this instance is animating; otherwise, <c>false</c>.</returns>
	public bool IsAnimating() {
		for(int i = 0; i < _showModifiers.Length; i++) {
			if(_showModifiers[i].modifier.IsAnimating) {
				return true;
			}
		}

		for(int i = 0; i < _hideModifiers.Length; i++) {
			if(_hideModifiers[i].modifier.IsAnimating) {
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Close this instance immediately.
	/// </summary>
	public virtual void Close() {
		SetVisibility(false);
	}

	/// <summary>
	/// Sets visibility to either visible or not for the specified visual and input.
	/// </summary>
	/// <param name="visible">If set to <c>true</c> visible.</param>
	public virtual void SetVisibility(bool visible, bool immediately = false) {
		// The flag is set before Show or Hide so the completion handlers see the new target state.
		_isVisible = visible;

		if(visible) {
			Show(immediately);
		} else {
			Hide(immediately);
		}
	}
	#endregion

	#region Events...
	/// <summary>
	/// Raises the modifier complete event.
	/// </summary>
	/// <param name="modifier">Modifier.</param>
	private void OnModifierComplete(UIModifier modifier) {
		modifiersAnimating--;
		modifier.onComplete = null;
		// _isVisible is read at completion, so a form reversed mid-transition ends in its latest
		// requested state.
		if(modifiersAnimating == 0) {
			OnAnimationCompleted(_isVisible);
		}
	}

	/// <summary>
	/// Raises the animation completed event.
	/// </summary>
	/// <param name="visible">If set to <c>true</c> visible.</param>
	protected virtual void OnAnimationCompleted(bool visible) {
		if(visible) {
			SetInputEnabled(true);
		} else {
			gameObject.SetActive(false);
		}
	}
	#endregion
}
