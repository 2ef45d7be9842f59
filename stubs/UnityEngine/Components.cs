// Stands in for the Unity engine: the built-in components that the scripts use, without physics, rendering or sound.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class HideInInspector : Attribute { }

	public class SerializeField : Attribute { }

	public class RequireComponent : Attribute
	{
		public Type type;

		public RequireComponent(Type type)
		{
			this.type = type;
		}
	}

	public class Animator : Behaviour
	{
		public readonly Dictionary<string, object> values = new Dictionary<string, object>();

		public void SetInteger(string name, int value) { values[name] = value; }
		public void SetFloat(string name, float value) { values[name] = value; }
		public void SetBool(string name, bool value) { values[name] = value; }
		public void SetTrigger(string name) { values[name] = true; }

		public float GetFloat(string name)
		{
			object value;
			return values.TryGetValue(name, out value) ? (float)value : 0f;
		}
	}

	public class AudioSource : Behaviour
	{
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	[Flags]
	public enum RigidbodyConstraints { None = 0, FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64 }

	public class Rigidbody : Component
	{
		public RigidbodyConstraints constraints;
		public bool useGravity;
		public Vector3 force;

		public void AddForce(Vector3 force)
		{
			this.force += force;
		}
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
	}

	public class BoxCollider : Collider { }

	public class CharacterController : Collider
	{
		public Vector3 center;

		public void Move(Vector3 motion)
		{
			// Moves by the whole motion with no collision, unlike Unity, whose controller stops
			// against colliders.
			transform.position += motion;
		}
	}

	public class NavMeshAgent : Behaviour
	{
		public float speed = 3.5f;
		Vector3? destination;

		public void SetDestination(Vector3 target)
		{
			destination = target;
		}

		void Update()
		{
			if (destination == null)
				return;
			var way = destination.Value - transform.position;
			float step = speed * Time.deltaTime;
			bool arrives = way.magnitude <= step;
			transform.position = arrives ? destination.Value : transform.position + way.normalized * step;
			if (arrives)
				destination = null;
		}
	}

	public class TextMesh : Component
	{
		public string text;
	}

	public class Camera : Behaviour
	{
		public static Camera main
		{
			get { return GameObject.FindGameObjectsWithTag("MainCamera").Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled); }
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			// Returns the point unchanged, unlike Unity, which projects screen pixels through the
			// camera into world space.
			return position;
		}
	}
}
