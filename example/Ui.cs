using UnityEngine;
using UnityEngine.UI;

namespace Example
{
	/// <summary>
	/// The plain UI pieces the scenes are made of (blank art): objects under a parent, texts,
	/// images, buttons, forms and transition modifiers.
	/// </summary>
	public static class Ui
	{
		public static GameObject Node(string name, Transform parent)
		{
			GameObject go = new GameObject(name);
			go.AddComponent<RectTransform>();
			if (parent != null)
			{
				go.transform.SetParent(parent, false);
			}
			return go;
		}

		public static Text Text(Transform parent, string name, string text = "")
		{
			Text t = Node(name, parent).AddComponent<Text>();
			t.text = text;
			return t;
		}

		public static Image Image(Transform parent, string name)
		{
			return Node(name, parent).AddComponent<Image>();
		}

		/// <summary>A Button with the game's button component on it and, with a label, a Text child.</summary>
		public static T Button<T>(Transform parent, string name, string label = null) where T : UIButton
		{
			GameObject go = Node(name, parent);
			T button = go.AddComponent<T>();
			if (label != null)
			{
				Text(go.transform, "Label", label);
			}
			return button;
		}

		/// <summary>A form under the canvas; a hidden one snaps closed at Start, as its inspector flag says.</summary>
		public static T Form<T>(Transform canvas, bool visible) where T : UIForm
		{
			T form = Node(typeof(T).Name, canvas).AddComponent<T>();
			Fields.Set(form, "_isVisible", visible);
			return form;
		}

		/// <summary>A timed modifier on the object (no pose to move: blank art).</summary>
		public static T Modifier<T>(GameObject go, float duration) where T : UIModifier
		{
			return Fields.Set(go.AddComponent<T>(), "duration", duration);
		}

		/// <summary>The form's transitions: each modifier runs forward when shown, backward when hidden.</summary>
		public static void Transitions(UIForm form, UIModifier show, UIModifier hide)
		{
			Fields.Set(form, "_showModifiers", show != null ? new[] { new UIForm.VModifier { modifier = show } } : new UIForm.VModifier[0]);
			Fields.Set(form, "_hideModifiers", hide != null ? new[] { new UIForm.VModifier { modifier = hide, isReverse = true } } : new UIForm.VModifier[0]);
		}

		/// <summary>A large objective widget (value text and its state marks).</summary>
		public static UILargeObjective Objective(Transform parent, string name)
		{
			UILargeObjective o = Node(name, parent).AddComponent<UILargeObjective>();
			Fields.Set(o, "valueText", Text(o.transform, "Value"));
			Fields.Set(o, "lockedObj", Node("Locked", o.transform));
			Fields.Set(o, "fulfilledObj", Node("Fulfilled", o.transform));
			Fields.Set(o, "collectedObj", Node("Collected", o.transform));
			return o;
		}

		public static UILargeObjective[] Objectives(Transform parent, int count)
		{
			UILargeObjective[] list = new UILargeObjective[count];
			for (int i = 0; i < count; i++)
			{
				list[i] = Objective(parent, "Objective" + i);
			}
			return list;
		}

		/// <summary>The tap of a finger on a button: what Unity's event system calls.</summary>
		public static void Click(UIButton button)
		{
			button.GetComponent<Button>().onClick.Invoke();
		}
	}
}
