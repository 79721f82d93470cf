// The host loop of the Unity engine stand-in (not a Unity API): it keeps the loaded scene's
// objects, loads scenes from the builders the host registers, steps frames of a fixed time and
// runs the lifecycle messages (Awake, OnEnable, Start, Update, OnDisable), coroutines, invokes,
// delayed destroys and Rigidbody motion, as Unity's player loop would.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Each Step frame runs Start, then Rigidbody motion, Update, invokes, coroutines, delayed
	/// destroys and last any requested scene load; FixedUpdate and LateUpdate are never sent,
	/// unlike Unity.
	/// </summary>
	public static class Engine
	{
		/// <summary>
		/// Unity's frame time varies, but here every frame moves Time on by exactly this amount, so
		/// 50 frames make one second.
		/// </summary>
		public const float FrameTime = 0.02f;

		class Invocation
		{
			public MonoBehaviour owner;
			public string method;
			public double next;
			public float rate;
		}

		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<Invocation> invokes = new List<Invocation>();
		static readonly List<KeyValuePair<Object, double>> doomed = new List<KeyValuePair<Object, double>>();
		static readonly Dictionary<int, KeyValuePair<string, Action>> scenes = new Dictionary<int, KeyValuePair<string, Action>>();
		static readonly Dictionary<string, MethodInfo[]> methods = new Dictionary<string, MethodInfo[]>();
		static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();
		internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		static bool clicked;
		internal static bool mouseDown;
		static bool loading;
		static int pendingLoad = -1;
		internal static long frame;
		internal static int sceneIndex;

		/// <summary>True once the game called Application.Quit.</summary>
		public static bool QuitRequested { get; internal set; }

		public static void AddScene(int buildIndex, string name, Action build)
		{
			scenes[buildIndex] = new KeyValuePair<string, Action>(name, build);
		}

		internal static string SceneName(int index)
		{
			return scenes.ContainsKey(index) ? scenes[index].Key : string.Empty;
		}

		internal static int SceneIndex(string name)
		{
			foreach (var s in scenes)
				if (s.Value.Key == name)
					return s.Key;
			return -1;
		}

		/// <summary>Loads a scene at once: the old scene's objects go, the builder makes the new one.</summary>
		public static void Load(string name)
		{
			Load(SceneIndex(name));
		}

		public static void Load(int index)
		{
			if (!scenes.ContainsKey(index))
			{
				Debug.Log("Error: Scene " + index + " couldn't be loaded because it has not been added to the build settings");
				return;
			}
			// The old scene's objects are only flagged as destroyed, with no OnDisable or
			// OnDestroy, unlike Unity, and no object survives the load.
			foreach (GameObject g in objects)
				MarkDestroyed(g);
			objects.Clear();
			coroutines.Clear();
			invokes.Clear();
			doomed.Clear();
			sceneIndex = index;
			loading = true;
			try
			{
				scenes[index].Value();
			}
			finally
			{
				loading = false;
			}
			Time.levelStart = Time.now;
			foreach (GameObject g in objects.ToArray())
				if (IsLive(g) && g.activeInHierarchy)
					Wake(g);
		}

		internal static void RequestLoad(int index)
		{
			if (!scenes.ContainsKey(index))
				Debug.Log("Error: Scene " + index + " couldn't be loaded because it has not been added to the build settings");
			else
				pendingLoad = index;
		}

		/// <summary>Keeps a built object out of the scene, as a prefab asset: only its clones live.</summary>
		public static void MakePrefab(GameObject root)
		{
			root.asset = true;
		}

		/// <summary>The scene's object of that name, active ones first, inactive ones too.</summary>
		public static GameObject Find(string name)
		{
			var found = objects.Where(g => IsLive(g) && g.name == name);
			return found.FirstOrDefault(g => g.activeInHierarchy) ?? found.FirstOrDefault();
		}

		/// <summary>The loaded scene's active objects, in the order they were made.</summary>
		public static IEnumerable<GameObject> SceneObjects { get { return Live(); } }

		/// <summary>The saved PlayerPrefs keys and values.</summary>
		public static IDictionary<string, object> Prefs()
		{
			return new Dictionary<string, object>(PlayerPrefs.Values);
		}

		/// <summary>Holds a key down for the next frame.</summary>
		public static void Press(KeyCode key)
		{
			pressed.Add(key);
		}

		/// <summary>Clicks the left mouse button at that screen point for the next frame.</summary>
		public static void Tap(float x, float y)
		{
			Input.mousePosition = new Vector3(x, y, 0);
			clicked = true;
		}

		/// <summary>
		/// What the physics reports when the other object's collider enters obj's trigger: each side
		/// hears of the other's collider, and so does the Rigidbody's object each collider moves with.
		/// A disabled collider or an inactive object takes no part.
		/// </summary>
		public static void Trigger(GameObject obj, GameObject other)
		{
			Collider trigger = obj.GetComponent<Collider>(), entering = other.GetComponent<Collider>();
			if (!Touchable(trigger) || !Touchable(entering))
				return;
			foreach (var side in new[] { new KeyValuePair<GameObject, Collider>(obj, entering), new KeyValuePair<GameObject, Collider>(other, trigger) })
			{
				Send(side.Key, "OnTriggerEnter", side.Value);
				Rigidbody body = Body(side.Key);
				if (body != null && body.gameObject != side.Key)
					Send(body.gameObject, "OnTriggerEnter", side.Value);
			}
		}

		static bool Touchable(Collider c)
		{
			return c != null && c.enabled && IsLive(c.gameObject) && c.gameObject.activeInHierarchy;
		}

		/// <summary>What the physics reports when the other object hits obj: the contact is at obj's collider.</summary>
		public static void Collide(GameObject obj, GameObject other)
		{
			Rigidbody mine = Body(obj), theirs = Body(other);
			Vector3 velocity = (theirs != null ? theirs.velocity : Vector3.zero) - (mine != null ? mine.velocity : Vector3.zero);
			// Only obj is told of the hit, unlike Unity, which tells both objects; the velocity is
			// the other body's minus obj's, so a body moving at (0,0,5) into a resting obj gives
			// (0,0,5).
			Send(obj, "OnCollisionEnter", new Collision(obj.transform.position, velocity));
		}

		// The Rigidbody that the object moves with: its own or its nearest parent's.
		static Rigidbody Body(GameObject g)
		{
			for (Transform t = g.transform; t != null; t = t.parent)
				if (t.GetComponent<Rigidbody>() != null)
					return t.GetComponent<Rigidbody>();
			return null;
		}

		public static void Step(int frames = 1)
		{
			for (int i = 0; i < frames; i++)
				StepFrame();
		}

		static void StepFrame()
		{
			frame++;
			Time.Advance(FrameTime);
			keysDown.UnionWith(pressed);
			pressed.Clear();
			mouseDown = clicked;
			clicked = false;
			GameObject[] live = Live().ToArray();
			foreach (MonoBehaviour mb in Behaviours(live))
			{
				if (mb.awoken && !mb.started && mb.isEnabled)
				{
					mb.started = true;
					Call(mb, "Start");
				}
			}
			// Bodies move by their velocity once a frame, before Update, with no collision
			// detection, whereas Unity moves them in its physics steps.
			foreach (Rigidbody rb in live.SelectMany(g => g.components).OfType<Rigidbody>())
				if (!rb.isKinematic)
					rb.transform.position += rb.velocity * Time.deltaTime;
			foreach (MonoBehaviour mb in Behaviours(live))
				if (mb.started && mb.isEnabled)
					Call(mb, "Update");
			foreach (Invocation inv in invokes.ToArray())
			{
				if (inv.owner.destroyed)
					invokes.Remove(inv);
				else if (Time.now >= inv.next - 1e-6)
				{
					inv.next += inv.rate;
					if (Method(inv.owner.GetType(), inv.method).Length == 0)
					{
						Debug.Log("Error: Trying to Invoke method: " + inv.owner.GetType().Name + "." + inv.method + " couldn't be called.");
						invokes.Remove(inv);
					}
					else
						Call(inv.owner, inv.method);
				}
			}
			foreach (Coroutine co in coroutines.ToArray())
			{
				if (co.done || co.owner.destroyed || !co.owner.gameObject.activeInHierarchy)
					coroutines.Remove(co);
				else if (frame >= co.resumeFrame && (co.realtime ? Time.realNow : Time.now) >= co.resumeAt - 1e-6)
					Advance(co);
			}
			foreach (var d in doomed.ToArray())
			{
				if (Time.now >= d.Value - 1e-6)
				{
					doomed.Remove(d);
					DestroyNow(d.Key);
				}
			}
			keysDown.Clear();
			mouseDown = false;
			if (pendingLoad >= 0)
			{
				int index = pendingLoad;
				pendingLoad = -1;
				Load(index);
			}
		}

		// Each behaviour is checked again when its turn comes, as an earlier one may have turned it off.
		static IEnumerable<MonoBehaviour> Behaviours(GameObject[] live)
		{
			foreach (GameObject g in live)
				foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToArray())
					if (!mb.destroyed && g.activeInHierarchy)
						yield return mb;
		}

		internal static bool IsLive(GameObject g)
		{
			return !g.destroyed && !g.transform.root.gameObject.asset;
		}

		internal static IEnumerable<GameObject> Live()
		{
			return objects.Where(g => IsLive(g) && g.activeInHierarchy);
		}

		internal static IEnumerable<GameObject> Tree(GameObject g)
		{
			yield return g;
			foreach (Transform child in g.transform.children.ToArray())
				foreach (GameObject d in Tree(child.gameObject))
					yield return d;
		}

		// The object and the descendants whose own flags are on: those a deactivation turns off.
		static IEnumerable<GameObject> ActiveTree(GameObject g)
		{
			yield return g;
			foreach (Transform child in g.transform.children.ToArray())
				if (child.gameObject.active)
					foreach (GameObject d in ActiveTree(child.gameObject))
						yield return d;
		}

		internal static void Register(GameObject g)
		{
			objects.Add(g);
		}

		internal static void Added(Component c)
		{
			if (c is MonoBehaviour mb && !loading && IsLive(c.gameObject) && c.gameObject.activeInHierarchy)
				Wake(mb);
		}

		static void Wake(GameObject g)
		{
			foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToArray())
				if (!mb.awoken)
					Wake(mb);
		}

		static void Wake(MonoBehaviour mb)
		{
			if (!mb.awoken)
			{
				mb.awoken = true;
				Call(mb, "Awake");
			}
			if (mb.isEnabled && !mb.destroyed && mb.gameObject.activeInHierarchy)
				Call(mb, "OnEnable");
		}

		internal static void ActiveChanged(GameObject g, bool was)
		{
			if (loading || !IsLive(g) || was == g.activeInHierarchy)
				return;
			if (!was)
			{
				foreach (GameObject d in Tree(g).Where(d => d.activeInHierarchy).ToArray())
					foreach (MonoBehaviour mb in d.components.OfType<MonoBehaviour>().ToArray())
						Wake(mb);
			}
			else
			{
				foreach (GameObject d in ActiveTree(g).ToArray())
					Disable(d);
			}
		}

		static void Disable(GameObject g)
		{
			foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToArray())
			{
				coroutines.RemoveAll(co => co.owner == mb);
				if (mb.awoken && mb.isEnabled)
					Call(mb, "OnDisable");
			}
		}

		internal static void EnabledChanged(Behaviour b)
		{
			if (b is MonoBehaviour mb && mb.awoken && !loading && IsLive(b.gameObject) && b.gameObject.activeInHierarchy)
				Call(mb, mb.isEnabled ? "OnEnable" : "OnDisable");
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			var co = new Coroutine { owner = owner, routine = routine };
			coroutines.Add(co);
			Advance(co);
			return co;
		}

		// Runs the routine to its next yield and notes when it may go on.
		static void Advance(Coroutine co)
		{
			try
			{
				if (!co.routine.MoveNext())
				{
					co.done = true;
					return;
				}
			}
			catch (Exception e)
			{
				co.done = true;
				Report(e);
				return;
			}
			var wait = co.routine.Current as WaitForSeconds;
			var real = co.routine.Current as WaitForSecondsRealtime;
			co.realtime = real != null;
			// Any other yielded value, a nested IEnumerator included, just waits one frame,
			// whereas Unity would first run a nested IEnumerator to its end.
			co.resumeAt = wait != null ? Time.now + wait.seconds : co.realtime ? Time.realNow + real.seconds : 0;
			co.resumeFrame = frame + 1;
		}

		internal static void InvokeRepeating(MonoBehaviour owner, string method, float time, float rate)
		{
			invokes.Add(new Invocation { owner = owner, method = method, next = Time.now + time, rate = rate });
		}

		internal static void Destroy(Object obj, float t)
		{
			if (!ReferenceEquals(obj, null))
				doomed.Add(new KeyValuePair<Object, double>(obj, Time.now + t));
		}

		static void DestroyNow(Object obj)
		{
			// OnDestroy is never called in this stub, unlike Unity.
			if (obj.destroyed)
				return;
			if (obj is GameObject g)
			{
				if (IsLive(g) && g.activeInHierarchy)
					foreach (GameObject d in Tree(g).Where(d => d.activeInHierarchy).ToArray())
						Disable(d);
				if (g.transform.parentT != null)
					g.transform.parentT.children.Remove(g.transform);
				foreach (GameObject d in Tree(g).ToArray())
				{
					objects.Remove(d);
					MarkDestroyed(d);
				}
			}
			else if (obj is Component c)
			{
				if (c is MonoBehaviour mb && mb.awoken && mb.isEnabled && IsLive(c.gameObject) && c.gameObject.activeInHierarchy)
					Call(mb, "OnDisable");
				c.gameObject.components.Remove(c);
				c.destroyed = true;
			}
			else
				obj.destroyed = true;
		}

		static void MarkDestroyed(GameObject g)
		{
			g.destroyed = true;
			foreach (Component c in g.components)
				c.destroyed = true;
		}

		// Methods of that name from the most derived class that declares one, private ones too.
		static MethodInfo[] Method(Type type, string name)
		{
			string key = type.FullName + "." + name;
			if (!methods.TryGetValue(key, out MethodInfo[] found))
			{
				found = new MethodInfo[0];
				for (Type t = type; t != null && t != typeof(MonoBehaviour) && found.Length == 0; t = t.BaseType)
					found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.Where(m => m.Name == name && m.GetParameters().Length <= 1).ToArray();
				methods[key] = found;
			}
			return found;
		}

		/// <summary>Calls the method on each of the object's behaviours that has it; false when none has.</summary>
		internal static bool Send(GameObject g, string name, object value)
		{
			bool received = false;
			foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToArray())
				received |= Call(mb, name, value);
			return received;
		}

		static bool Call(MonoBehaviour mb, string name, object value = null)
		{
			MethodInfo[] found = Method(mb.GetType(), name);
			MethodInfo m = found.FirstOrDefault(x => x.GetParameters().Length == 1 && (value == null || x.GetParameters()[0].ParameterType.IsInstanceOfType(value)))
				?? found.FirstOrDefault(x => x.GetParameters().Length == 0);
			if (m == null)
				return false;
			try
			{
				object result = m.Invoke(mb, m.GetParameters().Length == 1 ? new[] { value } : null);
				if (result is IEnumerator routine)
					StartCoroutine(mb, routine);
			}
			catch (TargetInvocationException e)
			{
				Report(e.InnerException);
			}
			return true;
		}

		// As in Unity, a script's exception is logged and the frame goes on.
		static void Report(Exception e)
		{
			string where = (e.StackTrace ?? string.Empty).Split('\n').FirstOrDefault()?.Trim();
			Debug.Log("Error: " + e.GetType().Name + ": " + e.Message + " " + where);
		}

		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			GameObject source = original is Component oc ? oc.gameObject : original as GameObject;
			if (source == null)
				return original;
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			bool wasLoading = loading;
			loading = true;
			GameObject copy = CopyTree(source, null, map);
			foreach (var pair in map.ToArray())
				if (pair.Key is Component from && !(from is Transform))
					CopyFields(from, pair.Value, from.GetType(), map);
			copy.name = source.name + "(Clone)";
			copy.transform.position = position ?? source.transform.position;
			copy.transform.rotation = rotation ?? source.transform.rotation;
			loading = wasLoading;
			if (!loading && copy.activeInHierarchy)
				foreach (GameObject d in Tree(copy).Where(d => d.activeInHierarchy).ToArray())
					Wake(d);
			return (Object)map[original];
		}

		static GameObject CopyTree(GameObject source, Transform parent, Dictionary<object, object> map)
		{
			var copy = new GameObject(source.name) { tag = source.tag, layer = source.layer, active = source.active };
			map[source] = copy;
			map[source.transform] = copy.transform;
			if (parent != null)
			{
				copy.transform.parentT = parent;
				parent.children.Add(copy.transform);
			}
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localRotation = source.transform.localRotation;
			foreach (Component c in source.components)
			{
				if (c is Transform)
					continue;
				var n = (Component)Activator.CreateInstance(c.GetType(), true);
				if (c is Behaviour b)
					((Behaviour)n).isEnabled = b.isEnabled;
				copy.Attach(n);
				map[c] = n;
			}
			foreach (Transform child in source.transform.children)
				CopyTree(child.gameObject, copy.transform, map);
			return copy;
		}

		// Field values are copied; references into the copied hierarchy point at the copies.
		static void CopyFields(object from, object to, Type type, Dictionary<object, object> map)
		{
			// Private and non-serialized fields are copied too, whereas Unity's Instantiate copies
			// only serialized fields and leaves the others at their initial values.
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					f.SetValue(to, CopyValue(f.GetValue(from), map));
		}

		static object CopyValue(object value, Dictionary<object, object> map)
		{
			if (value == null || value is string || value is Delegate || value.GetType().IsValueType)
				return value;
			if (value is Object)
				return map.TryGetValue(value, out object copy) ? copy : value;
			if (value is Array array)
			{
				var a = (Array)array.Clone();
				for (int i = 0; i < a.Length; i++)
					a.SetValue(CopyValue(a.GetValue(i), map), i);
				return a;
			}
			Type type = value.GetType();
			if (value is IList list && type.IsGenericType)
			{
				var l = (IList)Activator.CreateInstance(type);
				foreach (object item in list)
					l.Add(CopyValue(item, map));
				return l;
			}
			if (type.IsDefined(typeof(SerializableAttribute), false) && type.Assembly != typeof(object).Assembly)
			{
				object n = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
				CopyFields(value, n, type, map);
				return n;
			}
			return value;
		}
	}
}
