// Plain stand-ins for what only draws or sounds: cameras (screen and world points map 1:1),
// renderers, sprites, textures, materials, lights, particles, animators, audio sources and clips.
// They keep the state the scripts set and play or draw nothing.
using System;

namespace UnityEngine
{
	public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }

	public class Camera : Behaviour
	{
		public float depth;
		public bool orthographic = true;
		public float orthographicSize = 1f;
		public float fieldOfView = 60f;
		public float nearClipPlane = -10f, farClipPlane = 10f;
		public int cullingMask = -1;
		public CameraClearFlags clearFlags = CameraClearFlags.Depth;
		public Color backgroundColor = Color.black;
		public Rect rect = new Rect(0, 0, 1, 1);
		public float aspect { get { return (float)Screen.width / Screen.height; } }
		public int pixelWidth { get { return Screen.width; } }
		public int pixelHeight { get { return Screen.height; } }

		/// <summary>
		/// Unity's Camera.main gives null when no enabled camera is tagged MainCamera, but this
		/// stub then falls back to the first enabled camera of any tag.
		/// </summary>
		public static Camera main
		{
			get
			{
				foreach (Camera c in allCameras) if (c.CompareTag("MainCamera")) return c;
				Camera[] all = allCameras;
				return all.Length > 0 ? all[0] : null;
			}
		}
		public static Camera[] allCameras { get { return Array.FindAll(FindObjectsOfType<Camera>(), c => c.enabled); } }
		public static int allCamerasCount { get { return allCameras.Length; } }

		/// <summary>
		/// Screen and world points come back unchanged, unlike Unity, which projects them through
		/// the camera's view and projection.
		/// </summary>
		public Vector3 ScreenToWorldPoint(Vector3 p) { return p; }
		public Vector3 WorldToScreenPoint(Vector3 p) { return p; }
		public Vector3 ScreenToViewportPoint(Vector3 p) { return new Vector3(p.x / Screen.width, p.y / Screen.height, p.z); }
		public Vector3 ViewportToWorldPoint(Vector3 p) { return new Vector3(p.x * Screen.width, p.y * Screen.height, p.z); }
		public Vector3 WorldToViewportPoint(Vector3 p) { return ScreenToViewportPoint(p); }
		public Vector3 ViewportToScreenPoint(Vector3 p) { return ViewportToWorldPoint(p); }
		public void Render() { }
	}

	public class Texture : Object
	{
		public int width = 2, height = 2;
		public FilterMode filterMode;
		public TextureWrapMode wrapMode;
	}
	public enum FilterMode { Point, Bilinear, Trilinear }
	public enum TextureWrapMode { Repeat, Clamp }
	public enum TextureFormat { ARGB32 = 5, RGB24 = 3, RGBA32 = 4 }

	public class Texture2D : Texture
	{
		public Texture2D() { }
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }
		public void Apply() { }
		public void SetPixel(int x, int y, Color c) { }
		/// <summary>
		/// GetPixel always returns Color.clear and SetPixel stores nothing, unlike Unity, which
		/// keeps and returns the pixels.
		/// </summary>
		public Color GetPixel(int x, int y) { return Color.clear; }
		/// <summary>
		/// LoadImage reports success without reading the data and leaves width and height as they
		/// were. Unity decodes the image and resizes the texture to it.
		/// </summary>
		public bool LoadImage(byte[] data) { return true; }
		public byte[] EncodeToPNG() { return new byte[0]; }
	}

	public class RenderTexture : Texture { }

	public class Sprite : Object
	{
		Texture2D _texture;
		public Texture2D texture { get { return _texture ?? (_texture = new Texture2D { name = name }); } }
		public Rect rect = new Rect(0, 0, 2, 2);
		public Bounds bounds = new Bounds(Vector3.zero, Vector3.one);
		public Vector2 pivot;
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { _texture = texture, rect = rect, pivot = pivot, name = texture != null ? texture.name : "" }; }
	}

	public class Shader : Object
	{
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Material : Object
	{
		public Shader shader;
		public Color color = Color.white;
		public Texture mainTexture;
		public int renderQueue;
		public Material() { }
		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source) { if (source != null) { shader = source.shader; color = source.color; mainTexture = source.mainTexture; } }
		/// <summary>
		/// Any property name sets or reads the one color field, whereas Unity keeps a separate
		/// value for each shader property.
		/// </summary>
		public void SetColor(string property, Color c) { color = c; }
		public Color GetColor(string property) { return color; }
		public void SetFloat(string property, float v) { }
		public void SetTexture(string property, Texture t) { mainTexture = t; }
	}

	public class Mesh : Object { public Vector3[] vertices = new Vector3[0]; public int[] triangles = new int[0]; }
	public class MeshFilter : Component { public Mesh mesh = new Mesh(); public Mesh sharedMesh; }

	public class Font : Object { }


	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material = new Material();
		public Material sharedMaterial;
		public Material[] materials = new Material[0];
		public Material[] sharedMaterials = new Material[0];
		public string sortingLayerName = "Default";
		public int sortingLayerID;
		public int sortingOrder;
		public bool useLightProbes;
		public bool receiveShadows;
		public Rendering.ShadowCastingMode shadowCastingMode;
		public Rendering.ReflectionProbeUsage reflectionProbeUsage;
		public bool isVisible { get { return enabled && gameObject.activeInHierarchy; } }
		/// <summary>
		/// These bounds are the transform's position and lossy scale, not the extents of the
		/// rendered geometry as in Unity.
		/// </summary>
		public Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }
	}

	public class MeshRenderer : Renderer { }
	public class LineRenderer : Renderer { public void SetPosition(int index, Vector3 p) { } public void SetVertexCount(int count) { } }
	public class TrailRenderer : Renderer { public float time; }

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
		public bool flipX, flipY;
	}

	public enum LightType { Spot = 0, Directional = 1, Point = 2 }

	public class Light : Behaviour
	{
		public LightType type = LightType.Point;
		public float range = 10f;
		public float intensity = 1f;
		public float spotAngle = 30f;
		public Color color = Color.white;
	}

	public class AudioClip : Object
	{
		public float length = 1f;
		public int samples, channels = 1, frequency = 44100;
		float[] data;
		public bool LoadAudioData() { return true; }
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency, length = frequency > 0 ? (float)lengthSamples / frequency : 0f };
		}
		// the sample data (samples x channels floats, interleaved); a clip never set holds silence
		public bool GetData(float[] target, int offsetSamples)
		{
			for (int i = 0; i < target.Length; i++)
			{
				int j = offsetSamples * channels + i;
				target[i] = data != null && j < data.Length ? data[j] : 0f;
			}
			return true;
		}
		public bool SetData(float[] source, int offsetSamples)
		{
			if (data == null || data.Length < samples * channels) data = new float[samples * channels];
			for (int i = 0; i < source.Length && offsetSamples * channels + i < data.Length; i++) data[offsetSamples * channels + i] = source[i];
			return true;
		}
	}

	public enum AudioRolloffMode { Logarithmic = 0, Linear = 1, Custom = 2 }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool loop;
		public bool mute;
		public bool playOnAwake = true;
		public float spatialBlend;
		public float minDistance = 1f, maxDistance = 500f;
		public AudioRolloffMode rolloffMode;
		public int priority = 128;
		public bool ignoreListenerVolume, ignoreListenerPause;
		float _time;
		bool playing, paused;

		/// <summary>A playing source is playing until its clip's length has passed, unless it loops.</summary>
		public bool isPlaying { get { return playing && !paused && (loop || clip == null || time < clip.length); } }
		public float time { get { return _time + (playing && !paused ? Time.unscaledTime - startedAt : 0f); } set { _time = value; startedAt = Time.unscaledTime; } }
		float startedAt;

		public void Play() { playing = true; paused = false; _time = 0f; startedAt = Time.unscaledTime; }
		/// <summary>
		/// The delay is ignored and playback starts at once, unlike Unity.
		/// </summary>
		public void Play(ulong delay) { Play(); }
		public void PlayDelayed(float delay) { Play(); }
		public void Stop() { playing = false; paused = false; _time = 0f; }
		public void Pause() { if (playing && !paused) { _time = time; paused = true; } }
		public void UnPause() { if (paused) { paused = false; startedAt = Time.unscaledTime; } }
		public void PlayOneShot(AudioClip c) { }
		public void PlayOneShot(AudioClip c, float volumeScale) { }
		public static void PlayClipAtPoint(AudioClip c, Vector3 position) { }
	}

	public class AudioListener : Behaviour
	{
		public static float volume = 1f;
		public static bool pause;
	}

	public class RuntimeAnimatorController : Object { }
	public class AnimationClip : Object { public float length = 1f; public bool legacy; public WrapMode wrapMode; }
	public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

	public class Animator : Behaviour
	{
		public RuntimeAnimatorController runtimeAnimatorController;
		public float speed = 1f;
		readonly System.Collections.Generic.Dictionary<string, object> parameters = new System.Collections.Generic.Dictionary<string, object>();
		public string currentState { get; private set; }
		public void SetBool(string name, bool value) { parameters[name] = value; }
		public bool GetBool(string name) { object v; return parameters.TryGetValue(name, out v) && (bool)v; }
		/// <summary>
		/// A trigger stays set until ResetTrigger, since no transition here consumes it as Unity's
		/// would.
		/// </summary>
		public void SetTrigger(string name) { parameters[name] = true; }
		public void ResetTrigger(string name) { parameters.Remove(name); }
		public void SetFloat(string name, float value) { parameters[name] = value; }
		public float GetFloat(string name) { object v; return parameters.TryGetValue(name, out v) ? (float)v : 0f; }
		public void SetInteger(string name, int value) { parameters[name] = value; }
		public int GetInteger(string name) { object v; return parameters.TryGetValue(name, out v) ? (int)v : 0; }
		public void Play(string stateName) { currentState = stateName; }
		public void Play(string stateName, int layer) { currentState = stateName; }
		public void Play(string stateName, int layer, float normalizedTime) { currentState = stateName; }
		public void Rebind() { }
	}

	public class AnimationState
	{
		public string name;
		public float speed = 1f, time, length = 1f, normalizedTime;
		public WrapMode wrapMode;
	}

	public class Animation : Behaviour, System.Collections.IEnumerable
	{
		public AnimationClip clip;
		public bool playAutomatically = true;
		public WrapMode wrapMode;
		string playingName;
		public bool isPlaying { get { return playingName != null; } }
		/// <summary>
		/// Each read gives a fresh AnimationState, so changes made to it are lost. Unity returns
		/// the state of the clip with that name, or null if there is none.
		/// </summary>
		public AnimationState this[string name] { get { return new AnimationState { name = name }; } }
		public bool Play() { playingName = clip != null ? clip.name : ""; return true; }
		public bool Play(string animation) { playingName = animation; return true; }
		public void Stop() { playingName = null; }
		public void Stop(string name) { playingName = null; }
		public bool IsPlaying(string name) { return playingName == name; }
		public void CrossFade(string animation) { playingName = animation; }
		public System.Collections.IEnumerator GetEnumerator() { return new AnimationState[0].GetEnumerator(); }
	}

	public class ParticleSystem : Component
	{
		public bool playOnAwake = true;
		public bool loop;
		public bool enableEmission = true;
		public float duration = 1f;
		public float startSize = 1f, startSpeed = 1f, startLifetime = 1f;
		public Color startColor = Color.white;
		public float emissionRate = 10f;
		public int maxParticles = 1000;
		public float playbackSpeed = 1f;
		bool playing;
		public bool isPlaying { get { return playing; } }
		public bool isStopped { get { return !playing; } }
		public bool isPaused { get; private set; }
		/// <summary>
		/// particleCount is always 0 here, since nothing is emitted.
		/// </summary>
		public int particleCount { get { return 0; } }
		public EmissionModule emission { get { return new EmissionModule(this); } }
		public MainModule main { get { return new MainModule(this); } }
		public void Play() { playing = true; }
		public void Play(bool withChildren) { playing = true; }
		public void Stop() { playing = false; }
		public void Stop(bool withChildren) { playing = false; }
		/// <summary>
		/// Pause sets isPaused but leaves isPlaying true, and Play does not clear isPaused; in
		/// Unity a paused system is not playing.
		/// </summary>
		public void Pause() { isPaused = true; }
		public void Clear() { }
		public void Clear(bool withChildren) { }
		public void Simulate(float t) { }
		public void Emit(int count) { }
		public bool IsAlive() { return playing; }
		public bool IsAlive(bool withChildren) { return playing; }

		public struct EmissionModule
		{
			readonly ParticleSystem ps;
			internal EmissionModule(ParticleSystem ps) { this.ps = ps; }
			public bool enabled { get { return ps.enableEmission; } set { ps.enableEmission = value; } }
		}
		public struct MainModule
		{
			readonly ParticleSystem ps;
			internal MainModule(ParticleSystem ps) { this.ps = ps; }
			public bool loop { get { return ps.loop; } set { ps.loop = value; } }
			public float duration { get { return ps.duration; } }
		}
	}

	public class ParticleSystemRenderer : Renderer { }

	public class Canvas : Behaviour
	{
		public int sortingOrder;
		public string sortingLayerName = "Default";
		public Camera worldCamera;
	}

	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject { return (T)Activator.CreateInstance(typeof(T), true); }
	}

	public class GUIText : Behaviour { public string text = ""; public Color color = Color.white; }
	public class GUITexture : Behaviour { public Texture texture; public Color color = Color.white; }
}

namespace UnityEngine.Rendering
{
	public enum ShadowCastingMode { Off = 0, On = 1, TwoSided = 2, ShadowsOnly = 3 }
	public enum ReflectionProbeUsage { Off = 0, BlendProbes = 1, BlendProbesAndSkybox = 2, Simple = 3 }
}
