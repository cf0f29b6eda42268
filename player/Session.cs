// One run of the game: the scene built and woken, then commands, one a line, that feed the frame
// loop with touches and keys and print what is on screen.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;

namespace Player
{
	/// <summary>
	/// All game state lives in the engine and scene singletons; an instance keeps only the
	/// preferences path, read back by the prefs command.
	/// </summary>
	public class Session
	{
		readonly string prefsFile;

		public Session(string prefsFile, int? seed)
		{
			this.prefsFile = prefsFile;
			// The seed is set before the preferences and the scene, so random draws during Build
			// and the first frame follow it. Without --seed the engine's own seed stays.
			if (seed.HasValue)
			{
				UnityEngine.Random.seed = seed.Value;
			}
			// Preferences are open before the scene is built or any frame runs.
			PlayerPrefs.Open(prefsFile);
			// The data folder is found next to the executable, not in the working directory.
			Scene.Build(Path.Combine(AppContext.BaseDirectory, "data"));
			// One frame wakes the scene before the first command is read.
			Engine.Frame();
		}

		/// <summary>
		/// Runs one command line; what it prints goes to standard output.
		/// </summary>
		public void Run(string line)
		{
			// A null separator splits on any whitespace, and empty entries are dropped, so blank
			// or space-only lines do nothing.
			string[] words = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0)
			{
				return;
			}
			// Missing words throw IndexOutOfRangeException and unparsable numbers throw
			// FormatException; both print "bad arguments" with the line. An ArgumentException
			// prints its own message, and any other exception leaves Run.
			try
			{
				switch (words[0])
				{
				case "tap":
					Tap(words[1]);
					break;
				case "touch":
					// Down and up at the same point: two frames.
					Press(Point(words[1], words[2]), Point(words[1], words[2]), 0, 0f);
					break;
				case "drag":
					// Six moved frames, so a drag takes eight frames in all.
					Press(Point(words[1], words[2]), Point(words[3], words[4]), 6, 0f);
					break;
				case "hold":
					// The fourth word is the hold time in seconds.
					Press(Point(words[1], words[2]), Point(words[1], words[2]), 0, Number(words[3]));
					break;
				case "key":
					KeyCode key;
					// Matching ignores case, so "key escape" and "key Escape" both work; a numeric
					// string also parses.
					if (!Enum.TryParse(words[1], true, out key))
					{
						throw new ArgumentException("unknown key " + words[1]);
					}
					Input.PressKey(key);
					Engine.Frame();
					break;
				case "wait":
					Frames(Number(words[1]));
					break;
				case "screen":
					Console.Write(Screen());
					break;
				case "prefs":
					Console.Write(Prefs());
					break;
				default:
					throw new ArgumentException("unknown command " + words[0]);
				}
			}
			catch (Exception e) when (e is ArgumentException || e is IndexOutOfRangeException || e is FormatException)
			{
				Console.WriteLine("error: " + (e is ArgumentException ? e.Message : "bad arguments: " + line.Trim()));
			}
		}

		static float Number(string word)
		{
			return float.Parse(word, CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// A point given as fractions of the screen, in pixels.
		/// </summary>
		static Vector2 Point(string x, string y)
		{
			// Fractions of the screen, with the origin at the bottom left: 0.5 0.25 gives half the
			// width and a quarter of the height.
			return new Vector2(Number(x) * UnityEngine.Screen.width, Number(y) * UnityEngine.Screen.height);
		}

		static void Frames(float seconds)
		{
			// The time is rounded to a whole number of frames; zero or a negative time runs none.
			int frames = (int)Math.Round(seconds / Time.FRAME);
			for (int i = 0; i < frames; i++)
			{
				Engine.Frame();
			}
		}

		/// <summary>
		/// Down at from, moving to to over moveFrames frames, held still for holdSeconds, up at to.
		/// </summary>
		static void Press(Vector2 from, Vector2 to, int moveFrames, float holdSeconds)
		{
			// A press takes 2 + moveFrames + hold frames in all.
			Input.SetTouch(TouchPhase.Began, from);
			Engine.Frame();
			for (int i = 1; i <= moveFrames; i++)
			{
				// i runs from 1 to moveFrames, so the last move lands exactly on to. With 0 move
				// frames the loop is skipped and nothing is divided.
				Input.SetTouch(TouchPhase.Moved, Vector3.Lerp(from, to, (float)i / moveFrames));
				Engine.Frame();
			}
			int holdFrames = (int)Math.Round(holdSeconds / Time.FRAME);
			for (int i = 0; i < holdFrames; i++)
			{
				Input.SetTouch(TouchPhase.Stationary, to);
				Engine.Frame();
			}
			Input.SetTouch(TouchPhase.Ended, to);
			Engine.Frame();
		}

		/// <summary>
		/// Presses and releases at the screen point of the active button of that name.
		/// </summary>
		static void Tap(string name)
		{
			// The first collider passing every filter decides: if it is off the screen the command
			// fails, even if another button of that name is on it.
			foreach (BoxCollider box in Engine.FindAll<BoxCollider>())
			{
				if (box.name != name || !box.enabled || (box.gameObject.layer != Scene.LAYER_GUI && box.gameObject.layer != Scene.LAYER_GAME_UI)
					|| (box.GetComponent<EX2D_Button>() == null && box.GetComponent<Button_Controller>() == null))
				{
					continue;
				}
				// The collider's centre is projected through the GUI camera.
				Vector3 point = GuiCamera().WorldToScreenPoint(box.bounds.center);
				if (!OnScreen(point))
				{
					throw new ArgumentException("button " + name + " is off the screen");
				}
				Press(point, point, 0, 0f);
				return;
			}
			throw new ArgumentException("no active button " + name);
		}

		static Camera GuiCamera()
		{
			// Every menu holds the same GUI camera, so the first one is enough.
			return GUIManager.GetInstance().MenuList[0].GetComponent<EX2D_GUIController>().GUICamera;
		}

		static bool OnScreen(Vector3 point)
		{
			// Screen edges count as on the screen.
			return point.x >= 0f && point.x <= UnityEngine.Screen.width && point.y >= 0f && point.y <= UnityEngine.Screen.height;
		}

		//---------------------------------------------------------------------
		// What is shown

		string Prefs()
		{
			StringBuilder text = new StringBuilder();
			// A missing file prints nothing. The values are read as integers and printed sorted by
			// key.
			if (File.Exists(prefsFile))
			{
				foreach (KeyValuePair<string, int> pair in System.Text.Json.JsonSerializer.Deserialize<SortedDictionary<string, int>>(File.ReadAllText(prefsFile)))
				{
					text.AppendLine(pair.Key + " = " + pair.Value);
				}
			}
			return text.ToString();
		}

		/// <summary>
		/// Each open menu, popup and the game UI with the labels, buttons and pictures on the screen;
		/// in a run the stage, the hero and each enemy; the music playing.
		/// </summary>
		static string Screen()
		{
			StringBuilder text = new StringBuilder();
			GUIManager manager = GUIManager.GetInstance();
			// Menus first, then popups, then the game UI.
			List<GameObject> panels = new List<GameObject>(manager.MenuList);
			panels.AddRange(manager.PopupList);
			panels.Add(manager.GameMain);
			foreach (GameObject panel in panels)
			{
				if (panel.activeInHierarchy)
				{
					text.AppendLine(panel.name);
					Describe(panel.transform, 1, text);
				}
			}

			// Run details appear only when both the hero and a stage exist.
			if (GameData.samuraiSprite != null && GameData.currentStage != null)
			{
				SamuraiWrapper hero = GameData.samuraiSprite;
				// A hero made in the last frame starts, and takes up its sword, in the next one.
				WeaponData weapon = hero.getWeaponData();
				text.AppendLine(string.Format("run: stage {0}, hp {1}, money {2}, combo {3}, sp {4}/{5}, kills {6}, missed {7}",
					GameData.currentStageId, hero.characterStatus.hp, GameData.earnedMoney, GameData.comboNum,
					GameData.spGauge, weapon != null ? weapon.getSkillData().activationCost.ToString() : "-", GameData.totalkill, GameData.missedCount));
				SmoothMoves.TextureSearchReplace texture;
				// Falls back to "katana" when no swap is recorded under "weapon".
				string sword = hero.characterAnimation.replacedTextures.TryGetValue("weapon", out texture) ? texture.replaceTexture : "katana";
				text.AppendLine(string.Format("  hero {0} at {1}, sword {2} level {3}, attack {4}{5}", Clip(hero.characterAnimation),
					Position(hero.transform), sword, weapon != null ? weapon.level.ToString() : "-", hero.characterStatus.attack, GameData.isPause ? ", paused" : string.Empty));
				foreach (CharacterWrapperAbstract enemy in EnemyContainerController.GetInstance().getEnemies())
				{
					// "(Clone)" is stripped from enemy names, so an enemy reads as "Oni" rather
					// than "Oni(Clone)".
					text.AppendLine(string.Format("  enemy {0} hp {1} attr {2} at {3}, {4}", enemy.name.Replace("(Clone)", string.Empty),
						enemy.characterStatus.hp, enemy.characterStatus.attr, Position(enemy.transform), Clip(enemy.characterAnimation)));
				}
			}
			if (SoundPool.GetCurrentBGMID() != string.Empty)
			{
				text.AppendLine("music: " + SoundPool.GetCurrentBGMID());
			}
			return text.ToString();
		}

		static string Clip(SmoothMoves.BoneAnimation bones)
		{
			// Returns the first playing state in the animation's order, or "still" when none is
			// playing.
			foreach (AnimationState state in bones.animation.states)
			{
				if (bones.IsPlaying(state.name))
				{
					return state.name;
				}
			}
			return "still";
		}

		static string Position(Transform t)
		{
			// Whole units in invariant culture: (137.4, -20.6) prints as "(137, -21)".
			return string.Format(CultureInfo.InvariantCulture, "({0:F0}, {1:F0})", t.position.x, t.position.y);
		}

		static void Describe(Transform parent, int depth, StringBuilder text)
		{
			foreach (Transform child in parent)
			{
				// An inactive child is skipped along with its whole subtree.
				if (!child.gameObject.activeInHierarchy)
				{
					continue;
				}
				string shown = Shown(child);
				// A made row with nothing of its own to show gets one joined line; if nothing in
				// it shows, nothing is printed and its subtree is not visited again.
				if (shown == null && child.name.EndsWith("(Clone)"))
				{
					// A row made by the code: its parts on one line.
					StringBuilder row = new StringBuilder();
					Describe(child, 0, row);
					// Lines are joined with " | ", and the Replace narrows the indent that nested
					// parts bring after each separator.
					shown = row.Length == 0 ? null : "- " + string.Join(" | ", row.ToString().Trim().Split(Environment.NewLine)).Replace("|  ", "| ");
					if (shown != null)
					{
						text.Append(' ', depth * 2).AppendLine(shown);
					}
					continue;
				}
				if (shown != null)
				{
					text.Append(' ', depth * 2).AppendLine(shown);
				}
				// An unshown object adds no indent, so its shown children appear at its own depth.
				Describe(child, shown != null ? depth + 1 : depth, text);
			}
		}

		static string Shown(Transform t)
		{
			// An off-screen object returns null, but Describe still visits its children.
			if (!OnScreen(GuiCamera().WorldToScreenPoint(t.position)))
			{
				return null;
			}
			// Checks a label first, then a button, then a sprite; an object with both a label and
			// a sprite shows as the label.
			exSpriteFont label = t.GetComponent<exSpriteFont>();
			if (label != null && label.enabled)
			{
				return t.name + ": " + label.text.TrimEnd('\n').Replace("\n", " / ");
			}
			BoxCollider box = t.GetComponent<BoxCollider>();
			if (t.GetComponent<EX2D_Button>() != null && box.enabled)
			{
				return "[" + t.name + "]";
			}
			exSprite sprite = t.GetComponent<exSprite>();
			if (sprite != null && sprite.enabled)
			{
				// An empty sprite name leaves only the object's name, as in "(NoDamageBadge)".
				return "(" + t.name.Replace("(Clone)", string.Empty) + (sprite.spriteName != string.Empty ? " " + sprite.spriteName : string.Empty) + ")";
			}
			return null;
		}
	}
}
