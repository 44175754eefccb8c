using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Example;
using static Example.Fields;

namespace GameTests {
	/// <summary>
	/// Builds the UI pieces of the Main scene the form tests need, as Unity's scene loader would:
	/// objects made inside Scene wake once the build returns, in creation order.
	/// </summary>
	internal static class FormSupport {
		/// <summary>Plain forms of three types, for the manager's lookups by type.</summary>
		public class FormA : UIForm { }
		public class FormB : UIForm { }
		public class FormC : UIForm { }

		public static void Scene(Action build) {
			EngineHost.RegisterScene("Main", build);
			Application.LoadLevel("Main");
		}

		/// <summary>The audio controller, and the canvas with the UI manager.</summary>
		public static Transform Canvas() {
			new GameObject("Audio").AddComponent<UIAudioController>();
			return MainScene.Canvas();
		}

		/// <summary>A form with one show and one hide modifier of the given durations (none for 0).</summary>
		public static T Form<T>(Transform canvas, bool visible = true, bool closable = false, float show = 0f, float hide = 0f) where T : UIForm {
			T form = Ui.Form<T>(canvas, visible);
			Set(form, "_isClosable", closable);
			Set(form, "audioOpen", EAudioClip.UIButton);
			Set(form, "audioClose", EAudioClip.UIButtonInactive);
			Set(form, "_showModifiers", Modifiers(form.transform, show));
			Set(form, "_hideModifiers", Modifiers(form.transform, hide));
			return form;
		}

		private static UIForm.VModifier[] Modifiers(Transform form, float duration) {
			if (duration <= 0f) {
				return new UIForm.VModifier[0];
			}
			UIModifier m = Ui.Modifier<UIModifier>(Ui.Node("Modifier", form), duration);
			return new[] { new UIForm.VModifier { modifier = m } };
		}

		public static T Button<T>(Transform parent) where T : UIButton {
			return Ui.Button<T>(parent, typeof(T).Name);
		}

		public static Text Text(Transform parent) {
			return Ui.Text(parent, "Text");
		}

		/// <summary>An equipment card with its name, ability, image and button.</summary>
		public static UIEquipment Card(Transform parent) {
			UIEquipment card = Ui.Node("Card", parent).AddComponent<UIEquipment>();
			Set(card, "textName", Text(card.transform));
			Set(card, "textAbility", Text(card.transform));
			Set(card, "image", Ui.Image(card.transform, "Image"));
			return Set(card, "button", Button<UIButtonBehaviour>(card.transform));
		}

		/// <summary>Registers the equipment's icon prefab (a SpriteRenderer) and returns its sprite.</summary>
		public static Sprite Icon(string path) {
			GameObject go = new GameObject(path);
			EngineHost.RegisterPrefab(path, go);
			Sprite sprite = Sprite.Create(null, new Rect(0f, 0f, 1f, 1f), Vector2.zero, 1f, 0, SpriteMeshType.FullRect);
			go.AddComponent<SpriteRenderer>().sprite = sprite;
			return sprite;
		}

		/// <summary>The character preview the equipment gifts dress.</summary>
		public static void Character() {
			UICharacter c = Ui.Node("Character", null).AddComponent<UICharacter>();
			Set(c, "equipmentAtlas", c.gameObject.AddComponent<SpriteAtlas>());
			Set(c, "weaponImage", Ui.Image(c.transform, "Weapon"));
			Set(c, "outfitImage", Ui.Image(c.transform, "Outfit"));
		}

		public static void Escape() {
			EngineHost.SetKey(KeyCode.Escape, true);
			EngineHost.Step();
			EngineHost.SetKey(KeyCode.Escape, false);
			EngineHost.Step();
		}

		/// <summary>The sound effects played so far.</summary>
		public static List<EAudioClip> Sfx() {
			return (List<EAudioClip>)typeof(UIAudioController).GetField("playedSfx", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(UIAudioController.Instance);
		}
	}
}
