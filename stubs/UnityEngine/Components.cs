// A plain stand-in for the Unity engine (not Unity): physics, sound, animation, sprite, camera and UI
// components. Sound, animation and sprites only keep what they were told.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ForceMode2D { Force }

	// Mass 1, no gravity: the velocity moves the object each fixed step.
	public class Rigidbody2D : Component
	{
		public Vector2 velocity;

		public void AddForce(Vector2 force, ForceMode2D mode)
		{
			velocity += force * 0.02f;
		}
	}

	// A box of its size times the object's scale, turned with the object.
	public class Collider2D : Behaviour
	{
		public bool isTrigger;
		public Vector2 size = new Vector2(1, 1);

		internal Vector2[] Corners()
		{
			double angle = transform.eulerAngles.z * Math.PI / 180;
			Vector2 c = transform.position, along = new Vector2((float)Math.Cos(angle), (float)Math.Sin(angle));
			Vector2 u = along * (size.x * Math.Abs(transform.localScale.x) / 2), v = new Vector2(-along.y, along.x) * (size.y * Math.Abs(transform.localScale.y) / 2);
			return new[] { c + u + v, c - u + v, c - u - v, c + u - v };
		}
	}

	public class Collision2D
	{
	}

	public class AudioClip : Object
	{
	}

	public class Sprite : Object
	{
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool mute;
		public int plays;

		public void PlayOneShot(AudioClip sound) => plays++;
		public void Play() => plays++;
	}

	public class Animator : Behaviour
	{
		Dictionary<string, bool> bools;
		public void SetBool(string name, bool value) => (bools ??= new Dictionary<string, bool>())[name] = value;
		public bool GetBool(string name) => bools?.GetValueOrDefault(name) ?? false;
	}

	public class SpriteRenderer : Component
	{
		public Sprite sprite;
		public Color color;
		public int sortingOrder;
	}

	// Screen and world points are the same here.
	public class Camera : Behaviour
	{
		public static Camera main = new Camera();
		public Vector3 ScreenToWorldPoint(Vector3 position) => position;
	}
}

namespace UnityEngine.UI
{
	public class Image : Behaviour
	{
		public float fillAmount = 1;
	}

	public class Text : Behaviour
	{
		public string text;
	}
}
