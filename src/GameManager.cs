/*
 * Keeps game-wide state in static fields and exposes the live component through instance. Awake
 * stores the instance and runs setGameQuality, which clears demo and checkingQuality. Start waits
 * for that flag, loads persisted stats and options from PlayerPrefs, applies the sound setting,
 * then, outside demo mode, runs getCustomerOk before keeping the object and its music source
 * across scene loads and opening a menu scene. Score, leaderboard and status requests are
 * coroutines that post a WWWForm and poll it each frame until it finishes or a time limit runs
 * out.
 */
using UnityEngine;
using System;
using System.Collections;

[System.Serializable]
public class GameManager : MonoBehaviour {
	public static string version = "1.5.1";
	public static bool demo =false;
	public static bool debug = false;
	
	public static GameManager instance;
	
	public static float fader = 1.0f;
	
	public static bool firstPlay = true;
	
	public static bool pausing = false;
	
	public static float gameTime = 0.0f;
	
	public static bool gameOver = false;
	public static int gameDiff = 1;	
	
	public static int levelNum = 1;
	public static int bonusNum = 1;
	public static int gBonusNum = 0;
	public static bool bonusLevel = false;
	public static int levelScore = 0;
	public static int chain3=0;
	public static int chain4=0;
	public static int chain5=0;
	public static int chain6=0;

	public static int lastScore = 0;
	public static int bestScore = 0;
	
	public static int numBonus = 0;
	public static int highestBonus = 0;
	
	
	public static string uname = "";
	public static string utemp = "";
	public static string userid = "";
	public static string iWoz = "";
	public static bool isInternet = false;
	
	// Options
	public static int opt_sound = 3;
	private bool customerok = true;
	public static float opt_volume = 0.8f;
	public static bool opt_fps = false;
	public static bool opt_vibrate = true;
	public static bool opt_twitter = false;
	public static int opt_theme = 3;
	
	public static bool twitter_enabled = true;
	
	public static bool twitter_message_c4 = true;
	public static bool twitter_message_c5 = true;
	public static bool twitter_message_bs = true;
	public static bool twitter_message_bt=true;
	
	public static string twitter_name = "";
	public static string twitter_password = "";
	public static bool twitter_message_start = true;
	
	public static bool ready = true;
	public static float nagtimer = 3.0f;
	
	public GUISkin mySkin;
	
	public int fps = 0;
	
	public AudioSource audioclip;

	// Sounds
	public AudioSource[] audios;
	public AudioClip[] audioClips;
	
	/// <summary>
	/// Sets the static instance before any Start runs, so other objects can reach this component
	/// through GameManager.instance.
	/// </summary>
	void Awake() {
		instance = this;

			setGameQuality();
	}
	
	private string freddie = "";
	
	private bool checkingQuality = false;
	IEnumerator Start () {
		// Yields one frame at a time until setGameQuality has cleared checkingQuality, so settings
		// are loaded only after demo has been decided.
		while (checkingQuality) {
			yield return 0;
		}
		LoadSettings();
		setSound();
		
		if (!demo) {
			// Yielding on the started coroutine suspends Start until getCustomerOk has finished
			// and set customerok and isInternet.
			yield return StartCoroutine(getCustomerOk());
			if (!customerok) {
				demo = true;
				// The music source and this component are kept across the scene load that follows,
				// so the static instance and the background music remain valid in later scenes.
				DontDestroyOnLoad(audioclip);
				DontDestroyOnLoad(this);
				Application.LoadLevel("_Demo");
			} else {
				DontDestroyOnLoad(audioclip);
				DontDestroyOnLoad(this);
				Application.LoadLevel("_Title");
			}
		} else {
			// Demo mode makes no network check and marks the connection as absent.
			isInternet = false;
			DontDestroyOnLoad(this);
			DontDestroyOnLoad(audioclip);
			Application.LoadLevel("_Title");
		}
		yield return 0;
		}
	
	void LoadSettings() {
	
		// Keys that were never saved return the default 1, so a fresh install counts as a first
		// play; only a stored 0 clears it.
		if (PlayerPrefs.GetInt("firstPlay", 1) == 0){
			firstPlay = false;
		} else {
			firstPlay = true;
		}
		
		
		// In demo mode the user identity and lifetime stats are not read, so the static fields
		// keep their current values.
		if (!demo) {
	
			userid = PlayerPrefs.GetString("userid","");
			uname = PlayerPrefs.GetString("uname","Enter Name");
			utemp = uname;
			iWoz = PlayerPrefs.GetString("iWoz","");
				
			// The current field value is passed as the default, so a missing key leaves the field
			// unchanged.
			chain3 = PlayerPrefs.GetInt("chain3",chain3);
			chain4 = PlayerPrefs.GetInt("chain4",chain4);
			chain5 = PlayerPrefs.GetInt("chain5",chain5);
			chain6 = PlayerPrefs.GetInt("chain6",chain6);
	
			bestScore = PlayerPrefs.GetInt("bestScore",bestScore);
			highestBonus = PlayerPrefs.GetInt("highestBonus",highestBonus);
			lastScore = PlayerPrefs.GetInt("lastScore",lastScore);
			numBonus = PlayerPrefs.GetInt("numBonus",numBonus);
		
		}
		
		twitter_name = PlayerPrefs.GetString("twitter_name");
		twitter_password = PlayerPrefs.GetString("twitter_password");

		// Each flag reads a missing key as 1, so a setting that was never saved counts as enabled;
		// only a stored 0 turns it off.
		if (PlayerPrefs.GetInt("twitter_enabled",1) == 0){
			twitter_enabled = false;
		} else {
			twitter_enabled = true;
		}	
		
		if (PlayerPrefs.GetInt("twitter_message_start",1) == 0){
			twitter_message_start = false;
		} else {
			twitter_message_start = true;
		}
		if (PlayerPrefs.GetInt("twitter_message_c4",1) == 0){
			twitter_message_c4 = false;
		} else {
			twitter_message_c4 = true;
		}
		if (PlayerPrefs.GetInt("twitter_message_c5",1) == 0){
			twitter_message_c5 = false;
		} else {
			twitter_message_c5 = true;
		}
		if (PlayerPrefs.GetInt("twitter_message_bs",1) == 0){
			twitter_message_bs = false;
		} else {
			twitter_message_bs = true;
		}
		if (PlayerPrefs.GetInt("twitter_message_bt",1) == 0){
			twitter_message_bt = false;
		} else {
			twitter_message_bt = true;
		}
		
		// OPTIONS
		opt_sound = PlayerPrefs.GetInt("opt_sound",opt_sound);
		opt_volume = PlayerPrefs.GetFloat("opt_volume",opt_volume);
		// The frame-rate display is switched off on every load, whatever was stored before.
		opt_fps = false;

		opt_theme = PlayerPrefs.GetInt("opt_theme", opt_theme);
		// opt_theme indexes the tables array, so with no saved theme the default 3 needs at least
		// four textures there.
		table.texture = tables[opt_theme];

		setSound();
	}
	
	public void music_stop() {
		if (audioclip.isPlaying) {
			audioclip.Stop();
		}
	}
	
	/// <summary>
	/// Starts music only when the sound option allows music and the source is not already playing,
	/// so repeated calls do not restart the track.
	/// </summary>
	public void music_start() {
		if ((can_music()) && (!audioclip.isPlaying)) {
			audioclip.Play();
		}
	}
	
	public void OnApplicationQuit() {
		audioclip.Stop();
	}

	/// <summary>
	/// On resume, music_start rechecks the sound option instead of playing unconditionally.
	/// </summary>
	public void OnApplicationPause(bool p){
		if (p) { //  pause game
			audioclip.Stop();
		} else { // resume game
			music_start();
		}
	}
	
	/// <summary>
	/// opt_sound values 0 and 1 have no music, so music is stopped; 2 and 3 start it.
	/// </summary>
	public void setSound() {
		if (opt_sound < 2) {
			music_stop();
		} else {
			music_start();
		}
	}
	
	/// <summary>
	/// Reading this with can_music, opt_sound means 0 = silent, 1 = effects only, 2 = music only, 3
	/// = both; for example 2 gives music but no effects.
	/// </summary>
	public bool can_sfx() {
		if ((opt_sound == 1) || (opt_sound == 3)) return true;
		
		return false;
	}
	
	public bool can_music() {
		if (opt_sound > 1 ) return true;
		
		return false;
	}
	
	
	/// <summary>
	/// Holds "wait" while a fetch is pending, an error message on failure, or the raw response text
	/// from the scores server.
	/// </summary>
	public static string global_scores = "";
	
	public System.Collections.IEnumerator postScore(int c4,int c5,int c6) {
		// Nothing is sent for a zero score or in demo mode.
		if ((GameManager.levelScore > 0) && (!demo)){ 
			float elapsed = 0.0f;
			string url = "http://scores.example/elevenball_fb/scripts/phphandler.php";
			
			WWWForm form = new WWWForm();
		
		// Save the name of the user
		uname = utemp;
		// The name being edited in utemp becomes the saved name only when a score is posted.
		PlayerPrefs.SetString("uname",uname);
		
		form.AddField("action","EN_PutScore");
		form.AddField("hash", stuff.Md5Sum("abcdef"));
		form.AddField("score", GameManager.levelScore);
		form.AddField("chain4", c4);
		form.AddField("chain5", c5);
		form.AddField("chain6", c6);
		form.AddField("source", "dt");
		form.AddField("name", uname);
		form.AddField("userid", userid);
		form.AddField("diff", gameDiff);
			
			WWW w = new WWW(url, form);
			// Time.deltaTime is summed once per frame, so the request is abandoned after about ten
			// seconds of game time.
			while (!w.isDone && elapsed < 10.0f) {
				elapsed += Time.deltaTime;
				yield return 0;
			}
			if(w.isDone) {
				if (w.error != null) {
					print("ScoreSave: Error: " + w.data);
				} else {
					// A successful post refreshes the leaderboard text by starting getScores.
					StartCoroutine(getScores());
				}
			} else {
				print("ScoreSave: Internet Connection Problem");
			}
			w = null;
			form = null;
		}
	}
	
	public System.Collections.IEnumerator getScores() {
		// Setting "wait" first lets a display tell a pending fetch apart from finished data.
		global_scores = "wait";
		float elapsed = 0.0f;
		string url = "http://scores.example/elevenball_fb/scripts/phphandler.php";
		
		WWWForm form = new WWWForm();
		
		form.AddField("action","EN_GetScores");
		form.AddField("hash", stuff.Md5Sum("abcdef"));
		form.AddField("source", "dt");
		form.AddField("diff", gameDiff);
		
		WWW w = new WWW(url, form);
			while (!w.isDone && elapsed < 10.0f) {
				elapsed += Time.deltaTime;
				yield return 0;
			}
			if(w.isDone) {
				if (w.error != null) {
					print("GetScores: Error: " + w.data);
					// Both the error and the timeout paths store the same readable message, so a
					// display needs no separate error state.
					global_scores = "Error Accesing Scores Server";
				} else {
					global_scores = w.data;
				}
			} else {
				print("FB: Internet Connection Problem");
				global_scores = "Error Accesing Scores Server";
			}
		w = null;
		form = null;
		yield return 0;
	}
	
	
	/// <summary>
	/// Returns true when the name is acceptable. The input and each list entry are lowercased, so
	/// matching ignores case, and any entry found anywhere in the name rejects it. For example
	/// "Fart Master" becomes "fart master", contains "fart", and returns false. Entries with spaces
	/// only match where those spaces occur in the name.
	/// </summary>
	public bool checkBadnames(string word) {
		word = word.ToLower();
			string[] badnames = new string[] {
				"fuck",
				"cunt",
				"asshole",
				"bitch",
				"shtoop",
				"slut",
				"whore",
				"cock",
				"pussylicker",
				"fart",
				"slag",
				"rooter",
				"suck",
				"tits",
				" bum",
				"shlong",
				"slag",
				" poo ",
				"shit",
				"piss",
				"urine",
				"diareaha",
				"turd",
				"gonads",
				"clitorous",
				"labia",
				"crap",
				"wanker",
				"arse ",
				"fanny",
				"sperm",
				"sprog",
				" cum ",
				"phuck",
				"phuk",
				" suk ",
				" suks ",
				"jism",
				"dick",
				"penis",
				"carnalingus",
				"cunilingus",
				"testicles",
				"rectum",
				"gooch",
				"poofter",
				" gay ",
				"lesbian",
				"homosexual",
				"pillowbiter",
				"donutpuncher",
				"urinate",
				"f u c k",
				"c u n t",
				" cock",
				"cock ",
				" cock",
				" fuk",
				" fuc",
				"fuk ",
				"fuc ",
				"poobum",
				" arse",
				"FUCK",
				"FUCK BUSH",
				"Bitch"};
			
			for (int c = 0;c < badnames.Length;c++) {
				if (word.IndexOf(badnames[c].ToLower()) > -1) {
					return false;
				}
			}
		return true;
	}
	

	/// <summary>
	/// Waits up to five seconds on the request's progress. A timeout or an error marks isInternet
	/// false; a finished response with data marks it true. Every assignment here sets customerok to
	/// true.
	/// </summary>
	public IEnumerator getCustomerOk() {
		string url = "http://games.example/checkcustomerok.asp";
			WWWForm form = new WWWForm();
				
		form.AddField("who",iWoz);

		float elapsed = 0.0f;
		WWW w = new WWW(url, form);
		while (w.progress < 1 && elapsed < 5.0f) {
			elapsed += Time.deltaTime;
			yield return 0;
		}
		if(w.progress < 1 || w.error != null) {
			isInternet = false;
			customerok = true;
			
		} else if (w.data != null) {
			isInternet = true;
			customerok = true;
		}
		yield return 0;
	}
	
	
	// Twitter
	public bool canTwitter(string item) {
		
		
		// Posting needs the feature switched on and both a stored name and password.
		if (!twitter_enabled) {
			return false;
		}
		
		if ((twitter_name.Length == 0) || (twitter_password.Length == 0)) {
			return false;
		}
		

		// Each known item is gated by its own flag. Any other item, such as "unlock", passes once
		// the checks above succeed.
		switch (item) {
			case "start":
		        if (!twitter_message_start) {
					return false;
		        }
		        break;
		    case "c4":
		        if (!twitter_message_c4) {
					return false;
		        }
		        break;
			case "c5":
		        if (!twitter_message_c5) {
					return false;
		        }
		        break;
			case "bs":
		        if (!twitter_message_bs) {
					return false;
		        }
		        break;
			case "bt":
		        if (!twitter_message_bt) {
					return false;
		        }
		        break;

		}
		
		return true;
	}
	
	
	public void tweetArenaUnlock(int level,int arena) {
		if (canTwitter("unlock")) {
			// Levels 0 to 2 have names. Any other level leaves the name null, which String.Format
			// writes as empty text.
			string fArenaName = null;
				switch (level) {
					case 0: fArenaName = "Valley"; break;
					case 1: fArenaName = "Ice"; break;
					case 2: fArenaName = "Desert"; break;
				}
				
				// arena is zero-based, so arena 0 is shown as Arena 1.
				string status = String.Format ("Unlocked Arena {0} in {1} levels playing @zenterel Tankz! Awesome! #games", arena + 1, fArenaName);
				
				StartCoroutine(sendStartTweet(status));
		}
	}
	
	
	public void tweetStart() {
		
		if (canTwitter("start")) {
				string status = "Playing Eleven Ball from @zenterel! http://games.example/elevenball/ Wish me luck! #games #nowplaying #facebook";
				
				StartCoroutine(sendStartTweet(status));
		}
	}
	
	public void tweetChain5() {
		if (canTwitter("c4")) {
				string status = String.Format ("Just made a CHAIN FIVE Combo playing Eleven Ball! http://games.example/elevenball/ #games #nowplaying #facebook");
				
				StartCoroutine(sendStartTweet(status));
		}
	}
	
	public void tweetChain6() {
		if (canTwitter("c5")) {
				string status = String.Format ("Just made a CHAIN SIX Combo playing Eleven Ball! http://games.example/elevenball/ #games #nowplaying #facebook");
				
				StartCoroutine(sendStartTweet(status));
		}
	}
	
	public void tweetBestScore(int sc) {
		
		if (canTwitter("bs")) {
				string status = String.Format ("Just earned my best score of {0} playing Eleven Ball! http://games.example/elevenball/ #games #nowplaying #facebook",sc);
				
				StartCoroutine(sendStartTweet(status));
		}
	}
	
	
	/// <summary>
	/// Only posts when twitter_enabled is set. The stored name, password and status text go in one
	/// form, with the same ten-second frame-counted timeout as the score requests. Failures are
	/// only printed.
	/// </summary>
	public System.Collections.IEnumerator sendStartTweet(string status) {
		float elapsed = 0.0f;
		if (twitter_enabled) {
				string url = "https://games.example/twitter/twitter.asp";
			
				WWWForm form = new WWWForm();
			
				form.AddField("tu",twitter_name);
				form.AddField("tp",twitter_password);
				form.AddField("ts",status);
				form.AddField("game","Eleven Ball iPhone");
				form.AddField("userid","demo_user");
				WWW w = new WWW(url, form);
				// wait until we time out or finish
				while (!w.isDone && elapsed < 10.0f) {
					elapsed += Time.deltaTime;
					yield return 0;
				}
				if(w.isDone) {
					if (w.error != null) {
						print("TWITTER: Error");
					}
				} else {
					print("TWITTER: Internet Connection Problem");
				}
				w = null;
				form = null;
		}
		yield return 0;
	}




	
	/// <summary>
	/// item indexes audioClips. The second source is used only while the first is busy, so two
	/// effects can overlap; a third sound while both are busy still goes to the second source.
	/// </summary>
	public void playAudio(int item) {
		if (can_sfx()){
			if (!audios[0].isPlaying) {
			audios[0].PlayOneShot(audioClips[item]);
			} else {
			audios[1].PlayOneShot(audioClips[item]);
			}
		}
	}
	
	public Texture2D[] tables;
	
	public GUITexture table;
	
	/// <summary>
	/// Clearing checkingQuality releases the wait loop at the top of Start.
	/// </summary>
	public void setGameQuality() {
		
		demo = false;
		
		checkingQuality = false;
	}
	
}
