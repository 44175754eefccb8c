// Stand-in for the Unity engine: EngineHost, the stand-in's own host API (not a Unity name): it steps frames, holds scenes, prefabs and settings, and resets all engine state.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static partial class EngineHost
	{
		// Every GameObject not yet destroyed (prefab assets included), in creation order.
		internal static readonly List<GameObject> s_Objects = new List<GameObject>();
		// The scene's root transforms in sibling order (prefab assets are not in the scene).
		internal static readonly List<Transform> s_Roots = new List<Transform>();
		// Every MonoBehaviour not yet destroyed, in AddComponent order: the order of the frame's calls.
		internal static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
		internal static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
		internal static readonly List<Object> s_PendingDestroy = new List<Object>();
		internal static readonly Dictionary<string, Action> s_Scenes = new Dictionary<string, Action>();
		internal static readonly Dictionary<string, Object> s_Assets = new Dictionary<string, Object>();
		internal static readonly List<(string fileName, int superSize)> s_Screenshots = new List<(string fileName, int superSize)>();
		private static readonly List<string> s_Logs = new List<string>();

		/// <summary>Above 0 while a scene is built or a clone is made: Awake/OnEnable wait until it is complete.</summary>
		internal static int s_DeferActivation;

		private static string s_PersistentDataPath;

		/// <summary>GoKit's Go advances its tweens here each frame, with the scaled delta time.</summary>
		internal static event Action<float> onUpdate;

		static partial void EndInputFrame();

		static partial void PhysicsStep();

		static partial void RenderFrame();

		// ==== Settings

		/// <summary>Application.persistentDataPath (PlayerPrefs.json lives there). Default: a new folder under the temp folder, made when first written.</summary>
		public static string PersistentDataPath
		{
			get { return s_PersistentDataPath ?? (s_PersistentDataPath = Path.Combine(Path.GetTempPath(), "unity-standin", Guid.NewGuid().ToString("N"))); }
			set
			{
				s_PersistentDataPath = value;
				PlayerPrefs.Unload();
			}
		}

		/// <summary>Debug.isDebugBuild (default false: a release build).</summary>
		public static bool IsDebugBuild { get; set; }

		/// <summary>Set by Application.Quit.</summary>
		public static bool QuitRequested { get; internal set; }

		/// <summary>Every Debug.Log/LogWarning/LogError and every exception caught in a message or coroutine, as "Log: ...", "Warning: ...", "Error: ..." or "Exception: ...".</summary>
		public static IReadOnlyList<string> Logs
		{
			get { return s_Logs; }
		}

		/// <summary>The Application.CaptureScreenshot calls.</summary>
		public static IReadOnlyList<(string fileName, int superSize)> Screenshots
		{
			get { return s_Screenshots; }
		}

		// ==== Host calls

		/// <summary>Application.LoadLevel(name) builds the scene with this (after destroying what it destroys); objects made in it get Awake/OnEnable once it returns.</summary>
		public static void RegisterScene(string name, Action build)
		{
			s_Scenes[name] = build;
		}

		/// <summary>
		/// Resources.Load(path) returns the asset. A GameObject becomes a prefab asset: it leaves the scene with its
		/// children (no messages, not found by FindObjectOfType), keeps its activeSelf, and Instantiate makes live
		/// copies. Register a prefab before adding its components (or build it inactive) so no Awake runs on it.
		/// </summary>
		public static void RegisterPrefab(string path, Object asset)
		{
			GameObject go = asset as GameObject;
			if (go != null && !go.m_IsAssetRoot)
			{
				ChangeHierarchy(go.transform, () =>
				{
					go.transform.LinkParent(null);
					s_Roots.Remove(go.transform);
					go.m_IsAssetRoot = true;
				});
			}
			s_Assets[Resources.Normalize(path)] = asset;
		}

		/// <summary>
		/// One frame: time advances; Start for behaviours enabled since the last frame; FixedUpdate and physics for each
		/// 0.02 s of scaled time; Update; coroutines; onUpdate (GoKit); LateUpdate; rendering; the frame's Destroy calls;
		/// input end of frame.
		/// </summary>
		public static void Step(float deltaTime = 1f / 60f)
		{
			Time.s_FrameCount++;
			Time.s_UnscaledDeltaTime = deltaTime;
			Time.s_DeltaTime = deltaTime * Time.timeScale;
			Time.s_Time += Time.s_DeltaTime;

			foreach (MonoBehaviour behaviour in s_Behaviours.ToArray())
			{
				if (behaviour.m_EnableCalled && !behaviour.m_Started && !behaviour.m_Destroyed)
				{
					behaviour.m_Started = true;
					behaviour.Call(behaviour.Table.Start);
				}
			}

			while (Time.s_FixedTime + Time.fixedDeltaTime <= Time.s_Time + 1E-06)
			{
				Time.s_FixedTime += Time.fixedDeltaTime;
				Time.s_InFixedStep = true;
				try
				{
					CallRunning(t => t.FixedUpdate);
					PhysicsStep();
				}
				finally
				{
					Time.s_InFixedStep = false;
				}
			}

			CallRunning(t => t.Update);

			foreach (Coroutine coroutine in s_Coroutines.ToArray())
			{
				if (coroutine.IsDue)
				{
					coroutine.Advance();
				}
			}

			if (onUpdate != null)
			{
				try
				{
					onUpdate(Time.s_DeltaTime);
				}
				catch (Exception e)
				{
					LogException(e);
				}
			}

			CallRunning(t => t.LateUpdate);
			RenderFrame();

			while (s_PendingDestroy.Count > 0)
			{
				Object[] pending = s_PendingDestroy.ToArray();
				s_PendingDestroy.Clear();
				foreach (Object obj in pending)
				{
					DestroyNow(obj);
				}
			}

			EndInputFrame();
		}

		/// <summary>Steps frames of deltaTime until that many (unscaled) seconds have passed.</summary>
		public static void Run(float seconds, float deltaTime = 1f / 60f)
		{
			for (double passed = 0.0; passed + 1E-06 < seconds; passed += deltaTime)
			{
				Step(deltaTime);
			}
		}

		/// <summary>
		/// Destroys every object at once (OnDisable, OnDestroy), forgets scenes, prefabs, coroutines, logs and
		/// screenshots, and puts time, input, random, PlayerPrefs (in memory), the level name and the settings back
		/// to their defaults (PersistentDataPath: a new temp folder).
		/// </summary>
		public static void Reset()
		{
			s_PendingDestroy.Clear();
			// Objects made by OnDestroy calls (e.g. a singleton looked up again) go in a further round.
			for (int round = 0; round < 10 && s_Objects.Count > 0; round++)
			{
				foreach (GameObject go in s_Objects.ToArray())
				{
					if (go.transform.m_Parent == null)
					{
						DestroyNow(go);
					}
				}
			}
			foreach (Object asset in s_Assets.Values)
			{
				if (asset != null)
				{
					asset.m_Destroyed = true;
				}
			}
			s_Objects.Clear();
			s_Roots.Clear();
			s_Behaviours.Clear();
			s_Coroutines.Clear();
			s_PendingDestroy.Clear();
			s_Scenes.Clear();
			s_Assets.Clear();
			s_Screenshots.Clear();
			s_Logs.Clear();
			s_DeferActivation = 0;

			Time.ResetState();
			ResetInput();
			Random.ResetState();
			Application.s_LoadedLevelName = string.Empty;
			s_PersistentDataPath = null;
			PlayerPrefs.Unload();
			IsDebugBuild = false;
			QuitRequested = false;
		}

		// ==== Objects

		/// <summary>The live objects of the type: components (enabled or not) of active scene objects, or those GameObjects, in creation order.</summary>
		internal static IEnumerable<T> FindAll<T>() where T : Object
		{
			foreach (GameObject go in s_Objects.ToArray())
			{
				if (!go.IsLive)
				{
					continue;
				}
				if (go is T)
				{
					yield return (T)(Object)go;
					continue;
				}
				foreach (Component component in go.m_Components.ToArray())
				{
					if (component is T && !component.m_Destroyed)
					{
						yield return (T)(Object)component;
					}
				}
			}
		}

		/// <summary>Runs a scene build or a clone with Awake/OnEnable held back, then wakes every live object.</summary>
		internal static void Build(Action build)
		{
			s_DeferActivation++;
			try
			{
				build();
			}
			finally
			{
				s_DeferActivation--;
			}
			if (s_DeferActivation == 0)
			{
				foreach (GameObject go in s_Objects.ToArray())
				{
					if (go.IsLive)
					{
						Activate(go);
					}
				}
			}
		}

		/// <summary>Makes a change to the hierarchy below root, then sends Awake/OnEnable or OnDisable to the objects whose liveness it changed.</summary>
		internal static void ChangeHierarchy(Transform root, Action change)
		{
			List<GameObject> nodes = new List<GameObject>();
			root.gameObject.CollectHierarchy(nodes);
			bool[] wasLive = new bool[nodes.Count];
			for (int i = 0; i < nodes.Count; i++)
			{
				wasLive[i] = nodes[i].IsLive;
			}
			change();
			for (int i = 0; i < nodes.Count; i++)
			{
				bool isLive = nodes[i].IsLive;
				if (isLive && !wasLive[i])
				{
					Activate(nodes[i]);
				}
				else if (wasLive[i] && !isLive)
				{
					Deactivate(nodes[i]);
				}
			}
		}

		private static void Activate(GameObject go)
		{
			foreach (Component component in go.m_Components.ToArray())
			{
				MonoBehaviour behaviour = component as MonoBehaviour;
				if (behaviour != null)
				{
					behaviour.Wake();
				}
			}
		}

		private static void Deactivate(GameObject go)
		{
			foreach (Component component in go.m_Components.ToArray())
			{
				MonoBehaviour behaviour = component as MonoBehaviour;
				if (behaviour != null)
				{
					behaviour.Sleep(true);
				}
			}
		}

		/// <summary>Destroys now: a GameObject with its children (OnDisable for all, then OnDestroy for all), a component, or any other object.</summary>
		internal static void DestroyNow(Object obj)
		{
			if ((object)obj == null || obj.m_Destroyed)
			{
				return;
			}
			GameObject go = obj as GameObject;
			if (go != null)
			{
				DestroyGameObject(go);
			}
			else if (obj is Transform)
			{
				Debug.LogError("Can't destroy Transform component of '" + obj.name + "'. If you want to destroy the game object, please call 'Destroy' on the game object instead.");
			}
			else if (obj is Component)
			{
				DestroyComponent((Component)obj);
			}
			else
			{
				obj.m_Destroyed = true;
			}
		}

		private static void DestroyGameObject(GameObject go)
		{
			if (go.m_BeingDestroyed)
			{
				return;
			}
			List<GameObject> nodes = new List<GameObject>();
			go.CollectHierarchy(nodes);
			foreach (GameObject node in nodes)
			{
				node.m_BeingDestroyed = true;
			}
			foreach (GameObject node in nodes)
			{
				Deactivate(node);
			}
			foreach (GameObject node in nodes)
			{
				foreach (Component component in node.m_Components.ToArray())
				{
					MonoBehaviour behaviour = component as MonoBehaviour;
					if (behaviour != null && behaviour.m_Awoken && !behaviour.m_DestroyCalled)
					{
						behaviour.m_DestroyCalled = true;
						behaviour.Call(behaviour.Table.OnDestroy);
					}
				}
			}
			go.transform.LinkParent(null);
			s_Roots.Remove(go.transform);
			foreach (GameObject node in nodes)
			{
				foreach (Component component in node.m_Components)
				{
					component.m_Destroyed = true;
					if (component is MonoBehaviour)
					{
						s_Behaviours.Remove((MonoBehaviour)component);
					}
				}
				node.m_Destroyed = true;
				s_Objects.Remove(node);
			}
		}

		private static void DestroyComponent(Component component)
		{
			MonoBehaviour behaviour = component as MonoBehaviour;
			if (behaviour != null)
			{
				if (behaviour.m_DestroyCalled)
				{
					return;
				}
				behaviour.m_DestroyCalled = true;
				behaviour.Sleep(true);
				if (behaviour.m_Awoken)
				{
					behaviour.Call(behaviour.Table.OnDestroy);
				}
				s_Behaviours.Remove(behaviour);
			}
			component.gameObject.m_Components.Remove(component);
			component.m_Destroyed = true;
		}

		// Update, FixedUpdate or LateUpdate for each behaviour that is started, active and enabled.
		private static void CallRunning(Func<MonoBehaviour.Messages, System.Reflection.MethodInfo> message)
		{
			foreach (MonoBehaviour behaviour in s_Behaviours.ToArray())
			{
				if (behaviour.m_Started && behaviour.m_EnableCalled && !behaviour.m_Destroyed)
				{
					behaviour.Call(message(behaviour.Table));
				}
			}
		}

		// ==== Log

		internal static void AddLog(string kind, object message)
		{
			s_Logs.Add(kind + ": " + (message != null ? message.ToString() : "Null"));
		}

		internal static void LogException(Exception e)
		{
			string line = "Exception: " + e;
			s_Logs.Add(line);
			Console.Error.WriteLine(line);
		}
	}
}
