// Stand-in for the Unity player loop, written for running SuperGrav outside Unity; not Unity's code.
// The program or test that plays Unity's part drives everything through Host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
	public static class Host
	{
		public const float FrameTime = 1f / 60f;

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<Camera> cameras = new List<Camera>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();
		static readonly List<Object> destroyQueue = new List<Object>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		internal static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
		internal static string pendingScene;
		static bool building;
		internal static string activeScene = "";
		internal static int frameCount;
		internal static float time;

		// Exceptions thrown by the game's messages are written to Log (or standard error) and kept in Errors,
		// and the frame goes on, as in Unity; set ThrowExceptions to let them through instead.
		public static bool ThrowExceptions;
		public static readonly List<Exception> Errors = new List<Exception>();
		// Where Debug.Log and Debug.LogError write; null writes nothing.
		public static TextWriter Log;
		// A user the sign-in service has signed in (null: nobody, as in the program); the service still answers every request false.
		public static string SignedInUserName;
		// What the game sent to the service, a line each: "ReportScore board score", "ReportProgress achievement percent".
		public static readonly List<string> SocialReports = new List<string>();
		// The labelled buttons that the last frame's OnGUI drew, a line each: "label X,Y", X, Y the screen point at their centre.
		public static readonly List<string> GuiButtons = new List<string>();

		public static bool QuitRequested { get; private set; }
		public static event Action Quit;

		public static string ActiveSceneName { get { return activeScene; } }
		public static int FrameCount { get { return frameCount; } }

		public static void RegisterScene(string name, Action build) { scenes[name] = build; }
		public static void RegisterResource(string path, Object asset) { resources[path] = asset; }

		public static void LoadFirstScene(string name) { LoadSceneNow(name); }

		// Creates objects the way a scene is loaded: the inspector fields the action fills are in place
		// before any Awake, which then runs (with OnEnable) on everything active, in creation order.
		public static void Build(Action build)
		{
			if (building)
			{
				build();
				return;
			}
			building = true;
			try { build(); }
			finally { building = false; }
			for (int i = 0; i < behaviours.Count; i++) RefreshBehaviour(behaviours[i]);
		}

		// A prefab: lives outside the scene, gets no messages and is not found; Instantiate makes live copies.
		// Objects parented under it become part of it (parent them before adding components).
		public static GameObject CreatePrefab(string name)
		{
			GameObject go = new GameObject(name);
			MakeAsset(go);
			return go;
		}

		public static string PersistentDataPath
		{
			get { return Application.persistentDataPath; }
			set { Application.persistentPath = value; }
		}

		public static void SetScreenSize(int width, int height) { Screen.SetResolution(width, height, Screen.fullScreen, 60); }

		public static void RunFrames(int count)
		{
			for (int i = 0; i < count; i++) RunFrame();
		}

		public static void RunFrame()
		{
			frameCount++;
			time = frameCount * FrameTime;
			Input.BeginFrame();
			for (int i = 0; i < behaviours.Count; i++)
			{
				MonoBehaviour mb = behaviours[i];
				if (!mb.started && mb.awoken && mb.isEnabled && !mb.destroyed && mb.owner.activeInHierarchy)
				{
					mb.started = true;
					Call(mb, "Start");
				}
			}
			RunPhase("FixedUpdate");
			RunPhase("Update");
			RunPhase("LateUpdate");
			GuiButtons.Clear();
			RunPhase("OnGUI");
			RunInvokes();
			while (destroyQueue.Count > 0)
			{
				Object[] queued = destroyQueue.ToArray();
				destroyQueue.Clear();
				foreach (Object o in queued) Destroy(o);
			}
			if (pendingScene != null)
			{
				string scene = pendingScene;
				pendingScene = null;
				LoadSceneNow(scene);
			}
			Compact();
		}

		public static void Reset()
		{
			foreach (GameObject go in objects.ToArray())
				if (!go.destroyed) DestroyTree(go);
			objects.Clear();
			behaviours.Clear();
			cameras.Clear();
			invokes.Clear();
			destroyQueue.Clear();
			pendingScene = null;
			building = false;
			activeScene = "";
			frameCount = 0;
			time = 0f;
			QuitRequested = false;
			Errors.Clear();
			Input.Reset();
			Screen.Reset();
			Cursor.visible = true;
			GUI.skin = new GUISkin();
			PlayerPrefs.Unload();
			SignedInUserName = null;
			SocialReports.Clear();
			GuiButtons.Clear();
		}

		// Input, as it stands for the frames that follow.
		public static void PressKey(KeyCode key) { Input.fedKeys.Add(key); }
		public static void ReleaseKey(KeyCode key) { Input.fedKeys.Remove(key); }
		public static void ReleaseAllKeys() { Input.fedKeys.Clear(); }
		// Text typed during the next frame only (Input.inputString).
		public static void TypeText(string text) { Input.fedText += text; }
		public static bool MousePresent { get { return Input.present; } set { Input.present = value; } }
		public static void SetMousePosition(float x, float y) { Input.fedMouse = new Vector3(x, y, 0f); }
		public static void PressMouseButton(int button) { Input.fedKeys.Add(KeyCode.Mouse0 + button); }
		public static void ReleaseMouseButton(int button) { Input.fedKeys.Remove(KeyCode.Mouse0 + button); }
		// A finger held at a screen point; the phase (Began, Moved, Stationary, Ended) follows from frame to frame.
		public static void SetTouch(int fingerId, float x, float y) { Input.fedFingers[fingerId] = new Vector2(x, y); }
		public static void ReleaseTouch(int fingerId) { Input.fedFingers.Remove(fingerId); }
		public static void SetJoystickNames(params string[] names) { Input.joystickNames = (string[])names.Clone(); }
		public static void SetAxis(string name, float value) { Input.axes[name] = value; }

		internal static void RequestQuit()
		{
			QuitRequested = true;
			if (Quit != null) Quit();
		}

		internal static void Report(Exception e)
		{
			if (ThrowExceptions) ExceptionDispatchInfo.Capture(e).Throw();
			Errors.Add(e);
			(Log ?? Console.Error).WriteLine(e);
		}

		// --- Messages ---

		static readonly Dictionary<(Type, string), Action<MonoBehaviour>> methodCache = new Dictionary<(Type, string), Action<MonoBehaviour>>();

		static Action<MonoBehaviour> FindMethod(Type type, string name)
		{
			Action<MonoBehaviour> action;
			if (methodCache.TryGetValue((type, name), out action)) return action;
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				MethodInfo m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				if (m == null) continue;
				ParameterExpression p = Expression.Parameter(typeof(MonoBehaviour));
				action = Expression.Lambda<Action<MonoBehaviour>>(Expression.Call(Expression.Convert(p, t), m), p).Compile();
				break;
			}
			methodCache[(type, name)] = action;
			return action;
		}

		static void Call(MonoBehaviour mb, string message)
		{
			Action<MonoBehaviour> action = FindMethod(mb.GetType(), message);
			if (action == null) return;
			try { action(mb); }
			catch (Exception e) { Report(e); }
		}

		static void RunPhase(string message)
		{
			int count = behaviours.Count;
			for (int i = 0; i < count; i++)
			{
				MonoBehaviour mb = behaviours[i];
				if (mb.started && mb.isEnabled && !mb.destroyed && mb.owner.activeInHierarchy) Call(mb, message);
			}
		}

		// Awake and OnEnable for what has just become active or enabled.
		internal static void Refresh(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour) RefreshBehaviour((MonoBehaviour)c);
			foreach (Transform child in go.transformComponent.children.ToArray())
				Refresh(child.gameObject);
		}

		internal static void RefreshBehaviour(MonoBehaviour mb)
		{
			if (mb.destroyed || building) return;
			if (!mb.owner.activeInHierarchy)
			{
				mb.enabledCalled = false;
				return;
			}
			if (!mb.awoken)
			{
				mb.awoken = true;
				Call(mb, "Awake");
				if (mb.destroyed || !mb.owner.activeInHierarchy) return;
			}
			if (!mb.isEnabled) mb.enabledCalled = false;
			else if (!mb.enabledCalled)
			{
				mb.enabledCalled = true;
				Call(mb, "OnEnable");
			}
		}

		internal static void ParentChanged(GameObject go)
		{
			Transform parent = go.transformComponent.parentTransform;
			if (parent != null && parent.gameObject.isAsset) MakeAsset(go);
			else Refresh(go);
		}

		static void MakeAsset(GameObject go)
		{
			go.isAsset = true;
			objects.Remove(go);
			foreach (Transform child in go.transformComponent.children) MakeAsset(child.gameObject);
		}

		// --- Invoke ---

		internal sealed class Invocation
		{
			public MonoBehaviour target;
			public string method;
			public float time;
		}

		internal static void AddInvoke(MonoBehaviour target, string method, float delay)
		{
			invokes.Add(new Invocation { target = target, method = method, time = time + delay });
		}

		static void RunInvokes()
		{
			List<Invocation> due = invokes.Where(i => i.time <= time + 1e-4f).OrderBy(i => i.time).ToList();
			foreach (Invocation i in due)
			{
				if (!invokes.Remove(i) || i.target.destroyed) continue;
				if (FindMethod(i.target.GetType(), i.method) == null) Debug.LogError("Trying to Invoke method: " + i.target.GetType().Name + "." + i.method + " couldn't be called.");
				else Call(i.target, i.method);
			}
		}

		// --- Destroy and scenes ---

		internal static void QueueDestroy(Object o)
		{
			if (!destroyQueue.Contains(o)) destroyQueue.Add(o);
		}

		internal static void Destroy(Object o)
		{
			if (o.destroyed) return;
			GameObject go = o as GameObject;
			Component c = o as Component;
			if (go != null)
			{
				go.transformComponent.SetParentRaw(null);
				DestroyTree(go);
			}
			else if (c is Transform) Debug.LogError("Destroying the Transform component is not permitted.");
			else
			{
				if (c != null) c.owner.components.Remove(c);
				o.destroyed = true;
			}
		}

		internal static void DestroyNow(Object o)
		{
			Destroy(o);
			Compact();
		}

		static void DestroyTree(GameObject go)
		{
			go.destroyed = true;
			foreach (Component c in go.components) c.destroyed = true;
			foreach (Transform child in go.transformComponent.children) DestroyTree(child.gameObject);
		}

		static void Compact()
		{
			objects.RemoveAll(go => go.destroyed);
			behaviours.RemoveAll(mb => mb.destroyed);
			cameras.RemoveAll(c => c.destroyed);
			invokes.RemoveAll(i => i.target.destroyed);
		}

		static void LoadSceneNow(string name)
		{
			Action build;
			if (!scenes.TryGetValue(name, out build)) throw new InvalidOperationException("No builder is registered for scene '" + name + "'.");
			foreach (GameObject go in objects.ToArray())
				if (!go.destroyed && go.transformComponent.parentTransform == null && !go.dontDestroyOnLoad) DestroyTree(go);
			Compact();
			activeScene = name;
			Build(build);
		}

		// --- Instantiate ---

		internal static Object Clone(Object original, Transform parent, bool worldSpace)
		{
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject go = original as GameObject;
			Component comp = original as Component;
			if (go == null && comp == null)
			{
				Object copy = (Object)CopyFields(original, RuntimeHelpers.GetUninitializedObject(original.GetType()), AllFields(original.GetType()), map);
				copy.objectName = original.objectName + "(Clone)";
				return copy;
			}
			GameObject source = go ?? comp.gameObject;
			List<Component> sources = new List<Component>();
			GameObject root = CloneTree(source, null, map, sources);
			root.objectName = source.objectName + "(Clone)";
			if (parent != null && worldSpace) root.transformComponent.parent = parent;
			else if (parent != null) root.transformComponent.SetParentRaw(parent);
			foreach (Component c in sources) CopyFields(c, map[c], ComponentFields(c.GetType()), map);
			Refresh(root);
			return go != null ? root : (Object)map[comp];
		}

		static GameObject CloneTree(GameObject source, Transform parent, Dictionary<object, object> map, List<Component> sources)
		{
			GameObject clone = new GameObject(source.objectName);
			clone.tag = source.tag;
			clone.layer = source.layer;
			clone.isStatic = source.isStatic;
			clone.active = source.active;
			map[source] = clone;
			Transform st = source.transformComponent;
			Transform ct = clone.transformComponent;
			ct.localPos = st.localPos;
			ct.localRot = st.localRot;
			ct.localScl = st.localScl;
			ct.SetParentRaw(parent);
			map[st] = ct;
			foreach (Component c in source.components)
			{
				if (c is Transform) continue;
				Component cc = (Component)Activator.CreateInstance(c.GetType(), true);
				if (c is Behaviour) ((Behaviour)cc).isEnabled = ((Behaviour)c).isEnabled;
				clone.Attach(cc);
				map[c] = cc;
				sources.Add(c);
			}
			foreach (Transform child in st.children) CloneTree(child.gameObject, ct, map, sources);
			return clone;
		}

		static object CopyFields(object from, object to, FieldInfo[] fields, Dictionary<object, object> map)
		{
			if (!from.GetType().IsValueType) map[from] = to;
			foreach (FieldInfo f in fields) f.SetValue(to, CopyValue(f.GetValue(from), map));
			return to;
		}

		// Values copied the way Unity's clone copies them: references into the cloned hierarchy point at the clones,
		// arrays, lists and serializable objects are copied, other objects are shared.
		static object CopyValue(object value, Dictionary<object, object> map)
		{
			if (value == null) return null;
			Type type = value.GetType();
			if (IsPlain(type)) return value;
			object done;
			if (!type.IsValueType && map.TryGetValue(value, out done)) return done;
			if (value is Object) return value;
			Array array = value as Array;
			if (array != null)
			{
				Array copy = (Array)array.Clone();
				map[value] = copy;
				if (array.Rank == 1 && !IsPlain(type.GetElementType()))
					for (int i = 0; i < copy.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), map), i);
				return copy;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList list = (IList)Activator.CreateInstance(type);
				map[value] = list;
				foreach (object item in (IList)value) list.Add(CopyValue(item, map));
				return list;
			}
			if (type.IsValueType || (type.IsDefined(typeof(SerializableAttribute), false) && type.Assembly != typeof(object).Assembly && !typeof(Delegate).IsAssignableFrom(type)))
				return CopyFields(value, RuntimeHelpers.GetUninitializedObject(type), AllFields(type), map);
			return value;
		}

		static readonly Dictionary<Type, bool> plainTypes = new Dictionary<Type, bool>();

		// Values with nothing to copy inside: primitives, enums, strings and structs made only of them.
		static bool IsPlain(Type type)
		{
			bool plain;
			if (plainTypes.TryGetValue(type, out plain)) return plain;
			plain = type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal);
			if (!plain && type.IsValueType) plain = AllFields(type).All(f => IsPlain(f.FieldType));
			plainTypes[type] = plain;
			return plain;
		}

		static readonly Dictionary<Type, FieldInfo[]> allFields = new Dictionary<Type, FieldInfo[]>();
		static readonly Dictionary<Type, FieldInfo[]> componentFields = new Dictionary<Type, FieldInfo[]>();

		static FieldInfo[] AllFields(Type type)
		{
			FieldInfo[] fields;
			if (!allFields.TryGetValue(type, out fields))
			{
				fields = Fields(type, null);
				allFields[type] = fields;
			}
			return fields;
		}

		// A component's own fields, without the engine's bookkeeping in Object, Component, Behaviour and MonoBehaviour.
		static FieldInfo[] ComponentFields(Type type)
		{
			FieldInfo[] fields;
			if (!componentFields.TryGetValue(type, out fields))
			{
				fields = Fields(type, IsEngineBase);
				componentFields[type] = fields;
			}
			return fields;
		}

		static FieldInfo[] Fields(Type type, Func<Type, bool> stop)
		{
			List<FieldInfo> fields = new List<FieldInfo>();
			for (Type t = type; t != null && (stop == null || !stop(t)); t = t.BaseType)
				fields.AddRange(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly));
			return fields.ToArray();
		}

		static bool IsEngineBase(Type t)
		{
			return t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour) || t == typeof(Transform);
		}

		// Unity's serializer leaves no serialized array or string null: they come empty.
		internal static void ApplySerializerDefaults(Component c)
		{
			for (Type t = c.GetType(); !IsEngineBase(t); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || f.GetValue(c) != null) continue;
					if (f.FieldType == typeof(string)) f.SetValue(c, "");
					else if (f.FieldType.IsArray && f.FieldType.GetArrayRank() == 1 && IsSerializedElement(f.FieldType.GetElementType()))
						f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), 0));
				}
			}
		}

		static bool IsSerializedElement(Type e)
		{
			if (e.IsArray || e.IsGenericType) return false;
			if (e.IsPrimitive || e.IsEnum || e == typeof(string) || typeof(Object).IsAssignableFrom(e)) return true;
			if (e.Assembly == typeof(Object).Assembly) return e.IsValueType;
			return e.IsDefined(typeof(SerializableAttribute), false) && e.Assembly != typeof(object).Assembly;
		}
	}
}
