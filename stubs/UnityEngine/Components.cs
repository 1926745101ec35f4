// Stand-in for the Unity engine, which these machines lack: the components, assets and event types
// that the game's scripts use. There is no sound device, renderer or particle system: each keeps its
// state for the start to show.
using System;

namespace UnityEngine
{
	public class AudioClip : Object
	{
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float pitch = 1;
		public bool isPlaying;
		/// <summary>The clip last played with PlayOneShot.</summary>
		public AudioClip oneShot;

		public void Play()
		{
			isPlaying = true;
		}

		public void Stop()
		{
			isPlaying = false;
		}

		public void PlayOneShot(AudioClip clip)
		{
			oneShot = clip;
		}
	}

	public class Rigidbody : Component
	{
		public bool useGravity = true;
		public Vector3 velocity;
		public float mass = 1;
		public float drag;
		internal Vector3 force; // world axes, gathered for the next physics step
		internal Vector3 spin; // degrees per second about its own axes

		public void AddRelativeForce(float x, float y, float z)
		{
			force += transform.rotation * new Vector3(x, y, z);
		}
	}

	public class ConstantForce : Component
	{
		public Vector3 force;
		public Vector3 relativeTorque;
	}

	/// <summary>A box centred on its object, of the size that the scene sets; rotation is ignored.</summary>
	public class Collider : Component
	{
		public bool isTrigger;
		public Vector3 size;

		internal Vector3 min { get { return transform.position - size / 2; } }
		internal Vector3 max { get { return transform.position + size / 2; } }
	}

	/// <summary>Its wheel is size.y across and rolls with its rigidbody along its own forward axis.</summary>
	public class WheelCollider : Collider
	{
		public float rpm
		{
			get
			{
				Rigidbody body = Physics.Body(this);
				if(!body)
					return 0;
				Vector3 f = transform.rotation * Vector3.forward;
				float along = body.velocity.x * f.x + body.velocity.y * f.y + body.velocity.z * f.z;
				return (float)(along / (Math.PI * size.y) * 60);
			}
		}
	}

	public class Material : Object
	{
		public Vector2 mainTextureOffset;
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material = new Material();
	}

	public class ParticleEmitter : Component
	{
		public bool emit;
	}

	public class Camera : Behaviour
	{
	}

	public class GUITexture : Behaviour
	{
	}

	public class GUISkin : Object
	{
	}

	public class Texture2D : Object
	{
	}

	public class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName)
		{
		}
	}

	public class Collision
	{
		internal GameObject receiver;
		public Collider collider;
		public ContactPoint[] contacts;
	}

	public struct ContactPoint
	{
		public Collider thisCollider;
	}

	public struct RaycastHit
	{
		public float distance;
	}

	public struct Touch
	{
		public Vector2 position;
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}
}

namespace UnityEngine.Internal
{
	public class ExcludeFromDocsAttribute : Attribute
	{
	}
}
