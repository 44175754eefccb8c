using System;
using UnityEngine;
using UnityEngine.UI;

namespace GameTests {
	/// <summary>
	/// Builds the parts of the Main scene the shop, reward video, friends and game services jobs run
	/// in: the UI manager with a message form, the service objects, and tiles whose serialized fields
	/// are set before they wake, as Unity's loader would.
	/// </summary>
	public abstract class ShopSupport : EngineTest {
		protected GameObject root;
		protected UIFormPleaseWait wait;

		protected ShopSupport() {
			ResetServices();
		}

		public override void Dispose() {
			base.Dispose();
			ResetServices();
		}

		/// <summary>The static service stand-ins outlive an engine reset.</summary>
		private static void ResetServices() {
			GameServices.Reset();
			Facebook.Reset();
			Analytics.Calls.Clear();
		}

		/// <summary>UI manager, message form and the persistent services, as the Main scene holds them.</summary>
		protected void MainScene() {
			root = Example.MainScene.Canvas().gameObject;
			foreach (Type t in new[] { typeof(IAPManager), typeof(Energy), typeof(AdsManager), typeof(Friends), typeof(GiftReward),
				typeof(WebBackendHandler), typeof(FacebookLoginHandler), typeof(Leaderboard), typeof(Analytics) }) {
				new GameObject(t.Name, t);
			}
			GameObject go = Node(root);
			wait = Wake<UIFormPleaseWait>(go, "messageText", Child<Text>(go), "closeButton", Child<UIButton>(go), "_isVisible", false);
		}

		/// <summary>An inactive UI object under parent, to fill before it wakes.</summary>
		protected static GameObject Node(GameObject parent, string name = "Node") {
			GameObject go = new GameObject(name, typeof(RectTransform));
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

		/// <summary>A form of type T under the UI root (visible unless told otherwise).</summary>
		protected T Form<T>(bool visible = true) where T : UIForm {
			return Wake<T>(Node(root, typeof(T).Name), "_isVisible", visible);
		}

		/// <summary>A store tile for the product id on the form, with a button, title and price.</summary>
		protected T Tile<T>(UIForm form, string productId, params object[] fields) where T : UIProductIAP {
			GameObject go = Node(form.gameObject, productId);
			object[] all = { "button", Child<Button>(go), "_productId", productId, "titleText", Child<Text>(go),
				"priceText", Child<Text>(go), "titleKey", "COINS", "errorMessageKey", "PURCHASE_FAILED" };
			Array.Resize(ref all, all.Length + fields.Length);
			fields.CopyTo(all, all.Length - fields.Length);
			return Wake<T>(go, all);
		}

		/// <summary>A tap on a store tile's button.</summary>
		protected static void Press(UIProduct p) {
			Get<Button>(p, "button").onClick.Invoke();
		}

		/// <summary>An instance of a serializable (possibly private) type with the fields set, as Unity's loader makes them.</summary>
		protected static object New(Type type, params object[] fields) {
			object o = Activator.CreateInstance(type, true);
			for (int i = 0; i < fields.Length; i += 2) Set(o, (string)fields[i], fields[i + 1]);
			return o;
		}

		protected static string TextOf(object owner, string field) {
			return Get<Text>(owner, field).text;
		}

		protected static Energy Energy {
			get { return MonoSingleton<Energy>.Instance; }
		}
	}
}
