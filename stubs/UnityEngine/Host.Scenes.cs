// The host's scenes, prefabs, animation events and project settings (engine stand-in, see README).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static partial class Host
	{
		static readonly Dictionary<string, Action> s_scenes = new Dictionary<string, Action>();
		static readonly Dictionary<string, Func<GameObject>> s_prefabs = new Dictionary<string, Func<GameObject>>();
		static readonly Dictionary<string, GameObject> s_prefabAssets = new Dictionary<string, GameObject>();
		static string s_pendingScene;
		static AsyncOperation s_pendingOp;

		public static string ActiveScene { get; private set; } = "";

		public static void RegisterScene(string name, Action build) { s_scenes[name] = build; }

		public static void RegisterPrefab(string path, Func<GameObject> build) { s_prefabs[path] = build; }

		public static void RegisterText(string path, string text) { Resources.AddText(path, text); }

		// project settings: layer names
		public static void AddLayer(string name, int layer) { LayerMask.s_layers[name] = layer; }

		internal static AsyncOperation RequestScene(string name)
		{
			if (!s_scenes.ContainsKey(name))
			{
				Error("[error] Scene '" + name + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
				return null;
			}
			s_pendingScene = name;
			s_pendingOp = new AsyncOperation();
			return s_pendingOp;
		}

		// Opens a scene at once, as opening it in the editor and pressing play.
		public static void OpenScene(string name)
		{
			if (RequestScene(name) != null) LoadPendingScene();
		}

		static void LoadPendingScene()
		{
			if (s_pendingScene == null) return;
			string name = s_pendingScene;
			AsyncOperation op = s_pendingOp;
			s_pendingScene = null;
			s_pendingOp = null;
			// as Unity unloads a scene: every object is disabled before any is destroyed
			List<GameObject> unloaded = Roots().FindAll(root => !root.m_dontDestroy);
			foreach (GameObject root in unloaded)
			{
				if (root.activeInHierarchy) Deactivate(root.m_transform);
			}
			foreach (GameObject root in unloaded) DestroyNow(root);
			ActiveScene = name;
			Build(s_scenes[name]);
			op.m_isDone = true;
		}

		internal static GameObject PrefabAsset(string path)
		{
			GameObject root;
			if (s_prefabAssets.TryGetValue(path, out root)) return root;
			Func<GameObject> build;
			if (!s_prefabs.TryGetValue(path, out build)) return null;
			s_assetMode = true;
			try
			{
				root = build();
			}
			finally
			{
				s_assetMode = false;
			}
			root.m_prefabPath = path;
			s_prefabAssets[path] = root;
			return root;
		}

		internal static Object InstantiatePrefab(Object original)
		{
			GameObject go = original as GameObject ?? ((Component)original).gameObject;
			GameObject asset = go.m_transform.root.m_go;
			// Unlike Unity's Instantiate, which copies any object, this throws for anything whose
			// root carries no prefab path.
			if (asset.m_prefabPath == null) throw new NotSupportedException("Only prefabs are instantiated here: " + go.name);
			List<int> indices = new List<int>();
			for (Transform t = go.m_transform; t.m_parent != null; t = t.m_parent) indices.Insert(0, t.GetSiblingIndex());
			GameObject copy = null;
			Build(delegate
			{
				copy = s_prefabs[asset.m_prefabPath]();
				copy.name = asset.name + "(Clone)";
			});
			// Instantiating a child or a component of a prefab returns the matching object inside
			// a full new copy of the whole prefab, whose root is named after the prefab root;
			// Unity would copy only that object, as a new root named after it.
			Transform found = copy.m_transform;
			foreach (int i in indices) found = found.GetChild(i);
			if (original is GameObject) return found.m_go;
			Type type = original.GetType();
			int k = go.m_components.FindAll(c => c.GetType() == type).IndexOf((Component)original);
			return found.m_go.m_components.FindAll(c => c.GetType() == type)[k];
		}

		// ---- animation events (what an animation clip holds) ----

		class AnimationEventEntry { public Animator animator; public string state; public float time; public string function; }
		class PendingEvent { public Animator animator; public float time; public string function; }
		static readonly List<AnimationEventEntry> s_clipEvents = new List<AnimationEventEntry>();
		static readonly List<PendingEvent> s_pendingEvents = new List<PendingEvent>();

		public static void AddAnimationEvent(Animator animator, string state, float time, string function)
		{
			s_clipEvents.Add(new AnimationEventEntry { animator = animator, state = state, time = time, function = function });
		}

		internal static void OnAnimatorPlay(Animator animator, string state)
		{
			s_pendingEvents.RemoveAll(e => ReferenceEquals(e.animator, animator));
			foreach (AnimationEventEntry e in s_clipEvents)
			{
				if (ReferenceEquals(e.animator, animator) && e.state == state)
					s_pendingEvents.Add(new PendingEvent { animator = animator, time = Time.time + e.time, function = e.function });
			}
		}

		static void RunAnimatorEvents()
		{
			s_clipEvents.RemoveAll(e => e.animator.m_destroyed);
			foreach (PendingEvent e in s_pendingEvents.ToArray())
			{
				if (e.time > Time.time + 0.0001f || !e.animator.isActiveAndEnabled) continue;
				s_pendingEvents.Remove(e);
				// A function that no MonoBehaviour on the object defines is skipped without a
				// message, where Unity logs that the AnimationEvent has no receiver.
				SendMessage(e.animator.gameObject, e.function, null);
			}
			s_pendingEvents.RemoveAll(e => e.animator.m_destroyed);
		}

		// ---- reset, for tests: a new run of the player ----

		public static void Reset()
		{
			foreach (GameObject go in AllObjects())
			{
				if (go.m_transform.m_parent == null) DestroyNow(go);
			}
			s_objects.Clear();
			s_components.Clear();
			s_pending.Clear();
			s_coroutines.Clear();
			s_invokes.Clear();
			s_destroys.Clear();
			s_clipEvents.Clear();
			s_pendingEvents.Clear();
			s_pendingScene = null;
			ActiveScene = "";
			QuitRequested = false;
			Time.s_time = 0;
			Time.s_frameCount = 0;
			Input.Clear();
			Lines.Clear();
			Errors.Clear();
			AudioListener.volume = 1;
		}
	}
}
