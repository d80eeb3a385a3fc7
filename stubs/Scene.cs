// Stands in for the Unity engine: the scene's objects and components, assets, and the player loop that runs the behaviours.
// No rendering, no network, no physics.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string objectName;
		internal bool destroyed;

		public virtual string name
		{
			get { return objectName; }
			set { objectName = value; }
		}

		// As in the engine, a destroyed object equals null and tests false.
		public static bool operator ==(Object a, Object b)
		{
			bool aGone = (object)a == null || a.destroyed;
			bool bGone = (object)b == null || b.destroyed;
			return aGone || bGone ? aGone && bGone : ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static implicit operator bool(Object o) { return (object)o != null && !o.destroyed; }

		// Copies the whole hierarchy with its components and their field values; references inside the hierarchy point at the copies.
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			Dictionary<Object, Object> copies = new Dictionary<Object, Object>();
			GameObject copy = Copy((GameObject)original, null, copies);
			copy.name = original.name + "(Clone)";
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			foreach (Object o in copies.Values)
			{
				if (o is Component)
				{
					Remap((Component)o, copies);
				}
			}
			foreach (Object o in new List<Object>(copies.Values))
			{
				if (o is MonoBehaviour)
				{
					Player.Add((MonoBehaviour)o);
				}
			}
			return copy;
		}

		static GameObject Copy(GameObject source, Transform parent, Dictionary<Object, Object> copies)
		{
			GameObject copy = new GameObject(source.name);
			copy.layer = source.layer;
			copies[source] = copy;
			copies[source.transform] = copy.transform;
			copy.transform.parent = parent;
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localRotation = source.transform.localRotation;
			copy.transform.localScale = source.transform.localScale;
			foreach (Component c in source.components)
			{
				if (!(c is Transform))
				{
					copies[c] = c.CopyTo(copy);
				}
			}
			foreach (Transform child in source.transform.children.ToArray())
			{
				Copy(child.gameObject, copy.transform, copies);
			}
			return copy;
		}

		static void Remap(Component c, Dictionary<Object, Object> copies)
		{
			Object copy;
			for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					object v = f.GetValue(c);
					System.Array a = v as System.Array;
					if (v is Object && copies.TryGetValue((Object)v, out copy))
					{
						f.SetValue(c, copy);
					}
					else if (a != null)
					{
						a = (System.Array)a.Clone();
						for (int i = 0; a.Rank == 1 && i < a.Length; i++)
						{
							if (a.GetValue(i) is Object && copies.TryGetValue((Object)a.GetValue(i), out copy))
							{
								a.SetValue(copy, i);
							}
						}
						f.SetValue(c, a);
					}
				}
			}
		}

		// The object and its children leave the scene.
		public static void Destroy(Object o)
		{
			GameObject g = o as GameObject;
			// Only a GameObject is destroyed here; any other object is ignored, unlike Unity,
			// which also removes a destroyed component. The object is also marked gone at once,
			// where Unity destroys it at the end of the frame.
			if (!g)
			{
				return;
			}
			if (g.transform.parent != null)
			{
				g.transform.parent.children.Remove(g.transform);
			}
			MarkDestroyed(g);
		}

		static void MarkDestroyed(GameObject g)
		{
			g.destroyed = true;
			foreach (Component c in g.components)
			{
				c.destroyed = true;
			}
			foreach (Transform child in g.transform.children)
			{
				MarkDestroyed(child.gameObject);
			}
		}
	}

	public enum PrimitiveType { Cube }

	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		public int layer;
		public Transform transform;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform();
			transform.owner = this;
			components.Add(transform);
			Player.objects.Add(this);
		}

		public Renderer renderer { get { return (Renderer)GetComponent(typeof(Renderer)); } }

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
			{
				if (type.IsInstanceOfType(c))
				{
					return c;
				}
			}
			return null;
		}

		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type);
			c.owner = this;
			components.Add(c);
			if (c is MonoBehaviour)
			{
				Player.Add((MonoBehaviour)c);
			}
			return c;
		}

		/// <summary>
		/// Any object that is not destroyed is found here, while Unity's Find returns only active
		/// objects.
		/// </summary>
		public static GameObject Find(string name)
		{
			foreach (GameObject g in Player.objects)
			{
				if (!g.destroyed && g.name == name)
				{
					return g;
				}
			}
			return null;
		}

		public static GameObject CreatePrimitive(PrimitiveType type)
		{
			GameObject g = new GameObject(type.ToString());
			g.AddComponent(typeof(Renderer));
			return g;
		}
	}

	public class Component : Object
	{
		internal GameObject owner;

		public GameObject gameObject { get { return owner; } }
		public Transform transform { get { return owner.transform; } }
		public Renderer renderer { get { return owner.renderer; } }
		public GUIText guiText { get { return (GUIText)owner.GetComponent(typeof(GUIText)); } }

		public override string name
		{
			get { return owner.name; }
			set { owner.name = value; }
		}

		public Component GetComponent(Type type) { return owner.GetComponent(type); }

		internal virtual Component CopyTo(GameObject target)
		{
			Component c = (Component)MemberwiseClone();
			c.owner = target;
			target.components.Add(c);
			return c;
		}
	}

	public sealed class Transform : Component, IEnumerable
	{
		Transform parentTransform;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = new Vector3(1, 1, 1);

		// Re-parenting keeps the world position and rotation, as in the engine.
		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				Vector3 p = position;
				Quaternion r = rotation;
				if (parentTransform != null)
				{
					parentTransform.children.Remove(this);
				}
				parentTransform = value;
				if (value != null)
				{
					value.children.Add(this);
				}
				position = p;
				rotation = r;
			}
		}

		public Vector3 position
		{
			get { return parentTransform == null ? localPosition : parentTransform.rotation * localPosition + parentTransform.position; }
			set { localPosition = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position); }
		}

		public Quaternion rotation
		{
			get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
			set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
		}

		public Vector3 up { get { return rotation * Vector3.up; } }

		public void Translate(float x, float y, float z) { position = position + rotation * new Vector3(x, y, z); }

		public void LookAt(Vector3 target) { rotation = Quaternion.LookRotation(target - position, Vector3.up); }

		public void LookAt(Transform target, Vector3 worldUp) { rotation = Quaternion.LookRotation(target.position - position, worldUp); }

		/// <summary>
		/// Only direct children match, by exact name; Unity's Find also takes a slash-separated
		/// path to a deeper descendant.
		/// </summary>
		public Transform Find(string childName)
		{
			foreach (Transform child in children)
			{
				if (child.name == childName)
				{
					return child;
				}
			}
			return null;
		}

		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
	}

	public class Material
	{
		public Color color = Color.white;
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material = new Material();

		// Each copy gets its own material, as in the engine.
		internal override Component CopyTo(GameObject target)
		{
			Renderer r = (Renderer)base.CopyTo(target);
			r.material = new Material();
			r.material.color = material.color;
			return r;
		}
	}

	public class GUIText : Component
	{
		public string text = "";
	}

	public class Camera : Component
	{
		static Camera mainCamera;

		// Found once, and again only when that camera is gone.
		public static Camera main
		{
			// Takes the first object with any Camera component, where Unity looks for an enabled
			// camera tagged MainCamera.
			get
			{
				for (int i = 0; !mainCamera && i < Player.objects.Count; i++)
				{
					mainCamera = (Camera)Player.objects[i].GetComponent(typeof(Camera));
				}
				return mainCamera;
			}
		}

		// Nothing is rendered, so a ray carries nothing: there are no colliders to hit.
		public Ray ScreenPointToRay(Vector3 position) { return new Ray(); }
	}

	// There are no colliders in the stand-in: a ray hits nothing.
	public static class Physics
	{
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
		{
			hitInfo = new RaycastHit();
			return false;
		}
	}

	public class Texture : Object
	{
		public int width;
		public int height;
	}

	public enum TextureFormat { ARGB32, DXT5 }

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}

		/// <summary>
		/// The format and mipmap arguments are ignored in this stub, unlike Unity, where they set
		/// the texture's format and mip chain.
		/// </summary>
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }

		/// <summary>
		/// Only the size changes here; Unity's Resize also applies the given format and mipmap
		/// setting.
		/// </summary>
		public bool Resize(int width, int height, TextureFormat format, bool hasMipMap)
		{
			this.width = width;
			this.height = height;
			return true;
		}

		/// <summary>
		/// Does nothing here; Unity's Compress converts the texture to a DXT format.
		/// </summary>
		public void Compress(bool highQuality) { }

		/// <summary>
		/// Does nothing here; Unity's Apply uploads the changed pixels to the graphics card.
		/// </summary>
		public void Apply() { }
	}

	// There is no network here: a download is done at once, failed, with nothing loaded.
	public class WWW
	{
		public WWW(string url) { }

		public bool isDone { get { return true; } }

		public string error { get { return "no network"; } }

		public void LoadImageIntoTexture(Texture2D texture) { }

		public void Dispose() { }
	}

	public class YieldInstruction { }

	public class WaitForSeconds : YieldInstruction
	{
		internal float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal bool done;
		object waitingFor;
		float resumeTime;
		int yieldFrame;

		internal void Step()
		{
			done = !routine.MoveNext();
			waitingFor = done ? null : routine.Current;
			yieldFrame = Player.frameCount;
			if (waitingFor is WaitForSeconds)
			{
				resumeTime = Time.time + ((WaitForSeconds)waitingFor).seconds;
			}
		}

		// null waits a frame, WaitForSeconds its time, a WWW until it is done, a coroutine until it ends.
		internal bool ready
		{
			get
			{
				if (waitingFor is WaitForSeconds)
				{
					return Time.time >= resumeTime;
				}
				if (waitingFor is Coroutine)
				{
					return ((Coroutine)waitingFor).done;
				}
				return Player.frameCount > yieldFrame && (!(waitingFor is WWW) || ((WWW)waitingFor).isDone);
			}
		}
	}

	public class MonoBehaviour : Component
	{
		internal bool awoken;
		internal bool started;

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine c = new Coroutine();
			c.owner = this;
			c.routine = routine;
			c.Step();
			if (!c.done)
			{
				Player.coroutines.Add(c);
			}
			return c;
		}

		public void Invoke(string methodName, float time)
		{
			Player.invokes.Add(new KeyValuePair<float, KeyValuePair<MonoBehaviour, string>>(Time.time + time, new KeyValuePair<MonoBehaviour, string>(this, methodName)));
		}
	}

	// The engine's player loop, driven by the start: Load wakes the scene it built, each Frame runs one frame.
	public static class Player
	{
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static List<KeyValuePair<float, KeyValuePair<MonoBehaviour, string>>> invokes = new List<KeyValuePair<float, KeyValuePair<MonoBehaviour, string>>>();
		internal static int frameCount;
		static bool loaded;

		// An empty scene at time zero.
		public static void Reset()
		{
			foreach (GameObject g in objects)
			{
				Object.Destroy(g);
			}
			objects.Clear();
			behaviours.Clear();
			coroutines.Clear();
			invokes.Clear();
			frameCount = 0;
			loaded = false;
			Time.time = 0;
			Time.deltaTime = 0;
			Time.timeScale = 1;
			Screen.fullScreen = false;
			Application.hasQuit = false;
			GUI.Reset();
		}

		// Every behaviour of the built scene gets Awake; Start comes with the first frame.
		public static void Load()
		{
			loaded = true;
			foreach (MonoBehaviour b in behaviours.ToArray())
			{
				Awake(b);
			}
		}

		internal static void Add(MonoBehaviour b)
		{
			b.awoken = false;
			b.started = false;
			behaviours.Add(b);
			if (loaded)
			{
				Awake(b);
			}
		}

		static void Awake(MonoBehaviour b)
		{
			b.awoken = true;
			Send(b, "Awake");
		}

		public static void Frame(float deltaTime)
		{
			frameCount++;
			Time.deltaTime = deltaTime;
			Time.time += deltaTime * Time.timeScale;
			objects.RemoveAll(g => g.destroyed);
			behaviours.RemoveAll(b => b.destroyed);
			MonoBehaviour[] live = behaviours.ToArray();
			foreach (MonoBehaviour b in live)
			{
				if (!b.started && !b.destroyed)
				{
					b.started = true;
					Send(b, "Start");
				}
			}
			foreach (MonoBehaviour b in live)
			{
				if (!b.destroyed)
				{
					Send(b, "Update");
				}
			}
			foreach (KeyValuePair<float, KeyValuePair<MonoBehaviour, string>> call in invokes.ToArray())
			{
				if (call.Key <= Time.time)
				{
					invokes.Remove(call);
					Send(call.Value.Key, call.Value.Value);
				}
			}
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (!c.owner || c.ready)
				{
					c.done = c.done || !c.owner;
					if (!c.done)
					{
						c.Step();
					}
				}
			}
			coroutines.RemoveAll(c => c.done);
			if (GUI.eventPending)
			{
				GUIPass(live);
			}
			GUIPass(live);
		}

		// One OnGUI pass: the event pass takes a queued click or key, the repaint pass draws what the frame shows.
		static void GUIPass(MonoBehaviour[] live)
		{
			GUI.BeginPass();
			foreach (MonoBehaviour b in live)
			{
				if (!b.destroyed)
				{
					Send(b, "OnGUI");
				}
			}
			GUI.EndPass();
		}

		// Calls a message the behaviour declares; like the engine, a script's exception is logged and the loop goes on.
		static void Send(MonoBehaviour b, string message)
		{
			MethodInfo m = b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			try
			{
				if (m != null && b)
				{
					m.Invoke(b, null);
				}
			}
			catch (TargetInvocationException e)
			{
				Debug.LogError(e.InnerException);
			}
		}
	}
}
