// Stand-in for the Unity engine's object model (UnityEngine.Object, GameObject, Component, Transform,
// MonoBehaviour, Collider2D, Camera and the components that only hold data). Scene objects live in
// Engine.objects; nothing is rendered or played.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public class Object {
		public string name;
		internal bool destroyed;

		/// <summary>A destroyed object equals null, as in the engine.</summary>
		public static bool operator ==(Object a, Object b)
		{
			return ReferenceEquals(a, b) || (ReferenceEquals(a, null) || a.destroyed) && (ReferenceEquals(b, null) || b.destroyed)
				&& (ReferenceEquals(a, null) || ReferenceEquals(b, null));
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return base.Equals(o); }
		public override int GetHashCode() { return base.GetHashCode(); }

		public static GameObject Instantiate(GameObject original)
		{
			return Instantiate(original, original.transform.position, original.transform.rotation);
		}

		/// <summary>Copies the object, its components' fields and its children into the scene.</summary>
		public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
		{
			GameObject copy = Copy(original, position, rotation);
			copy.name = original.name + "(Clone)";
			return copy;
		}

		static GameObject Copy(GameObject original, Vector3 position, Quaternion rotation)
		{
			GameObject copy = new GameObject(original.name) { tag = original.tag, activeSelf = original.activeSelf };
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			copy.transform.localScale = original.transform.localScale;
			foreach(Component c in original.components.Where(c => !(c is Transform)))
			{
				Component clone = (Component)c.MemberwiseClone();
				clone.gameObject = copy;
				copy.components.Add(clone);
			}
			foreach(Transform child in original.transform.children)
			{
				Copy(child.gameObject, position + (child.position - original.transform.position), child.rotation).transform.parent = copy.transform;
			}
			return copy;
		}

		/// <summary>Now: OnDestroy, then the children still under it. With a delay: at the end of a later frame.</summary>
		public static void Destroy(GameObject obj, float t = 0)
		{
			if(t > 0)
			{
				Engine.destroys.Add((obj, Engine.time + t));
				return;
			}
			if(obj == null)
			{
				return;
			}
			obj.destroyed = true;
			Engine.objects.Remove(obj);
			foreach(Component c in obj.components)
			{
				c.destroyed = true;
			}
			foreach(MonoBehaviour b in obj.GetComponents<MonoBehaviour>())
			{
				Engine.Call(b, "OnDestroy");
			}
			foreach(Transform child in obj.transform.children.ToArray())
			{
				Destroy(child.gameObject);
			}
		}

		public static void DontDestroyOnLoad(GameObject target)
		{
			target.kept = true;
		}
	}

	public class GameObject : Object {
		public string tag = "Untagged";
		public readonly Transform transform;
		internal List<Component> components = new List<Component>();
		internal bool kept;

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		public bool activeSelf { get; internal set; } = true;
		public bool activeInHierarchy { get { return activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public void SetActive(bool value) { activeSelf = value; }

		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T();
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		/// <summary>The first component of type T or of a subclass.</summary>
		public T GetComponent<T>() where T : Component { return components.OfType<T>().FirstOrDefault(); }
		public T[] GetComponents<T>() where T : Component { return components.OfType<T>().ToArray(); }

		/// <summary>The first active scene object with that name.</summary>
		public static GameObject Find(string name) { return Engine.objects.FirstOrDefault(g => g.activeInHierarchy && g.name == name); }
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } }

		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool awoken, started;

		/// <summary>Runs the routine to its first yield now; the engine resumes it when it is due.</summary>
		public void StartCoroutine(IEnumerator routine) { Engine.Resume(this, routine); }
	}

	public enum Space { World, Self }

	/// <summary>Position, rotation and scale are world values: children do not follow their parent.</summary>
	public class Transform : Component {
		public Vector3 position, localScale = new Vector3(1, 1, 1);
		public Quaternion rotation = Quaternion.identity;
		internal List<Transform> children = new List<Transform>();
		Transform parentTransform;

		public Transform parent
		{
			get { return parentTransform; }
			set {
				if(!ReferenceEquals(parentTransform, null)) parentTransform.children.Remove(this);
				parentTransform = value;
				if(!ReferenceEquals(value, null)) value.children.Add(this);
			}
		}

		public Vector3 up { get { return rotation * Vector3.up; } }

		public Transform Find(string name) { return children.FirstOrDefault(c => c.gameObject.name == name); }

		public void Rotate(Vector3 eulers) { rotation = rotation * Quaternion.Euler(eulers); }
		public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z)); }

		/// <summary>Along the object's own axes, unless Space.World is passed.</summary>
		public void Translate(Vector3 translation, Space relativeTo = Space.Self)
		{
			position += relativeTo == Space.World ? translation : rotation * translation;
		}
	}

	/// <summary>A circle trigger; the radius is scaled by localScale.x.</summary>
	public class Collider2D : Behaviour {
		public float radius = 0.5f;
	}

	/// <summary>Orthographic, 5 units half-height, over an 800x600 screen; it turns with the camera.</summary>
	public class Camera : Behaviour {
		public static Camera main
		{
			get { return Engine.objects.Where(g => g.activeInHierarchy && g.tag == "MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null); }
		}

		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			return transform.position + transform.rotation * new Vector3((p.x - 400) / 60, (p.y - 300) / 60, p.z);
		}
	}

	public class LineRenderer : Component {
		Vector3[] positions = new Vector3[0];

		public int positionCount { get { return positions.Length; } }

		public void SetVertexCount(int count) { Array.Resize(ref positions, count); }
		public void SetPosition(int index, Vector3 position) { positions[index] = position; }
	}

	/// <summary>A blank placeholder with a name.</summary>
	public class Sprite : Object { }

	public class SpriteRenderer : Component {
		public Sprite sprite;
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour {
		public AudioClip clip;

		/// <summary>Nothing is heard: it says which clip starts.</summary>
		public void Play() { Debug.Log("Music: " + clip.name); }
	}

	public class AnimationClip : Object {
		public float length;
	}
}

namespace UnityEngine.UI {
	public class Text : Component {
		public string text = "";
	}
}
