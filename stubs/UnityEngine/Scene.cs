// Stand-in for the game engine (UnityEngine): the scene's objects and components, with the
// renderer's and physics' parts that src/ calls. Nothing is drawn.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using StbImageWriteSharp;

namespace UnityEngine
{
	public class Object
	{
		public string name;

		/// <summary>
		/// Copies a GameObject: "name(Clone)" with its tag, active state, place and a copy of each
		/// component.
		/// </summary>
		public static Object Instantiate(Object original)
		{
			GameObject source = (GameObject)original;
			GameObject copy = new GameObject(source.name + "(Clone)");
			copy.tag = source.tag;
			copy.SetActive(source.activeSelf);
			copy.transform.position = source.transform.position;
			copy.transform.rotation = source.transform.rotation;
			foreach (Component component in source.components.Where(c => !(c is Transform)))
			{
				component.CopyTo(copy);
			}
			return copy;
		}

		public static void Destroy(Object obj)
		{
			Engine.objects.Remove(obj as GameObject);
		}
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		internal readonly List<Component> components = new List<Component>();

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		public Transform transform { get; }
		public bool activeSelf { get; private set; } = true;
		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		public Rigidbody2D rigidbody2D => GetComponent<Rigidbody2D>();

		public void SetActive(bool value)
		{
			activeSelf = value;
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T();
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		public T GetComponent<T>() where T : Component
		{
			return components.OfType<T>().FirstOrDefault();
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			return FindGameObjectsWithTag(tag).FirstOrDefault();
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return Engine.objects.Where(o => o.tag == tag && o.activeInHierarchy).ToArray();
		}
	}

	public class Component : Object
	{
		internal bool awoken;
		internal bool started;

		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public Rigidbody2D rigidbody2D => GetComponent<Rigidbody2D>();
		public Camera camera => GetComponent<Camera>();

		public T GetComponent<T>() where T : Component
		{
			return gameObject.GetComponent<T>();
		}

		internal void CopyTo(GameObject owner)
		{
			Component copy = (Component)MemberwiseClone();
			copy.gameObject = owner;
			copy.awoken = false;
			copy.started = false;
			owner.components.Add(copy);
		}
	}

	public class MonoBehaviour : Component
	{
		/// <summary>
		/// Runs the named coroutine method (private too) at once, up to its first yield.
		/// </summary>
		public void StartCoroutine(string methodName)
		{
			Engine.Resume(new Engine.Routine { body = (System.Collections.IEnumerator)Engine.Call(this, methodName) });
		}
	}

	public class Transform : Component
	{
		private Transform parentTransform;
		private readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion rotation = Quaternion.identity;

		/// <summary>
		/// The parent's position plus the local position turned by the parent's rotation.
		/// </summary>
		public Vector3 position
		{
			get
			{
				return parentTransform == null ? localPosition : parentTransform.position + parentTransform.rotation * localPosition;
			}
			set
			{
				Quaternion turn = parentTransform == null ? Quaternion.identity : parentTransform.rotation;
				Vector3 offset = parentTransform == null ? value : value - parentTransform.position;
				localPosition = new Quaternion(-turn.x, -turn.y, -turn.z, turn.w) * offset;
			}
		}

		/// <summary>
		/// Setting the parent keeps the world position.
		/// </summary>
		public Transform parent
		{
			get
			{
				return parentTransform;
			}
			set
			{
				Vector3 world = position;
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
				position = world;
			}
		}

		public Transform GetChild(int index)
		{
			return children[index];
		}
	}

	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public float angularVelocity;
		public bool isKinematic;
		public float mass = 1;
		private Vector2 force;

		public void AddForce(Vector2 force)
		{
			this.force += force;
		}

		public bool IsSleeping()
		{
			return isKinematic || (velocity == Vector2.zero && angularVelocity == 0);
		}

		/// <summary>
		/// One physics step: the forces since the last step change the velocity, which then moves
		/// and turns the body. No gravity and no collisions.
		/// </summary>
		internal void Step(float seconds)
		{
			velocity += force / mass * seconds;
			force = Vector2.zero;
			transform.position += (Vector3)(velocity * seconds);
			transform.rotation = Quaternion.Euler(0, 0, transform.rotation.eulerAngles.z + angularVelocity * seconds);
		}
	}

	public class Camera : Component
	{
		public bool orthographic;
		public float orthographicSize = 5;

		public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();
	}

	public class LineRenderer : Component
	{
		private readonly Vector3[] positions = new Vector3[2];
		public float startWidth;
		public float endWidth;
		public Color startColor;
		public Color endColor;

		public void SetWidth(float start, float end)
		{
			startWidth = start;
			endWidth = end;
		}

		public void SetColors(Color start, Color end)
		{
			startColor = start;
			endColor = end;
		}

		public void SetPosition(int index, Vector3 position)
		{
			positions[index] = position;
		}

		public Vector3 GetPosition(int index)
		{
			return positions[index];
		}
	}

	public class GUIText : Component
	{
		public string text;
	}

	public class SpriteRenderer : Component
	{
		public Color color = Color.white;
	}

	public class Texture2D : Object
	{
		private readonly int width;
		private readonly int height;
		private readonly byte[] pixels;

		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			this.width = width;
			this.height = height;
			pixels = new byte[width * height * 3];
		}

		/// <summary>
		/// Copies that part of the last frame into the texture at (x, y); the renderer is a
		/// stand-in, so the frame is blank (black).
		/// </summary>
		public void ReadPixels(Rect source, int x, int y)
		{
			for (int row = y; row < y + (int)source.height; row++)
			{
				Array.Clear(pixels, (row * width + x) * 3, (int)source.width * 3);
			}
		}

		public void Apply()
		{
		}

		public byte[] EncodeToPNG()
		{
			using (MemoryStream png = new MemoryStream())
			{
				new ImageWriter().WritePng(pixels, width, height, ColorComponents.RedGreenBlue, png);
				return png.ToArray();
			}
		}
	}
}
