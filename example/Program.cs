/*
 * Drives the game's scenes from a console instead of a player. Main reads the flags, Start resets
 * the engine and opens the title screen, and Run turns each typed line into a click, key, touch or
 * drag on the live UI. Every action is followed by fixed 1/60 s engine steps through Wait, so the
 * game sees input frame by frame as it would from a player. UI elements are found by the
 * GameObject name of active, enabled components, numbered with #N when names repeat, and show
 * prints those same names.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

namespace SuperPuckJam.Host
{
	// The program's start: registers the scenes, loads the title screen and runs the engine at 60 frames a second
	// while it reads one command a line.
	public class Program
	{
		/// <summary>
		/// One engine step. Wait and Drag convert seconds into a count of these, so 0.5 s is 30
		/// steps.
		/// </summary>
		public const float Frame = 1f / 60f;

		public static int Main(string[] args)
		{
			string data = "data";
			// Without --seed each run gets a different seed; pass one to replay the same random
			// events.
			int seed = Environment.TickCount;
			// The bound stops one short of the end, so a flag given as the last word with no value
			// after it is ignored rather than read past the array. ++i consumes the value so it is
			// not read as a flag.
			for (int i = 0; i < args.Length - 1; i++)
			{
				if (args[i] == "--data") data = args[++i];
				else if (args[i] == "--seed") seed = int.Parse(args[++i]);
			}
			Start(data, seed);
			Console.WriteLine("Super Puck Jam: type show, click NAME, wait SECONDS ... or quit");
			string line;
			// ReadLine returns null at the end of input, so a piped script ends the loop just as
			// quit does.
			while ((line = Console.ReadLine()) != null)
			{
				if (!Run(line))
				{
					break;
				}
			}
			// Reached on quit, at the end of input, or when the game itself asked to quit.
			Engine.Quit();
			return 0;
		}

		public static void Start(string dataFolder, int seed)
		{
			Engine.Reset();
			// Drops any core left over from an earlier Start before the title screen loads.
			GameCore.core = null;
			Engine.DataFolder = dataFolder;
			Engine.SetSeed(seed);
			MenuScenes.Register();
			Engine.LoadScene("TitleScreen");
			// This is six frames, so the title screen has run before the first command is read.
			Wait(0.1f);
		}

		public static void Wait(float seconds)
		{
			// Rounds to whole frames with at least one, so wait 0 or a tiny value still advances
			// one frame; 0.25 s gives 15. The loop stops early once the game asks to quit.
			int frames = Math.Max(1, (int)Math.Round(seconds / Frame));
			for (int i = 0; i < frames && !Engine.QuitRequested; i++)
			{
				Engine.Step(Frame);
			}
		}

		static float Number(string text)
		{
			// Invariant culture makes 0.5 read the same on every machine. Bad text throws
			// FormatException, which Run reports.
			return float.Parse(text, CultureInfo.InvariantCulture);
		}

		// one typed command; false once the game is over
		public static bool Run(string line)
		{
			string[] words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0)
			{
				return true;
			}
			// Missing words raise IndexOutOfRangeException, bad numbers FormatException, and an
			// unknown key name ArgumentException from Enum.Parse; all three print "cannot read". A
			// HostException prints its own message, and any other exception is not caught here.
			try
			{
				switch (words[0])
				{
					case "quit": Engine.Quit(); return false;
					case "show": Show(); break;
					case "wait": Wait(Number(words[1])); break;
					// The rest of the line is the name, so names with spaces work. With no name
					// this joins nothing, and Find reports that no button has the empty name.
					case "click": Click(string.Join(" ", words, 1, words.Length - 1)); break;
					// Any word other than on turns the toggle off.
					case "toggle": Find<Toggle>(words[1]).isOn = words[2] == "on"; Wait(Frame); break;
					case "slide": Find<Slider>(words[1]).value = Number(words[2]); Wait(Frame); break;
					// The text starts at the third word. With only a name the count is zero and
					// the field is emptied.
					case "type": Find<InputField>(words[1]).text = string.Join(" ", words, 2, words.Length - 2); Wait(Frame); break;
					case "key": Key((KeyCode)Enum.Parse(typeof(KeyCode), words[1])); break;
					case "touch": Touch(Number(words[1]), Number(words[2])); break;
					// The duration is optional and defaults to 0.3 s.
					case "drag": Drag(Number(words[1]), Number(words[2]), Number(words[3]), Number(words[4]), words.Length > 5 ? Number(words[5]) : 0.3f); break;
					default: Console.WriteLine("unknown command: " + words[0]); break;
				}
			}
			catch (HostException e)
			{
				Console.WriteLine(e.Message);
			}
			catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
			{
				Console.WriteLine("cannot read: " + line);
			}
			// Checked after every command, so a button that quits the game also ends the loop.
			if (Engine.QuitRequested)
			{
				Console.WriteLine("the game quit");
				return false;
			}
			return true;
		}

		/// <summary>
		/// Marks errors the host raises itself, such as a missing or greyed-out button, so Run
		/// prints them as they are.
		/// </summary>
		class HostException : Exception
		{
			public HostException(string message) : base(message) { }
		}

		// the active components of the scene in hierarchy order, with a #N for repeated names
		static List<KeyValuePair<string, T>> Active<T>() where T : Behaviour
		{
			List<KeyValuePair<string, T>> found = new List<KeyValuePair<string, T>>();
			Dictionary<string, int> seen = new Dictionary<string, int>();
			// Only root objects are walked, and GetComponentsInChildren then covers each whole
			// hierarchy, so no component is listed twice.
			foreach (GameObject go in Engine.Objects)
			{
				if (go.transform.parent != null)
				{
					continue;
				}
				foreach (T component in go.GetComponentsInChildren<T>())
				{
					// Skips disabled components and those under an inactive parent.
					if (!component.enabled || !component.gameObject.activeInHierarchy)
					{
						continue;
					}
					string name = component.gameObject.name;
					int count;
					// TryGetValue leaves count at zero for a new name, so the first Play stays
					// Play and the second becomes Play#2. Only listed components are counted, so
					// hiding the first one renames the second.
					seen.TryGetValue(name, out count);
					seen[name] = ++count;
					found.Add(new KeyValuePair<string, T>(count == 1 ? name : name + "#" + count, component));
				}
			}
			return found;
		}

		static T Find<T>(string name) where T : Behaviour
		{
			foreach (KeyValuePair<string, T> pair in Active<T>())
			{
				if (pair.Key == name)
				{
					return pair.Value;
				}
			}
			// For example: "no active button named Play".
			throw new HostException("no active " + typeof(T).Name.ToLower() + " named " + name);
		}

		static void Click(string name)
		{
			Button button = Find<Button>(name);
			// A greyed-out button is refused instead of fired.
			if (!button.interactable)
			{
				throw new HostException(name + " is not interactable");
			}
			// Invokes the listeners directly, without pointer events, then gives the game one
			// frame to react.
			button.onClick.Invoke();
			Wait(Frame);
		}

		static void Show()
		{
			Console.WriteLine("scene: " + Engine.SceneName);
			foreach (KeyValuePair<string, Text> text in Active<Text>())
			{
				if (!string.IsNullOrEmpty(text.Value.text))
				{
					// Multi-line text is printed on one line with " / " between its lines.
					Console.WriteLine(text.Key + ": " + text.Value.text.Replace("\n", " / "));
				}
			}
			foreach (KeyValuePair<string, Slider> slider in Active<Slider>())
			{
				Console.WriteLine(slider.Key + " = " + slider.Value.value.ToString(CultureInfo.InvariantCulture));
			}
			foreach (KeyValuePair<string, Toggle> toggle in Active<Toggle>())
			{
				Console.WriteLine(toggle.Key + " = " + (toggle.Value.isOn ? "on" : "off"));
			}
			List<string> buttons = new List<string>();
			foreach (KeyValuePair<string, Button> button in Active<Button>())
			{
				// Greyed-out buttons are still listed, with a note, so a refused click can be
				// explained.
				buttons.Add(button.Value.interactable ? button.Key : button.Key + " (not interactable)");
			}
			Console.WriteLine("buttons: " + string.Join(", ", buttons));
		}

		/// <summary>
		/// The key is held for exactly one frame. The release takes effect in whatever frames run
		/// next.
		/// </summary>
		static void Key(KeyCode key)
		{
			Engine.PressKey(key);
			Wait(Frame);
			Engine.ReleaseKey(key);
		}

		/// <summary>
		/// A one-finger tap: Began for one frame, Ended for one frame, then no touches, so the next
		/// command starts with an empty touch list.
		/// </summary>
		static void Touch(float x, float y)
		{
			Vector2 at = new Vector2(x, y);
			Engine.SetTouches(new UnityEngine.Touch { fingerId = 0, phase = TouchPhase.Began, position = at });
			Wait(Frame);
			Engine.SetTouches(new UnityEngine.Touch { fingerId = 0, phase = TouchPhase.Ended, position = at });
			Wait(Frame);
			Engine.SetTouches();
		}

		// a finger put down at the start, moved to the end over the seconds given, and lifted there
		public static void Drag(float x1, float y1, float x2, float y2, float seconds)
		{
			// The Began frame comes first so the game sees the press before any movement.
			Engine.SetTouches(new UnityEngine.Touch { fingerId = 0, phase = TouchPhase.Began, position = new Vector2(x1, y1) });
			Wait(Frame);
			// With 0.3 s this gives 18 Moved frames. t runs from 1/18 to 18/18, so the last move
			// lands exactly on the end point, and the whole drag takes 20 frames counting the
			// Began and Ended ones.
			int frames = Math.Max(1, (int)Math.Round(seconds / Frame));
			for (int i = 1; i <= frames; i++)
			{
				float t = (float)i / frames;
				Engine.SetTouches(new UnityEngine.Touch { fingerId = 0, phase = TouchPhase.Moved, position = new Vector2(x1 + (x2 - x1) * t, y1 + (y2 - y1) * t) });
				Wait(Frame);
			}
			Engine.SetTouches(new UnityEngine.Touch { fingerId = 0, phase = TouchPhase.Ended, position = new Vector2(x2, y2) });
			Wait(Frame);
			// Clears the touch so a later command does not see the finger still on the screen.
			Engine.SetTouches();
		}
	}
}
