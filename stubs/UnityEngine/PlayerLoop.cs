// Stand-in for Unity's player loop: the scene's objects, Awake/OnEnable/Start, the frame
// (FixedUpdate at fixed steps, Update, coroutines, LateUpdate, OnGUI, destroys), Invoke, scene
// loading and quit. The Player (stubs/Player) drives it with Frame() and fills BuildScene.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	public sealed class WaitForFixedUpdate : YieldInstruction { }
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class Coroutine : YieldInstruction
	{
		internal IEnumerator routine;
		internal bool done;
	}
	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
		/// <summary>
		/// Progress here is only 0 before the operation is done and 1 after it. Unity reports
		/// values in between while a load runs.
		/// </summary>
		public float progress { get { return isDone ? 1f : 0f; } }
	}

	public static class PlayerLoop
	{
		enum Phase { Update, Fixed, EndOfFrame }

		class Routine
		{
			public MonoBehaviour owner;
			public string method;
			public Coroutine handle;
			public object wait;
			public float until;
			public int frame;
		}
		class Invocation
		{
			public MonoBehaviour owner;
			public string method;
			public float due, repeat;
		}

		static readonly List<GameObject> scene = new List<GameObject>();
		static readonly List<Routine> routines = new List<Routine>();
		static readonly List<Invocation> invokes = new List<Invocation>();
		static readonly List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
		static string pendingLevel;
		static AsyncOperation pendingOperation;
		static bool inFrame;

		/// <summary>Builds the named scene's root objects; filled by the Player.</summary>
		public static Action<string> BuildScene;
		/// <summary>The scenes of the build, in order (Application.loadedLevel is an index into it).</summary>
		public static List<string> Levels = new List<string>();
		public static bool QuitRequested { get; internal set; }

		internal static void Register(GameObject go) { scene.Add(go); }
		internal static void Unregister(GameObject go) { scene.Remove(go); }
		internal static List<GameObject> SceneObjects() { return scene.ToList(); }
		public static GameObject[] RootObjects() { return scene.Where(g => g.transform.parent == null).ToArray(); }

		internal static void Wake(Component c)
		{
			if (c.destroyed) return;
			if (!c.awoken)
			{
				c.awoken = true;
				Messages.Call(c, "Awake");
			}
			if (c is Behaviour b && b.enabled && !c.destroyed && c.gameObject.activeInHierarchy) Messages.Call(c, "OnEnable");
		}

		internal static void ActivationChanged(GameObject go, bool active)
		{
			foreach (GameObject g in Reached(go.transform).ToList())
				foreach (Component c in g.components.ToList())
				{
					if (active) Wake(c);
					else
					{
						if (c.awoken && c is Behaviour b && b.enabled) Messages.Call(c, "OnDisable");
						if (c is MonoBehaviour mb) StopCoroutines(mb);
					}
				}
		}
		static IEnumerable<GameObject> Reached(Transform t)
		{
			yield return t.gameObject;
			foreach (Transform c in t.Children().ToList())
				if (c.gameObject.activeSelf)
					foreach (GameObject g in Reached(c)) yield return g;
		}

		static IEnumerable<MonoBehaviour> Live()
		{
			return SceneObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components.ToList())
				.OfType<MonoBehaviour>().Where(b => !b.destroyed && b.awoken && b.enabled);
		}
		static void Broadcast(string message, object arg = null, bool startedOnly = true)
		{
			foreach (MonoBehaviour b in Live().ToList())
				if ((b.started || !startedOnly) && !b.destroyed && b.enabled && b.gameObject.activeInHierarchy && Messages.Has(b, message))
					Messages.Call(b, message, arg);
		}
		/// <summary>Sends a message to every live behaviour (OnApplicationPause, OnApplicationFocus...).</summary>
		public static void SendToAll(string message, object arg = null) { Broadcast(message, arg, false); }

		/// <summary>Runs one frame of dt seconds of real time.</summary>
		public static void Frame(float dt)
		{
			inFrame = true;
			Time.Advance(dt);
			foreach (MonoBehaviour b in Live().Where(b => !b.started).ToList())
			{
				if (b.destroyed || b.started || !b.enabled || !b.gameObject.activeInHierarchy) continue;
				b.started = true;
				Messages.Call(b, "Start");
			}
			// FixedUpdate runs once per fixedDeltaTime of game time: several times in a long frame, none in a short one.
			while (Time.NextFixedStep())
			{
				Broadcast("FixedUpdate");
				Resume(Phase.Fixed);
			}
			Broadcast("Update");
			foreach (Invocation inv in invokes.ToList())
			{
				if (inv.due > Time.time || !invokes.Contains(inv)) continue;
				if (inv.repeat < 0) invokes.Remove(inv);
				else inv.due += Math.Max(inv.repeat, 0.0001f);
				if (inv.owner) Messages.Call(inv.owner, inv.method);
				else invokes.Remove(inv);
			}
			Resume(Phase.Update);
			Broadcast("LateUpdate");
			Broadcast("OnGUI");
			Resume(Phase.EndOfFrame);
			foreach (var d in destroys.Where(d => d.Value <= Time.time).ToList())
			{
				destroys.Remove(d);
				d.Key.DestroyNow();
			}
			Input.EndFrame();
			inFrame = false;
			if (pendingLevel != null) LoadPending();
		}

		internal static void LoadLevel(string name, AsyncOperation op)
		{
			pendingLevel = name;
			pendingOperation = op;
			// Called outside a frame, the level is built at once. Called inside a frame, it is
			// built when that frame ends. Unity's level loading finishes only in the next frame.
			if (!inFrame) LoadPending();
		}
		static void LoadPending()
		{
			string name = pendingLevel;
			AsyncOperation op = pendingOperation;
			pendingLevel = null;
			pendingOperation = null;
			foreach (GameObject root in RootObjects().Where(g => !g.keep)) root.DestroyNow();
			destroys.RemoveAll(d => !d.Key);
			Application.loadedLevelName = name;
			BuildScene?.Invoke(name);
			Broadcast("OnLevelWasLoaded", Application.loadedLevel, false);
			if (op != null) op.isDone = true;
		}

		public static void Quit()
		{
			if (QuitRequested) return;
			SendToAll("OnApplicationQuit");
			PlayerPrefs.Save();
			QuitRequested = true;
		}

		internal static void ScheduleDestroy(Object obj, float at)
		{
			// ScriptableObjects and asset GameObjects are destroyed at once here, even when a
			// delay was asked for. Unity's Destroy always waits until after the current Update
			// loop.
			if (obj is ScriptableObject || (obj is GameObject g && g.isAsset)) { obj.DestroyNow(); return; }
			destroys.Add(new KeyValuePair<Object, float>(obj, at));
		}

		// Invoke
		internal static void AddInvoke(MonoBehaviour owner, string method, float delay, float repeat)
		{
			invokes.Add(new Invocation { owner = owner, method = method, due = Time.time + delay, repeat = repeat });
		}
		internal static void CancelInvoke(MonoBehaviour owner, string method)
		{
			invokes.RemoveAll(i => i.owner == (object)owner && (method == null || i.method == method));
		}
		internal static bool IsInvoking(MonoBehaviour owner, string method)
		{
			return invokes.Any(i => i.owner == (object)owner && i.method == method);
		}

		// Coroutines
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string method)
		{
			var r = new Routine { owner = owner, method = method, handle = new Coroutine { routine = routine } };
			if (!owner || !owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner?.name + "' is inactive!");
				r.handle.done = true;
				return r.handle;
			}
			routines.Add(r);
			Step(r);
			return r.handle;
		}
		internal static void StopCoroutines(MonoBehaviour owner, string method = null)
		{
			foreach (Routine r in routines.Where(r => r.owner == (object)owner && (method == null || r.method == method)).ToList()) End(r);
		}
		internal static void StopCoroutine(IEnumerator routine)
		{
			foreach (Routine r in routines.Where(r => r.handle.routine == routine).ToList()) End(r);
		}
		static void End(Routine r)
		{
			r.handle.done = true;
			routines.Remove(r);
		}

		static void Step(Routine r)
		{
			if (!routines.Contains(r)) return;
			if (!r.owner || !r.owner.gameObject.activeInHierarchy) { End(r); return; }
			bool more;
			try
			{
				more = r.handle.routine.MoveNext();
			}
			catch (Exception e)
			{
				Debug.LogException(e);
				more = false;
			}
			if (!more) { End(r); return; }
			object w = r.handle.routine.Current;
			if (w is IEnumerator nested) w = StartCoroutine(r.owner, nested, null);
			r.wait = w;
			r.frame = Time.frameCount;
			if (w is WaitForSeconds s) r.until = Time.time + s.seconds;
		}

		static void Resume(Phase phase)
		{
			foreach (Routine r in routines.ToList())
			{
				if (!routines.Contains(r)) continue;
				object w = r.wait;
				bool ready;
				if (w is WaitForFixedUpdate) ready = phase == Phase.Fixed;
				else if (w is WaitForEndOfFrame) ready = phase == Phase.EndOfFrame;
				else if (phase != Phase.Update || r.frame >= Time.frameCount) ready = false;
				else if (w is WaitForSeconds) ready = Time.time >= r.until;
				else if (w is Coroutine c) ready = c.done;
				else if (w is WWW www) ready = www.isDone;
				else if (w is AsyncOperation op) ready = op.isDone;
				else ready = true;
				if (ready) Step(r);
			}
		}
	}
}
