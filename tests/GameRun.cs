using System;
using System.IO;
using System.Reflection;
using System.Runtime.Loader;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
	/// <summary>
	/// The game started by the player's own Session, in a load context of its own, so every run
	/// starts from the fresh statics a new process has. Commands go in as on the player's input.
	/// </summary>
	public sealed class GameRun : IDisposable
	{
		sealed class Isolated : AssemblyLoadContext
		{
			public Isolated() : base(true)
			{
			}

			protected override Assembly Load(AssemblyName name)
			{
				return name.Name == "player" || name.Name == "Game" || name.Name == "Stubs"
					? LoadFromAssemblyPath(Path.Combine(AppContext.BaseDirectory, name.Name + ".dll"))
					: null;
			}
		}

		readonly Isolated context = new Isolated();
		object session;
		public readonly string PrefsFile;
		public readonly string Started;

		public GameRun(int seed = 1, string prefsFile = null)
		{
			PrefsFile = prefsFile ?? Saved("{}");
			Type sessionType = context.LoadFromAssemblyName(new AssemblyName("player")).GetType("Player.Session");
			Started = Capture(() => session = Activator.CreateInstance(sessionType, PrefsFile, (int?)seed));
		}

		/// <summary>
		/// A new save file holding the JSON, for a run that starts from it.
		/// </summary>
		public static string Saved(string json)
		{
			string file = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid() + ".json");
			File.WriteAllText(file, json);
			return file;
		}

		static string Capture(Action action)
		{
			TextWriter console = Console.Out;
			StringWriter output = new StringWriter();
			Console.SetOut(output);
			try
			{
				action();
			}
			finally
			{
				Console.SetOut(console);
			}
			return output.ToString();
		}

		/// <summary>
		/// Runs the commands, one a line, and returns what they printed.
		/// </summary>
		public string Do(params string[] commands)
		{
			MethodInfo run = session.GetType().GetMethod("Run");
			return Capture(() =>
			{
				foreach (string command in commands)
				{
					run.Invoke(session, new object[] { command });
				}
			});
		}

		/// <summary>
		/// The screen's text after the commands.
		/// </summary>
		public string Screen(params string[] commands)
		{
			Do(commands);
			return Do("screen");
		}

		public Type Type(string name)
		{
			foreach (Assembly assembly in context.Assemblies)
			{
				Type type = assembly.GetType(name);
				if (type != null)
				{
					return type;
				}
			}
			throw new ArgumentException(name);
		}

		/// <summary>
		/// A static field or property of the game or its stand-ins, "GameData.totalkill".
		/// </summary>
		public object Get(string member)
		{
			int dot = member.LastIndexOf('.');
			Type type = Type(member.Substring(0, dot));
			string name = member.Substring(dot + 1);
			FieldInfo field = type.GetField(name, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
			return field != null ? field.GetValue(null) : type.GetProperty(name, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).GetValue(null);
		}

		public void Set(string member, object value)
		{
			int dot = member.LastIndexOf('.');
			Type(member.Substring(0, dot)).GetField(member.Substring(dot + 1), BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).SetValue(null, value);
		}

		/// <summary>
		/// The scene's one instance of a singleton, as the game gets it.
		/// </summary>
		public dynamic Instance(string typeName)
		{
			return Type(typeName).GetMethod("GetInstance", BindingFlags.Static | BindingFlags.Public | BindingFlags.FlattenHierarchy).Invoke(null, null);
		}

		/// <summary>
		/// The active object of that name.
		/// </summary>
		public dynamic Find(string name)
		{
			return Type("UnityEngine.GameObject").GetMethod("Find").Invoke(null, new object[] { name });
		}

		public dynamic[] Enemies()
		{
			return Instance("EnemyContainerController").getEnemies();
		}

		public dynamic GameUI()
		{
			return Type("GUIManager").GetMethod("GetGameUI").Invoke(null, null);
		}

		/// <summary>
		/// Title, StartButton, then the help popup's StartButton.
		/// </summary>
		public void StartRun()
		{
			Do("tap StartButton", "wait 0.5", "tap StartButton", "wait 0.3");
		}

		/// <summary>
		/// Waits until the first enemy is within the sword's reach and swings until it dies.
		/// </summary>
		public dynamic KillFirstEnemy()
		{
			while (Enemies().Length == 0)
			{
				Do("wait 0.1");
			}
			dynamic enemy = Enemies()[0];
			while ((float)enemy.transform.position.x > -170f)
			{
				Do("wait 0.05");
			}
			for (int i = 0; i < 10 && (int)Get("GameData.totalkill") == 0; i++)
			{
				Do("touch 0.5 0.3", "wait 0.45");
			}
			return enemy;
		}

		/// <summary>
		/// How many active components of the type the scene has.
		/// </summary>
		public int Count(string typeName)
		{
			MethodInfo findAll = Type("UnityEngine.Engine").GetMethod("FindAll").MakeGenericMethod(Type(typeName));
			return ((System.Collections.ICollection)findAll.Invoke(null, null)).Count;
		}

		/// <summary>
		/// A copy of the prefab at a Resources path, as the scripts make one.
		/// </summary>
		public dynamic Spawn(string path)
		{
			object prefab = Type("UnityEngine.Resources").GetMethod("Load", new[] { typeof(string) }).Invoke(null, new object[] { path });
			return Type("UnityEngine.Object").GetMethod("Instantiate", new[] { Type("UnityEngine.Object") }).Invoke(null, new[] { prefab });
		}

		public int Pref(string key)
		{
			foreach (string line in Do("prefs").Split('\n'))
			{
				if (line.StartsWith(key + " = "))
				{
					return int.Parse(line.Substring(key.Length + 3));
				}
			}
			return -1;
		}

		public void Dispose()
		{
			context.Unload();
			File.Delete(PrefsFile);
		}
	}
}
