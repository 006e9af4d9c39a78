// The start: does the engine's part for the first scene (GameManager) and _Title (Menu), with blank art,
// shows each screen as text and takes commands from standard input, one a line:
// click NAME, type N TEXT, pause, resume, quit.
using System;
using System.Diagnostics;
using System.Threading;
using UnityEngine;

public static class Player {
	private static string level;
	private static GUITexture table;
	private static string shown = "";

	// The first scene: GameManager with its music, two sound sources, four clips, the skin, the themes' tables and the table.
	public static GameManager FirstScene() {
		level = Application.loadedLevelName;
		GameObject go = new GameObject("GameManager");
		go.active = false;
		GameManager manager = go.AddComponent<GameManager>();
		manager.audioclip = new GameObject("music").AddComponent<AudioSource>();
		manager.audioclip.clip = Blank<AudioClip>("music");
		manager.audios = new AudioSource[] { go.AddComponent<AudioSource>(), go.AddComponent<AudioSource>() };
		manager.audioClips = new AudioClip[4];
		for (int i = 0; i < 4; i++) {
			manager.audioClips[i] = Blank<AudioClip>("sound" + i);
			manager.audioClips[i].length = 0.2f;
		}
		manager.mySkin = Blank<GUISkin>("skin");
		manager.tables = Blanks("tables", 4);
		manager.table = table = new GameObject("table").AddComponent<GUITexture>();
		go.active = true;
		return manager;
	}

	// _Title and _Demo: Menu with its table and blank textures.
	public static Menu Title() {
		GameObject go = new GameObject("Menu");
		go.active = false;
		Menu menu = go.AddComponent<Menu>();
		menu.table = table = new GameObject("table").AddComponent<GUITexture>();
		menu.tables_empty = Blanks("tables_empty", 4);
		menu.tables_title = Blanks("tables_title", 4);
		menu.stats_panel = Blank<Texture2D>("stats_panel");
		menu.nag_panel = Blank<Texture2D>("nag_panel");
		menu.options_panel = Blank<Texture2D>("options_panel");
		menu.twitter_panel = Blank<Texture2D>("twitter_panel");
		menu.help_panel = Blank<Texture2D>("help_panel");
		menu.mid_panel_flip = Blank<Texture2D>("mid_panel_flip");
		menu.mid_panel_both = Blank<Texture2D>("mid_panel_both");
		menu.button_demo = Blank<Texture2D>("button_demo");
		go.active = true;
		return menu;
	}

	// Applies one command; false for quit.
	public static bool Command(string line) {
		string[] words = line.Split(' ', 3);
		if (words[0] == "click" && words.Length > 1) Engine.Click(line.Substring(6));
		else if (words[0] == "type" && words.Length > 1) Engine.Type(int.Parse(words[1]), words.Length > 2 ? words[2] : "");
		else if (line == "pause" || line == "resume") Engine.Broadcast("OnApplicationPause", line == "pause");
		else if (line == "quit") return false;
		else Console.WriteLine("commands: click NAME, type N TEXT, pause, resume, quit");
		return true;
	}

	// Runs frames, about 60 a second, until the screen has stayed the same for half a second with no request or wait under way,
	// or for 15 seconds at most; false once the game quits or loads a level that has no scene here.
	public static bool RunUntilStill() {
		Stopwatch still = Stopwatch.StartNew(), running = Stopwatch.StartNew();
		while (still.Elapsed.TotalSeconds < 0.5 && running.Elapsed.TotalSeconds < 15) {
			Engine.Frame();
			if (Engine.quitting) return false;
			if (Application.loadedLevelName != level) {
				level = Application.loadedLevelName;
				if (level != "_Title" && level != "_Demo") {
					Console.WriteLine("level " + level + ": no scene here");
					return false;
				}
				Title();
			}
			string screen = string.Join("\n", Engine.screen) + "\ntable: " + (table.texture == null ? "" : table.texture.name);
			if (screen != shown) {
				Console.WriteLine("----\n" + screen);
				shown = screen;
				still.Restart();
			}
			// Stillness counts from the end of the last request or wait, so that the coroutine waiting on it gets frames to go on.
			if (Engine.busy) still.Restart();
			Thread.Sleep(16);
		}
		return true;
	}

	private static T Blank<T>(string name) where T : UnityEngine.Object, new() {
		T blank = new T();
		blank.name = name;
		return blank;
	}

	private static Texture2D[] Blanks(string name, int count) {
		Texture2D[] blanks = new Texture2D[count];
		for (int i = 0; i < count; i++) blanks[i] = Blank<Texture2D>(name + i);
		return blanks;
	}

	public static void Main() {
		FirstScene();
		bool running = RunUntilStill();
		while (running) {
			string line = Console.ReadLine();
			if (line == null || !Command(line)) {
				Application.Quit();
				break;
			}
			running = RunUntilStill();
		}
	}
}
