using System;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace GameTests {
	/// <summary>
	/// Base of every test: the engine stand-in is one static world, so each test starts from a reset
	/// engine, fresh prefs and freshly loaded bundled data.
	/// </summary>
	public abstract class EngineTest : IDisposable {
		protected EngineTest() {
			EngineHost.Reset();
			GameTime.SetTimeScale(1f);
			DataStorage.Load();
		}

		public virtual void Dispose() {
			EngineHost.Reset();
			GameTime.SetTimeScale(1f);
		}

		/// <summary>Sets a private or serialized field, as Unity's loader would.</summary>
		protected static void Set(object target, string field, object value) {
			Example.Fields.Set(target, field, value);
		}

		/// <summary>Reads a private field.</summary>
		protected static T Get<T>(object target, string field) {
			Type t = target.GetType();
			while (t != null) {
				var f = t.GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
				if (f != null) { return (T)f.GetValue(target); }
				t = t.BaseType;
			}
			throw new ArgumentException(field);
		}
	}
}
