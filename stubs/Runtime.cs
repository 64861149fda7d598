// Stand-in for the rest of the Unity engine's script API (UnityEngine, UnityEngine.UI): application, resources,
// time, input, screen, camera, physics components, renderers, audio, logging, GUI and the WWW requests.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public enum SystemLanguage
	{
		Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian,
		Faroese, Finnish, French, German, Greek, Hebrew, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian,
		Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish,
		Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown, Hungarian
	}

	public enum KeyCode { None, Escape }

	public static class Application
	{
		static string dataPath;

		/// <summary>A folder under the user's config folder, unless the host or a test points it elsewhere.</summary>
		public static string persistentDataPath
		{
			get
			{
				if (dataPath == null)
				{
					string config = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData, Environment.SpecialFolderOption.Create);
					dataPath = Path.Combine(config, "Tadpole");
					Directory.CreateDirectory(dataPath);
				}
				return dataPath;
			}
			set { dataPath = value; Directory.CreateDirectory(value); }
		}

		/// <summary>From the machine's UI culture; the invariant culture (LANG=C) is Unknown.</summary>
		public static SystemLanguage systemLanguage
		{
			get
			{
				CultureInfo c = CultureInfo.CurrentUICulture;
				if (c.TwoLetterISOLanguageName == "zh")
					return c.Name.Contains("Hant") || c.Name.EndsWith("TW") || c.Name.EndsWith("HK") || c.Name.EndsWith("MO")
						? SystemLanguage.ChineseTraditional : SystemLanguage.ChineseSimplified;
				SystemLanguage sl;
				string lang = c.EnglishName.Split(' ')[0];
				return Enum.TryParse(lang, out sl) ? sl : SystemLanguage.Unknown;
			}
		}

		public static bool isEditor { get { return false; } }
		public static int loadedLevel { get { return Engine.loadedLevel; } }
		public static void LoadLevel(string name) { Engine.LoadLevel(name); }
		public static void LoadLevel(int index) { Engine.LoadLevel(index); }

		public static AsyncOperation LoadLevelAsync(string name)
		{
			AsyncOperation op = new AsyncOperation { level = name };
			Engine.loads.Add(op);
			return op;
		}

		/// <summary>
		/// Only a log line is written and nothing is opened, unlike Unity, which hands the URL to
		/// the system's browser or handler.
		/// </summary>
		public static void OpenURL(string url) { Engine.Log("OpenURL " + url); }

		public static void Quit()
		{
			Engine.Log("Application.Quit");
			// The program does not end here; only a flag is set, unlike Unity, which closes the
			// player.
			Engine.QuitRequested = true;
		}
	}

	public static class SystemInfo
	{
		/// <summary>The same on every start on one machine.</summary>
		public static string deviceUniqueIdentifier
		{
			get
			{
				string seed = File.Exists("/etc/machine-id") ? File.ReadAllText("/etc/machine-id").Trim() : Environment.MachineName;
				return Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(seed))).ToLowerInvariant();
			}
		}
	}

	public class YieldInstruction { }

	public class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	/// <summary>A scene load: progress rises over some frames, then the scene switches.</summary>
	public class AsyncOperation : YieldInstruction
	{
		internal string level;
		public float progress;
		public bool isDone;

		internal void Tick()
		{
			if (isDone) return;
			progress = Math.Min(1f, progress + 0.1f);
			if (progress < 0.999f) return;
			isDone = true;
			Engine.loads.Remove(this);
			if (level != null) Engine.LoadLevel(level);
		}
	}

	public static class Time
	{
		public static float deltaTime { get { return Engine.FrameTime; } }
		public static float time { get { return (float)Engine.time; } }
	}

	public static class Screen
	{
		/// <summary>
		/// A fixed portrait size of 1080 by 1920 is reported on every machine, unlike Unity, which
		/// reports the real window or display size.
		/// </summary>
		public static int width { get { return 1080; } }
		public static int height { get { return 1920; } }
	}

	/// <summary>Set by the host each frame: one touch (mouse button 0, "Fire1") and keys.</summary>
	public static class Input
	{
		static bool held, wasHeld;
		static KeyCode key;
		public static Vector3 mousePosition = new Vector3(540, 960, 0);

		public static void SetTouch(bool down) { held = down; }
		public static void PressKey(KeyCode k) { key = k; }
		internal static void EndFrame() { wasHeld = held; key = KeyCode.None; }

		/// <summary>
		/// The button number is ignored, so every button reads as the one touch, unlike Unity,
		/// which tracks each mouse button apart; GetButton likewise ignores its name.
		/// </summary>
		public static bool GetMouseButtonDown(int button) { return held && !wasHeld; }
		public static bool GetMouseButtonUp(int button) { return !held && wasHeld; }
		public static bool GetButton(string name) { return held; }
		public static bool GetKeyDown(KeyCode k) { return key == k; }
	}

	public static class Debug
	{
		public static void Log(object message) { Engine.Log(message == null ? "Null" : message.ToString()); }
	}

	public class TextAsset : Object
	{
		public string text;
	}

	public class Font : Object { }

	public class Texture2D : Object
	{
		/// <summary>
		/// This always gives an empty array, unlike Unity, which returns the texture's pixels
		/// encoded as PNG bytes.
		/// </summary>
		public byte[] EncodeToPNG() { return new byte[0]; }
	}

	public static class Resources
	{
		/// <summary>A prefab the host registered, or a TextAsset from the Resources folder beside the program.</summary>
		public static Object Load(string path)
		{
			Object prefab = Engine.LoadPrefab(path);
			if (prefab != null) return prefab;
			string dir = Path.Combine(AppContext.BaseDirectory, "Resources");
			foreach (string ext in new[] { ".json", ".txt" })
				if (File.Exists(Path.Combine(dir, path + ext)))
					return new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(Path.Combine(dir, path + ext)) };
			return null;
		}

		public static Object[] LoadAll(string folder)
		{
			return Engine.PrefabPaths.Where(p => p.StartsWith(folder + "/")).OrderBy(p => p).Select(p => Engine.LoadPrefab(p)).ToArray();
		}

		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { progress = 1, isDone = true }; }
	}

	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;
		public float aspect { get { return (float)Screen.width / Screen.height; } }

		/// <summary>The active camera tagged MainCamera.</summary>
		public static Camera main
		{
			get
			{
				// The Camera component's enabled flag is not checked, only whether its object is
				// active, unlike Unity, which picks the first enabled camera tagged MainCamera.
				foreach (GameObject go in Engine.Live())
					if (go.activeInHierarchy && go.tag == "MainCamera" && go.GetComponent<Camera>() != null) return go.GetComponent<Camera>();
				return null;
			}
		}

		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3(c.x + (p.x / Screen.width - 0.5f) * 2 * orthographicSize * aspect,
				c.y + (p.y / Screen.height - 0.5f) * 2 * orthographicSize, p.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 w)
		{
			Vector3 c = transform.position;
			return new Vector3(((w.x - c.x) / (2 * orthographicSize * aspect) + 0.5f) * Screen.width,
				((w.y - c.y) / (2 * orthographicSize) + 0.5f) * Screen.height, w.z);
		}
	}

	public class Material
	{
		public Color color = Color.white;
		public Vector2 mainTextureOffset;
		public Material() { }
		public Material(Material source) { color = source.color; mainTextureOffset = source.mainTextureOffset; }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		Material mat;
		public Material material { get { return mat ?? (mat = new Material()); } set { mat = value; } }
	}

	public class SpriteRenderer : Renderer
	{
		public Color color = Color.white;
	}

	public class Rigidbody2D : Component
	{
		public bool isKinematic;
		public Vector2 velocity;
		public Vector2 GetRelativeVector(Vector2 v) { return transform.rotation * (Vector3)v; }
	}

	public class Collider2D : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }

		public Rigidbody2D attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
					if (t.GetComponent<Rigidbody2D>() != null) return t.GetComponent<Rigidbody2D>();
				return null;
			}
		}
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1, 1);
		public Vector2 offset;
		public override Bounds bounds { get { return Box.Of(transform, offset, size); } }
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
		public override Bounds bounds { get { return Box.Of(transform, center, size); } }
	}

	static class Box
	{
		/// <summary>The world box around a collider turned with its transform about z.</summary>
		internal static Bounds Of(Transform t, Vector3 offset, Vector3 size)
		{
			Vector3 s = Vector3.Scale(t.lossyScale, size);
			double r = t.rotation.angle * Math.PI / 180.0;
			float c = (float)Math.Abs(Math.Cos(r)), n = (float)Math.Abs(Math.Sin(r));
			return new Bounds(t.TransformPoint(offset), new Vector3(Math.Abs(s.x) * c + Math.Abs(s.y) * n, Math.Abs(s.x) * n + Math.Abs(s.y) * c, 0));
		}
	}

	public class AudioClip : Object
	{
		public AudioClip(string name) { this.name = name; }
	}

	/// <summary>No sound device: Play and Stop are logged.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool isPlaying;

		public void Play()
		{
			// Since no clip is played, isPlaying stays true until Stop is called, unlike Unity,
			// where it turns false by itself once the clip ends.
			isPlaying = true;
			Engine.Log("Play " + name + ": " + (clip == null ? "none" : clip.name) + " volume " + volume.ToString("0.##"));
		}

		public void Stop()
		{
			isPlaying = false;
			Engine.Log("Stop " + name);
		}
	}

	public class GUIStyleState
	{
		public Color textColor;
	}

	public class GUIStyle
	{
		public int fontSize;
		public GUIStyleState normal = new GUIStyleState();
	}

	public class GUISkin
	{
		public GUIStyle label = new GUIStyle();
	}

	/// <summary>Labels drawn this frame are kept for the host to print.</summary>
	public static class GUI
	{
		public static readonly List<string> labels = new List<string>();
		public static GUISkin skin = new GUISkin();
		public static void Label(Rect position, string text) { labels.Add(text); }
	}

	public class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value ?? "")); }
		public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString(CultureInfo.InvariantCulture)); }
	}

	/// <summary>Real HTTP: a GET, or a POST of the form; a coroutine that yields it resumes once it is answered.</summary>
	public class WWW
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		readonly Task task;
		public string text = "";
		public string error;

		public WWW(string url) : this(url, null) { }

		public WWW(string url, WWWForm form)
		{
			task = Task.Run(async () =>
			{
				try
				{
					HttpResponseMessage r = form == null ? await client.GetAsync(url)
						: await client.PostAsync(url, new FormUrlEncodedContent(form.fields));
					text = await r.Content.ReadAsStringAsync();
					if (!r.IsSuccessStatusCode) error = (int)r.StatusCode + " " + r.ReasonPhrase;
				}
				catch (Exception e) { error = e.Message; }
			});
		}

		public bool isDone { get { return task.IsCompleted; } }
		internal void Wait() { task.Wait(); }
	}
}

namespace UnityEngine.UI
{
	public class Image : MonoBehaviour
	{
		public Color color = Color.white;
	}
}
