using System;
using UnityEngine;
using UnityEngine.UI;

namespace GameTests {
	/// <summary>
	/// Helpers of the shop, reward video, friends and game services tests on the example's Main
	/// scene, and of the small widgets (which no scene holds) built alone.
	/// </summary>
	public abstract class ShopSupport : MainSceneTest {
		/// <summary>The scene's component of type T on the object of that name (active or not).</summary>
		protected static T Find<T>(string name) where T : Component {
			return Array.Find(Form<UIFormMain>().transform.parent.GetComponentsInChildren<T>(true), c => c.name == name);
		}

		/// <summary>A tap on the named button under the component.</summary>
		protected static void Tap(Component under, string button) { Example.Ui.Click(Example.Session.Button(under, button)); }

		/// <summary>A tap on a store tile's button.</summary>
		protected static void Press(UIProduct p) {
			Get<Button>(p, "button").onClick.Invoke();
		}

		protected static string TextOf(object owner, string field) {
			return Get<Text>(owner, field).text;
		}

		protected static Energy Energy {
			get { return MonoSingleton<Energy>.Instance; }
		}

		/// <summary>An inactive UI object under parent, to fill before it wakes.</summary>
		protected static GameObject Node(GameObject parent) {
			GameObject go = new GameObject("Node", typeof(RectTransform));
			go.SetActive(false);
			if (parent != null) go.transform.SetParent(parent.transform);
			return go;
		}

		/// <summary>A UI child with the component.</summary>
		protected static T Child<T>(GameObject parent) where T : Component {
			return Example.Ui.Node(typeof(T).Name, parent.transform).AddComponent<T>();
		}

		/// <summary>Adds T to the inactive object, sets the fields (name, value pairs), then activates it.</summary>
		protected static T Wake<T>(GameObject go, params object[] fields) where T : Component {
			T c = go.AddComponent<T>();
			for (int i = 0; i < fields.Length; i += 2) Set(c, (string)fields[i], fields[i + 1]);
			go.SetActive(true);
			return c;
		}
	}
}
