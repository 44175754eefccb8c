using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Example;

namespace GameTests {
	/// <summary>The back key, the sounds played, the local clock, and a plain form for the show transitions no form of the example has.</summary>
	internal static class FormSupport {
		public class FormA : UIForm { }

		/// <summary>A closable form on the canvas with one show and one hide modifier of 0.5 s, hidden at its Start.</summary>
		public static FormA Plain(Transform canvas) {
			FormA form = MainMenus.Closable(Ui.Form<FormA>(canvas, false));
			Fields.Set(form, "audioOpen", EAudioClip.UIButton);
			Fields.Set(form, "_showModifiers", new[] { new UIForm.VModifier { modifier = Ui.Modifier<UIModifier>(Ui.Node("Show", form.transform), 0.5f) } });
			Fields.Set(form, "_hideModifiers", new[] { new UIForm.VModifier { modifier = Ui.Modifier<UIModifier>(Ui.Node("Hide", form.transform), 0.5f) } });
			return form;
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

		/// <summary>Makes the local clock read the given time of day plus the seconds of the current minute, through a time zone of that offset.</summary>
		public static void SetLocalTime(TimeSpan timeOfDay) {
			double minutes = timeOfDay.TotalMinutes - Math.Floor(DateTime.UtcNow.TimeOfDay.TotalMinutes);
			minutes -= Math.Round(minutes / 1440.0) * 1440.0;
			TimeZoneInfo zone = TimeZoneInfo.CreateCustomTimeZone("Test", TimeSpan.FromMinutes(minutes), "Test", "Test");
			TimeZoneInfo.ClearCachedData();
			object cache = typeof(TimeZoneInfo).GetField("s_cachedData", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
			cache.GetType().GetField("_localTimeZone", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(cache, zone);
		}
	}
}
