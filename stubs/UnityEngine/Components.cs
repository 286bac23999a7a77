// Stand-in for the Unity engine (UnityEngine): cameras, animation, particles, renderers, materials
// and the legacy GUI components, with the state the game's scripts read and write. Nothing is
// drawn: Unity's renderer is not rebuilt.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Camera : Behaviour
	{
		public bool orthographic = true;
		public float orthographicSize = 5;

		public Rect pixelRect
		{
			get { return new Rect(0, 0, Screen.width, Screen.height); }
		}

		public float aspect
		{
			get { return Screen.height == 0 ? 1 : (float)Screen.width / Screen.height; }
		}

		public float GetScreenHeight()
		{
			return Screen.height;
		}

		/// <summary>An orthographic projection: pixels map onto the camera's view rectangle, z in front of it.</summary>
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			float x = (position.x / Screen.width * 2 - 1) * orthographicSize * aspect;
			float y = (position.y / Screen.height * 2 - 1) * orthographicSize;
			return transform.position + transform.right * x + transform.up * y + transform.forward * position.z;
		}
	}

	/// <summary>A clip of a set length; where endMessage is set, the clip sends it to its object when it ends, standing for an animation event.</summary>
	public sealed class AnimationClip : Object
	{
		public float length;
		public string endMessage;

		public AnimationClip(string name, float length, string endMessage = null)
		{
			this.name = name;
			this.length = length;
			this.endMessage = endMessage;
		}
	}

	public sealed class AnimationState
	{
		public readonly AnimationClip clip;
		public float time;
		public float speed = 1;
		public bool enabled;

		internal AnimationState(AnimationClip clip)
		{
			this.clip = clip;
		}

		public string name
		{
			get { return clip.name; }
		}

		public float length
		{
			get { return clip.length; }
		}
	}

	public sealed class Animation : Behaviour
	{
		public AnimationClip clip;
		public AnimationClip[] clips = new AnimationClip[0];
		[NonSerialized]
		Dictionary<string, AnimationState> states;

		Dictionary<string, AnimationState> States
		{
			get
			{
				if (states == null)
				{
					states = new Dictionary<string, AnimationState>();
					foreach (AnimationClip c in clips)
						states[c.name] = new AnimationState(c);
					if (clip != null && !states.ContainsKey(clip.name))
						states[clip.name] = new AnimationState(clip);
				}
				return states;
			}
		}

		public AnimationState this[string name]
		{
			get { return States.TryGetValue(name, out AnimationState s) ? s : null; }
		}

		public bool Play()
		{
			return clip != null && Play(clip.name);
		}

		public bool Play(string name)
		{
			AnimationState state = this[name];
			if (state == null)
			{
				Debug.LogWarning("The animation state " + name + " could not be played because it couldn't be found!");
				return false;
			}
			foreach (AnimationState s in States.Values)
				if (s != state)
					s.enabled = false;
			if (!state.enabled)
			{
				if (state.speed >= 0 && state.time >= state.length)
					state.time = 0;
				else if (state.speed < 0 && state.time <= 0)
					state.time = state.length;
			}
			state.enabled = true;
			return true;
		}

		public void CrossFade(string name)
		{
			Play(name);
		}

		public bool IsPlaying(string name)
		{
			AnimationState s = this[name];
			return s != null && s.enabled;
		}

		public void Stop()
		{
			foreach (AnimationState s in States.Values)
			{
				s.enabled = false;
				s.time = 0;
			}
		}

		void Update()
		{
			foreach (AnimationState s in new List<AnimationState>(States.Values))
			{
				if (!s.enabled)
					continue;
				s.time += Time.deltaTime * s.speed;
				if ((s.speed >= 0 && s.time >= s.length) || (s.speed < 0 && s.time <= 0))
				{
					s.time = Mathf.Clamp(s.time, 0, s.length);
					s.enabled = false;
					if (!string.IsNullOrEmpty(s.clip.endMessage))
						SendMessage(s.clip.endMessage, SendMessageOptions.DontRequireReceiver);
				}
			}
		}
	}

	public sealed class ParticleSystem : Component
	{
		public bool enableEmission = true;
		[NonSerialized]
		public bool isPlaying;

		public void Play()
		{
			isPlaying = true;
		}

		public void Stop()
		{
			isPlaying = false;
		}
	}

	public class Texture : Object
	{
	}

	public sealed class Shader : Object
	{
		static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();

		public static Shader Find(string name)
		{
			if (!shaders.TryGetValue(name, out Shader shader))
				shaders[name] = shader = new Shader { name = name };
			return shader;
		}
	}

	public sealed class Material : Object
	{
		public Shader shader;
		public Texture mainTexture;
		public Color color = Color.white;
		public Vector2 mainTextureOffset;
		public int renderQueue = 2000;
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material = new Material();
	}

	public sealed class GUIText : Behaviour
	{
		public string text = string.Empty;
	}

	public sealed class GUITexture : Behaviour
	{
		public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
	}

	[Serializable]
	public sealed class GUIStyle
	{
	}
}
