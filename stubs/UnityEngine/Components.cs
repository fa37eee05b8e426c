// Stand-in for Unity's UnityEngine (not available here): the built-in components and assets the game uses (camera,
// animation, audio, renderers, materials, textures, meshes, text assets). Nothing is drawn or heard: they keep
// their values, the camera projects points, an animation plays for the current frame only, audio as AudioSource says.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float depth;
		public float fieldOfView = 60f;
		public float nearClipPlane = 0.3f;
		public bool orthographic;
		public float orthographicSize = 5f;

		// The first enabled camera tagged "MainCamera" on an active object, else the first such camera.
		public static Camera main
		{
			get
			{
				Camera first = null;
				foreach (Camera c in PlayerLoop.s_cameras)
				{
					if (!c.gameObject.IsLive)
						continue;
					if (c.enabled && c.CompareTag("MainCamera"))
						return c;
					if ((object)first == null && c.enabled)
						first = c;
				}
				return first;
			}
		}

		private float Aspect { get { return (float)Screen.width / Screen.height; } }

		// Half the view's height at the given depth.
		private float HalfHeight(float depth)
		{
			return orthographic ? orthographicSize : (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * depth;
		}

		// Pixels (x, y) and the depth along the camera's forward (z).
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float h = HalfHeight(p.z);
			if (h == 0f)
				return new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, p.z);
			return new Vector3((p.x / (h * Aspect) + 1f) * 0.5f * Screen.width, (p.y / h + 1f) * 0.5f * Screen.height, p.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			float h = HalfHeight(position.z);
			Vector3 p = new Vector3((position.x / Screen.width * 2f - 1f) * h * Aspect, (position.y / Screen.height * 2f - 1f) * h, position.z);
			return transform.position + transform.rotation * p;
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 start = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
			return new Ray(start, orthographic ? transform.forward : start - transform.position);
		}
	}

	// A clip's data: its length and the events it sends at their times (otherwise it "ends after the current frame").
	public class AnimationClip : Object
	{
		public float length;
		internal readonly List<AnimationEvent> m_events = new List<AnimationEvent>();
		public void AddEvent(AnimationEvent evt) { m_events.Add(evt); }
	}

	public class AnimationEvent
	{
		public float time;
		public string functionName;
	}

	public class AnimationState
	{
		public string name;
		public float speed = 1f;
		public float time;
		public float length;
	}

	// Clip data doesn't exist here: a clip played "ends after the current frame", unless one with its length was added
	// (AddClip); that plays on (not rewound by another Play) for its length, sending its events to the object's scripts.
	public class Animation : Behaviour, IEnumerable
	{
		public AnimationClip clip;
		private Dictionary<string, AnimationState> m_states = new Dictionary<string, AnimationState>();
		private Dictionary<string, AnimationClip> m_clips = new Dictionary<string, AnimationClip>();
		private string m_playing;
		private int m_playFrame = -1;

		public AnimationState this[string name]
		{
			get
			{
				AnimationState state;
				if (!m_states.TryGetValue(name, out state))
					m_states[name] = state = new AnimationState { name = name, length = (object)clip != null && clip.name == name ? clip.length : 0f };
				return state;
			}
		}

		public IEnumerator GetEnumerator() { return new List<AnimationState>(m_states.Values).GetEnumerator(); }
		public bool isPlaying { get { return m_playing != null && (m_playFrame == Time.frameCount || Playing(m_playing) != null); } }
		public void AddClip(AnimationClip clip, string newName) { m_clips[newName] = clip; }

		// The added clip of that name while it plays (its time within its length).
		private AnimationClip Playing(string name)
		{
			AnimationClip data;
			return m_playing == name && m_clips.TryGetValue(name, out data) && this[name].time < data.length ? data : null;
		}

		// Each frame: the playing added clip's time moves on; the events it passes are sent.
		internal void Advance()
		{
			AnimationClip data = m_playing != null ? Playing(m_playing) : null;
			if ((object)data == null)
				return;
			AnimationState state = this[m_playing];
			float from = state.time;
			state.time += Time.deltaTime * state.speed;
			foreach (AnimationEvent evt in data.m_events.ToArray())
				if (evt.time >= from && evt.time < state.time)
					gameObject.SendMessage(evt.functionName);
		}
		public bool IsPlaying(string name) { return isPlaying && m_playing == name; }
		public bool Play() { return (object)clip != null && Play(clip.name); }

		public bool Play(string animation)
		{
			if (Playing(animation) != null)
				return true;
			this[animation].time = 0f;
			m_playing = animation;
			m_playFrame = Time.frameCount;
			return true;
		}

		public void CrossFade(string animation) { Play(animation); }
		public void CrossFade(string animation, float fadeLength) { Play(animation); }
		public void Stop() { m_playing = null; }

		internal override void OnCopied(Dictionary<Object, Object> map)
		{
			Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
			foreach (KeyValuePair<string, AnimationState> pair in m_states)
				states[pair.Key] = new AnimationState { name = pair.Value.name, speed = pair.Value.speed, time = pair.Value.time, length = pair.Value.length };
			m_states = states;
		}
	}

	public struct Keyframe
	{
		public float time;
		public float value;
		public Keyframe(float time, float value) { this.time = time; this.value = value; }
	}

	// A curve through its keys, straight between them and flat outside them.
	public class AnimationCurve
	{
		public Keyframe[] keys;
		public AnimationCurve(params Keyframe[] keys) { this.keys = keys ?? new Keyframe[0]; }

		public float Evaluate(float time)
		{
			if (keys.Length == 0)
				return 0f;
			if (time <= keys[0].time)
				return keys[0].value;
			for (int i = 1; i < keys.Length; i++)
			{
				if (time <= keys[i].time)
				{
					Keyframe a = keys[i - 1], b = keys[i];
					return b.time > a.time ? a.value + (b.value - a.value) * (time - a.time) / (b.time - a.time) : b.value;
				}
			}
			return keys[keys.Length - 1].value;
		}
	}

	public class Animator : Behaviour
	{
		private readonly Dictionary<string, bool> m_bools = new Dictionary<string, bool>();

		public void SetBool(string name, bool value) { m_bools[name] = value; }
	}

	public class AudioClip : Object
	{
	}

	// Plays nothing aloud: a clip is playing from Play until Stop or Pause, a looping one (music) till then, another (a
	// blank clip, no length) for the current frame only, as an animation; a looping clip's start and end are printed.
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public float volume = 1f;
		public float pitch = 1f;
		private bool m_playing;
		private int m_playFrame = -1;
		public bool isPlaying { get { return m_playing && (object)clip != null && (loop || m_playFrame == Time.frameCount); } }
		public void Play() { m_playing = (object)clip != null; m_playFrame = Time.frameCount; if (m_playing && loop) Console.WriteLine("[audio] play " + clip.name + " (loop)"); }
		public void Play(ulong delay) { Play(); }
		public void Pause() { Halt("pause"); }
		public void Stop() { Halt("stop"); }
		private void Halt(string how) { if (isPlaying && loop) Console.WriteLine("[audio] " + how + " " + clip.name); m_playing = false; }
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) { }
	}

	public class GUIText : Behaviour
	{
		public string text = "";
	}

	public class Shader : Object
	{
		private static readonly Dictionary<string, Shader> s_shaders = new Dictionary<string, Shader>();

		public static Shader Find(string name)
		{
			Shader shader;
			if (!s_shaders.TryGetValue(name, out shader))
				s_shaders[name] = shader = new Shader { name = name };
			return shader;
		}
	}

	// Properties by name; a new material has "_Color" (white), as Unity's default shader does.
	public class Material : Object
	{
		public Shader shader;
		public Texture mainTexture;
		public Vector2 mainTextureOffset;
		private Dictionary<string, Color> m_colors = new Dictionary<string, Color> { { "_Color", Color.white } };
		public Material() { }

		public Material(Material source)
		{
			name = source.name;
			shader = source.shader;
			mainTexture = source.mainTexture;
			mainTextureOffset = source.mainTextureOffset;
			m_colors = new Dictionary<string, Color>(source.m_colors);
		}

		internal override Object CloneAsset() { return new Material(this); }
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public bool HasProperty(string propertyName) { return m_colors.ContainsKey(propertyName); }

		public Color GetColor(string propertyName)
		{
			Color c;
			return m_colors.TryGetValue(propertyName, out c) ? c : Color.clear;
		}

		public void SetColor(string propertyName, Color color) { m_colors[propertyName] = color; }
	}

	public class Renderer : Component
	{
		private bool m_enabled = true;
		private Material m_shared;
		private Material m_own;
		public bool enabled { get { return m_enabled; } set { m_enabled = value; } }
		public Material sharedMaterial { get { return m_shared; } set { m_shared = value; m_own = null; } }

		// As in Unity, the renderer's own copy of the shared material, made on first use.
		public Material material
		{
			get
			{
				if ((object)m_own == null)
				{
					m_own = (object)m_shared != null ? new Material(m_shared) { name = m_shared.name + " (Instance)" } : new Material();
					m_shared = m_own;
				}
				return m_own;
			}
			set { m_shared = m_own = value; }
		}

		// The world box around the mesh of this object's MeshFilter (a point without one).
		public Bounds bounds
		{
			get
			{
				MeshFilter filter = GetComponent<MeshFilter>();
				if (filter == null || filter.sharedMesh == null)
					return new Bounds(transform.position, Vector3.zero);
				Bounds local = filter.sharedMesh.bounds;
				return Bounds.Around(transform, local.center, local.size);
			}
		}

		internal override void OnCopied(Dictionary<Object, Object> map) { m_own = null; }
	}

	public class MeshRenderer : Renderer
	{
	}

	public class TrailRenderer : Renderer
	{
		public float time = 5f;
	}

	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public int[] triangles = new int[0];
		public Bounds bounds;
		public int vertexCount { get { return vertices.Length; } }

		public void RecalculateBounds()
		{
			if (vertices.Length == 0)
			{
				bounds = new Bounds();
				return;
			}
			Vector3 lo = vertices[0], hi = vertices[0];
			foreach (Vector3 v in vertices)
			{
				lo = Vector3.Min(lo, v);
				hi = Vector3.Max(hi, v);
			}
			bounds = new Bounds((lo + hi) * 0.5f, hi - lo);
		}
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh;

		// As in Unity, a filter without a mesh gets a new, empty one.
		public Mesh mesh
		{
			get
			{
				if ((object)sharedMesh == null)
					sharedMesh = new Mesh();
				return sharedMesh;
			}
			set { sharedMesh = value; }
		}
	}

	public class TextAsset : Object
	{
		internal byte[] m_bytes;
		public string text { get { return new StreamReader(new MemoryStream(m_bytes), true).ReadToEnd(); } }
		public byte[] bytes { get { return m_bytes; } }
	}

	public class Texture : Object
	{
		internal int m_width;
		internal int m_height;
		public int width { get { return m_width; } }
		public int height { get { return m_height; } }
	}

	// Keeps the image bytes it was given; PNG sizes are read from the header.
	public class Texture2D : Texture
	{
		private byte[] m_png;
		public Texture2D() { }
		public Texture2D(int width, int height) { m_width = width; m_height = height; }

		public bool LoadImage(byte[] data)
		{
			if (data == null || data.Length < 24 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G')
				return false;
			m_png = (byte[])data.Clone();
			m_width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
			m_height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
			return true;
		}

		// The loaded image, or a blank (transparent) PNG of the texture's size.
		public byte[] EncodeToPNG() { return m_png != null ? (byte[])m_png.Clone() : BlankPng(Math.Max(m_width, 1), Math.Max(m_height, 1)); }

		private static byte[] BlankPng(int width, int height)
		{
			MemoryStream png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
			byte[] header = new byte[13];
			Put(header, 0, width);
			Put(header, 4, height);
			header[8] = 8;
			header[9] = 6;
			Chunk(png, "IHDR", header);
			MemoryStream pixels = new MemoryStream();
			using (System.IO.Compression.ZLibStream z = new System.IO.Compression.ZLibStream(pixels, System.IO.Compression.CompressionLevel.Fastest, true))
			{
				byte[] row = new byte[1 + width * 4];
				for (int y = 0; y < height; y++)
					z.Write(row, 0, row.Length);
			}
			Chunk(png, "IDAT", pixels.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		private static void Put(byte[] b, int at, int v)
		{
			b[at] = (byte)(v >> 24);
			b[at + 1] = (byte)(v >> 16);
			b[at + 2] = (byte)(v >> 8);
			b[at + 3] = (byte)v;
		}

		private static void Chunk(Stream s, string type, byte[] data)
		{
			byte[] b = new byte[12 + data.Length];
			Put(b, 0, data.Length);
			for (int i = 0; i < 4; i++)
				b[4 + i] = (byte)type[i];
			Array.Copy(data, 0, b, 8, data.Length);
			uint crc = 0xFFFFFFFF;
			for (int i = 4; i < 8 + data.Length; i++)
			{
				crc ^= b[i];
				for (int k = 0; k < 8; k++)
					crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
			}
			Put(b, 8 + data.Length, (int)~crc);
			s.Write(b, 0, b.Length);
		}
	}
}
