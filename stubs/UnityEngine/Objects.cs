// A plain stand-in for the Unity engine (not Unity): objects, components, transforms and scripts.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public enum Space { World, Self }

	public class Object
	{
		public virtual string name { get; set; }

		// Takes effect at the end of the frame, or after t seconds of game time.
		public static void Destroy(Object obj, float t = 0)
		{
			if (obj != null)
			{
				Engine.destroys.Add((obj, Engine.now + t));
			}
		}

		// Copies the object with its children and components; fields that point into the copied hierarchy
		// point at the copy. The copy is live and active.
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			var copies = new Dictionary<object, object>();
			// Only a GameObject can be copied here; Unity also takes a component, copying its
			// whole object and returning the copied component.
			List<Transform> hierarchy = ((GameObject)original).transform.Hierarchy().ToList();
			foreach (Transform t in hierarchy)
			{
				// Copies keep the original's name, where Unity adds "(Clone)", and the root is
				// made active below whatever the original's state, where Unity keeps that state.
				copies[t.gameObject] = t.gameObject.MemberwiseClone();
				foreach (Component c in t.gameObject.components)
				{
					copies[c] = c.MemberwiseClone();
				}
			}
			foreach (object copy in copies.Values)
			{
				for (System.Type type = copy.GetType(); type != null; type = type.BaseType)
				{
					foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						f.SetValue(copy, Remap(f.GetValue(copy), copies));
					}
				}
			}
			GameObject root = (GameObject)copies[original];
			root.transform.parentTransform = null;
			root.transform.position = position;
			root.transform.rotation = rotation;
			root.SetActive(true);
			Engine.objects.AddRange(hierarchy.Select(t => (GameObject)copies[t.gameObject]));
			return root;
		}

		static object Remap(object value, Dictionary<object, object> copies)
		{
			if (value is Object o && copies.TryGetValue(o, out object copy))
			{
				return copy;
			}
			if (value is Object[] array)
			{
				array = (Object[])array.Clone();
				for (int i = 0; i < array.Length; i++)
				{
					array[i] = (Object)Remap(array[i], copies);
				}
				return array;
			}
			return value;
		}
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public Transform transform;
		internal Component[] components = new Component[0];
		public bool activeSelf { get; private set; } = true;

		// A new object is live in the scene; Engine.Prefab takes it out.
		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T { gameObject = this };
			components = components.Append(c).ToArray();
			return c;
		}

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
		public void SetActive(bool value) => activeSelf = value;
		public static GameObject Find(string name) => Engine.Live().FirstOrDefault(g => g.name == name);
		public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
		/// <summary>
		/// An unknown tag gives an empty array here, where Unity throws for a tag that is not
		/// defined.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.Live().Where(g => g.tag == tag).ToArray();
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public bool CompareTag(string t) => gameObject.tag == t;
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		// Runs the routine to its first yield at once; it ends with its object.
		public void StartCoroutine(IEnumerator routine) => Engine.Resume(new Engine.Routine { owner = this, steps = routine });
	}

	public class WaitForSeconds
	{
		internal float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public class Transform : Component
	{
		internal Transform parentTransform;
		internal Transform[] children = new Transform[0];
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = new Vector3(1, 1, 1);

		// Setting it keeps the world position and rotation.
		public Transform parent
		{
			get => parentTransform;
			set
			{
				Vector3 p = position;
				Quaternion r = rotation;
				if (parentTransform != null)
				{
					parentTransform.children = parentTransform.children.Where(c => c != this).ToArray();
				}
				parentTransform = value;
				if (value != null)
				{
					value.children = value.children.Append(this).ToArray();
				}
				position = p;
				rotation = r;
			}
		}

		public Vector3 position
		{
			// Parent scale is left out of the world position here, unlike Unity, which scales the
			// local position by the parents' scales.
			get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
			set => localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
		}

		public Quaternion rotation
		{
			get => parent == null ? localRotation : parent.rotation * localRotation;
			set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
		}

		public Vector3 eulerAngles
		{
			get => rotation.eulerAngles;
			set => rotation = Quaternion.Euler(value.x, value.y, value.z);
		}

		public Vector3 right => rotation * Vector3.right;
		public Vector3 forward => rotation * new Vector3(0, 0, 1);

		public void Translate(Vector3 translation, Space relativeTo = Space.Self)
		{
			position += relativeTo == Space.Self ? rotation * translation : translation;
		}

		// Turns forward toward the point, keeping the world's up.
		public void LookAt(Vector3 worldPosition)
		{
			Vector3 f = (worldPosition - position).normalized;
			rotation = Quaternion.Euler((float)(-System.Math.Asin(f.y) * 180 / System.Math.PI), (float)(System.Math.Atan2(f.x, f.z) * 180 / System.Math.PI), 0);
		}

		internal IEnumerable<Transform> Hierarchy() => children.SelectMany(c => c.Hierarchy()).Prepend(this);
	}
}
