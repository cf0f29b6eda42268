// Stand-ins for the rest of Unity that the game touches: Time, PlayerPrefs (a JSON file),
// Resources (paths the player registers), Application, Debug (standard error), sound, particles,
// the legacy Animation component, Material, SystemLanguage and WWW.EscapeURL.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text.Json;

namespace UnityEngine
{
	public static class Time
	{
		/// <summary>
		/// Every frame is 1/40 s of real time.
		/// </summary>
		public const float FRAME = 1f / 40f;

		public static float timeScale = 1f;
		internal static double now;
		internal static int frameCount;

		public static float deltaTime { get { return FRAME * timeScale; } }

		internal static void Advance()
		{
			frameCount++;
			now += deltaTime;
		}
	}

	/// <summary>
	/// Saved in a JSON file whose path the player sets.
	/// </summary>
	public static class PlayerPrefs
	{
		static SortedDictionary<string, int> values = new SortedDictionary<string, int>();
		static string file;

		public static void Open(string path)
		{
			file = path;
			values = File.Exists(path)
				? JsonSerializer.Deserialize<SortedDictionary<string, int>>(File.ReadAllText(path))
				: new SortedDictionary<string, int>();
		}

		public static int GetInt(string key, int defaultValue = 0)
		{
			int value;
			return values.TryGetValue(key, out value) ? value : defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			values[key] = value;
		}

		public static bool HasKey(string key)
		{
			return values.ContainsKey(key);
		}

		public static void Save()
		{
			if (file != null)
			{
				Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(file)));
				File.WriteAllText(file, JsonSerializer.Serialize(values, new JsonSerializerOptions { WriteIndented = true }));
			}
		}
	}

	public static class Resources
	{
		static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

		/// <summary>
		/// For the player: what a path under Resources/ holds.
		/// </summary>
		public static void Register(string path, Object asset)
		{
			assets[path] = asset;
		}

		/// <summary>
		/// A path that holds nothing gives null, as in Unity.
		/// </summary>
		public static Object Load(string path)
		{
			Object asset;
			return assets.TryGetValue(path, out asset) ? asset : null;
		}

		public static Object Load(string path, Type type)
		{
			Object asset = Load(path);
			return asset != null && type.IsInstanceOfType(asset) ? asset : null;
		}

		public static void UnloadUnusedAssets()
		{
		}
	}

	public static class Application
	{
		public static int targetFrameRate = -1;

		public static void OpenURL(string url)
		{
			Console.WriteLine("open url: " + url);
		}

		/// <summary>
		/// Nothing is rendered, so the picture is a blank PNG of the screen's size.
		/// </summary>
		public static void CaptureScreenshot(string filename)
		{
			int rowLength = 1 + Screen.width * 3;
			byte[] raw = new byte[rowLength * Screen.height];
			MemoryStream compressed = new MemoryStream();
			using (ZLibStream z = new ZLibStream(compressed, CompressionLevel.Optimal, true))
			{
				z.Write(raw, 0, raw.Length);
			}
			using (FileStream png = File.Create(filename))
			{
				png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
				byte[] header = new byte[13];
				WriteBigEndian(header, 0, (uint)Screen.width);
				WriteBigEndian(header, 4, (uint)Screen.height);
				header[8] = 8;
				header[9] = 2;
				WriteChunk(png, "IHDR", header);
				WriteChunk(png, "IDAT", compressed.ToArray());
				WriteChunk(png, "IEND", new byte[0]);
			}
			Console.WriteLine("screenshot: " + filename);
		}

		static void WriteChunk(Stream png, string type, byte[] data)
		{
			byte[] chunk = new byte[12 + data.Length];
			WriteBigEndian(chunk, 0, (uint)data.Length);
			for (int i = 0; i < 4; i++)
			{
				chunk[4 + i] = (byte)type[i];
			}
			Array.Copy(data, 0, chunk, 8, data.Length);
			uint crc = 0xFFFFFFFF;
			for (int i = 4; i < 8 + data.Length; i++)
			{
				crc ^= chunk[i];
				for (int k = 0; k < 8; k++)
				{
					crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
				}
			}
			WriteBigEndian(chunk, 8 + data.Length, ~crc);
			png.Write(chunk, 0, chunk.Length);
		}

		static void WriteBigEndian(byte[] buffer, int offset, uint value)
		{
			buffer[offset] = (byte)(value >> 24);
			buffer[offset + 1] = (byte)(value >> 16);
			buffer[offset + 2] = (byte)(value >> 8);
			buffer[offset + 3] = (byte)value;
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.Error.WriteLine(message);
		}

		public static void LogError(object message)
		{
			Console.Error.WriteLine("error: " + message);
		}

		public static void LogException(Exception exception, Object context = null)
		{
			Console.Error.WriteLine("exception in " + ((object)context == null ? "?" : context.name) + ": " + exception);
		}
	}

	/// <summary>
	/// A sound object: starting it prints "sound: NAME".
	/// </summary>
	public class AudioSource : Behaviour
	{
		public bool playOnAwake = true;
		public bool loop;
		bool playing;

		public bool isPlaying { get { return playing; } }

		void OnEnable()
		{
			if (playOnAwake)
			{
				Play();
			}
		}

		public void Play()
		{
			playing = true;
			Console.WriteLine("sound: " + name.Replace("(Clone)", string.Empty));
		}

		public void Pause()
		{
			playing = false;
		}

	}

	public class ParticleSystem : Component
	{
		public bool loop = true;
		public float duration = 1f;
	}

	public enum WrapMode
	{
		Default = 0,
		Once = 1,
		Loop = 2
	}

	[Serializable]
	public class AnimationState
	{
		public string name;
		public float length = 1f;
		public float speed = 1f;
		public WrapMode wrapMode = WrapMode.Once;
	}

	/// <summary>
	/// Holds named clips: length, speed and wrap mode. SmoothMoves plays its bones by them.
	/// </summary>
	public class Animation : Behaviour
	{
		public List<AnimationState> states = new List<AnimationState>();
		public string clip;
		public bool playAutomatically = true;

		public AnimationState this[string name]
		{
			get { return states.Find(s => s.name == name); }
		}

		public AnimationState AddClip(string name, float length, WrapMode wrapMode)
		{
			AnimationState state = new AnimationState();
			state.name = name;
			state.length = length;
			state.wrapMode = wrapMode;
			states.Add(state);
			return state;
		}

		public bool Play()
		{
			return Play(clip);
		}

		/// <summary>
		/// Nothing is drawn: the clip only has to be there.
		/// </summary>
		public bool Play(string name)
		{
			return this[name] != null;
		}
	}

	public class Material : Object
	{
	}

	public enum SystemLanguage
	{
		Chinese,
		English,
		Japanese,
		Korean
	}

	public static class WWW
	{
		public static string EscapeURL(string s)
		{
			return System.Net.WebUtility.UrlEncode(s);
		}
	}
}
