/*
 * Drives the main menu scene with Unity's immediate-mode GUI. OnGUI reads a set of private page
 * flags and draws one page per call, picked by the first flag that matches in a fixed if/else
 * order. Every page change goes through the gotoPage coroutine: it fades alpha out, changes the
 * flags while nothing is visible, then fades back in, with canClick cleared for the whole
 * transition. Awake and Start begin a version check, a global score fetch on GameManager and the
 * first fade-in; breakUpScores waits for that fetch and turns the shared score string into a
 * 30-row list. Settings and stats live in static GameManager fields and are written to PlayerPrefs
 * when the related page is left or cleared.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Linq;

[System.Serializable]
public class Menu : MonoBehaviour {
	/// <summary>
	/// Page flags read by OnGUI. When more than one is true, the if/else order decides which page
	/// is drawn; for example showStats wins over showOptions, and showTwitter wins over
	/// showOptions.
	/// </summary>
	private bool showStats = false;
	private bool showOptions = false;
	/// <summary>
	/// When true, the stats page shows a yes/no confirmation in place of the stats.
	/// </summary>
	private bool clearStats = false;
	private bool showTwitter = false;
	private bool showHelp = false;
	private bool showDiff = false;
	private bool showScores = false;
	/// <summary>
	/// Set by resetStuff just before the game level loads, so that gotoPage skips its fade-in.
	/// </summary>
	private bool starting = false;
	/// <summary>
	/// Label tables. yesno and onoff are indexed by a bool turned into 0 or 1, music by
	/// GameManager.opt_sound (0..3) and diffs by GameManager.gameDiff (0..3).
	/// </summary>
	private string[] yesno = {"NO","YES"};
	private string[] onoff = {"OFF","ON"};
	private string[] music = {"OFF","SOUND FX","MUSIC","SFX & MUSIC"};
	private string[] diffs = {"EASY","NORMAL","EXPERT","INSANE"};
	/// <summary>
	/// Opacity applied to all GUI drawing in OnGUI; Start and gotoPage animate it between 0 and 1.
	/// </summary>
	private float alpha = 1.0f;
	/// <summary>
	/// Cleared while gotoPage runs; the title and difficulty page buttons act only while it is
	/// true.
	/// </summary>
	private bool canClick = true;
	/// <summary>
	/// Filled by breakUpScores and drawn on the scores page in two columns of 15 rows.
	/// </summary>
	public string[] scoresList;
	
	//Interface Sprites
	public GUITexture table;
	/// <summary>
	/// Both arrays are indexed by GameManager.opt_theme; cycleTheme wraps the theme index at the
	/// length of tables_empty.
	/// </summary>
	public Texture2D[] tables_empty;
	public Texture2D[] tables_title;
	public Texture2D stats_panel;
	public Texture2D nag_panel;
	public Texture2D options_panel;
	public Texture2D twitter_panel;
	public Texture2D help_panel;
	public Texture2D mid_panel_flip;
	public Texture2D mid_panel_both;
	public Texture2D button_demo;

	private string[] pScoresList;
	/// <summary>
	/// Starts as GameManager.demo. While true, the nag page is shown and the help page is held
	/// back.
	/// </summary>
	private bool shownag = false;
	/// <summary>
	/// download and ver are set by versioncheck when the server reports a newer version; the title
	/// page then shows an update button in place of the version label.
	/// </summary>
	private bool download = false;
	private string ver = "";
	
	/// <summary>
	/// Starts the version check and the score fetch. breakUpScores polls the shared
	/// GameManager.global_scores string that getScores fills in, and the title texture stays up
	/// until Start's fade-in ends.
	/// </summary>
	public void Awake() {
		shownag = GameManager.demo;
		StartCoroutine(versioncheck());
		table.texture = tables_title[GameManager.opt_theme];
		GameManager.instance.StartCoroutine(GameManager.instance.getScores());
		StartCoroutine(breakUpScores());
	}
		
	/// <summary>
	/// Runs as a coroutine. It flags the help page on first play, starts the nag countdown in demo
	/// mode, then fades alpha in from 0 at 2 per second (about half a second) and only then swaps
	/// the table to its empty texture.
	/// </summary>
	public IEnumerator Start() {	
		if (GameManager.firstPlay) {
			table.texture = tables_empty[GameManager.opt_theme];
			GameManager.firstPlay = false;
			// Writes firstPlay as 0, since it was set false just above, before the help page is
			// flagged.
			PlayerPrefs.SetInt("firstPlay", GameManager.firstPlay?1:0);
			showHelp = true;
		}
		if (shownag) {
			table.texture = tables_empty[GameManager.opt_theme];
			StartCoroutine(countdownNag());
		}
		alpha = 0.0f;
		while (alpha < 1.0f) {
			// Example: at 60 fps deltaTime is about 0.0167, so alpha gains about 0.033 per frame
			// and reaches 1 after about 30 frames.
			alpha = alpha + Time.deltaTime*2;
			yield return null;
		}
		alpha = 1.0f;
		table.texture = tables_empty[GameManager.opt_theme];
	}
	
	/// <summary>
	/// Lowers the shared GameManager.nagtimer by frame time until it is no longer positive; the nag
	/// page keeps its play-demo button disabled until then.
	/// </summary>
	public IEnumerator countdownNag() {
		while (GameManager.nagtimer > 0.0f) {
			GameManager.nagtimer -= Time.deltaTime;
			yield return null;
		}
	}
	
	/// <summary>
	/// Fetches the latest version string and compares it part by part with GameManager.version,
	/// setting download and ver when the remote one is higher. Nothing changes if the request
	/// reports an error or the reply is "N/A".
	/// </summary>
	public IEnumerator versioncheck() {
		var versioncheck = new WWW("http://games.example/checkversion.asp?game=8");
		yield return versioncheck;
		if (versioncheck.error == null && versioncheck.data != "N/A") {
			var newver = versioncheck.data.Split("."[0]);
			var curver = GameManager.version.Split("."[0]);
			// When the local version has more dot-separated parts, one ".0" is appended to the
			// remote string so both can be indexed alike; for example remote "2.1" against local
			// "2.0.3" becomes 2.1.0.
			if (curver.Length > newver.Length) {
				newver = (versioncheck.data + ".0").Split("."[0]);
			}
			// A later part counts only when every earlier part is equal. Example: local 1.2.5
			// against remote 1.3.0 has equal majors and 3 > 2 minors, so download is set; remote
			// 1.2.4 matches no branch.
			if (curver.Length == 3) {			
				if (int.Parse(newver[0]) > int.Parse(curver[0])) { 
					download = true;
					ver = versioncheck.data;
				} else if (int.Parse(newver[0]) == int.Parse(curver[0]) && int.Parse(newver[1]) > int.Parse(curver[1])) {
					download = true;
					ver = versioncheck.data;
				} else if (int.Parse(newver[0]) == int.Parse(curver[0]) && int.Parse(newver[1]) == int.Parse(curver[1]) && int.Parse(newver[2]) > int.Parse(curver[2])) {
					download = true;
					ver = versioncheck.data;
				}
			} else if (curver.Length == 2) {
				if (int.Parse(newver[0]) > int.Parse(curver[0])) { 
					download = true;
					ver = versioncheck.data;
				} else if (int.Parse(newver[0]) == int.Parse(curver[0]) && int.Parse(newver[1]) > int.Parse(curver[1])) {
					download = true;
					ver = versioncheck.data;
				} 
			}
		}
	}

	/// <summary>
	/// Checks once per second while GameManager.global_scores is "wait". After that it parses the
	/// string a single time, sets GameManager.ready and exits.
	/// </summary>
	public IEnumerator breakUpScores() {
		while (true) {
			if (GameManager.global_scores != "wait") {
				// An error reply gives an empty list, and the scores page draws rows only when
				// there are more than one.
				if (GameManager.global_scores == "Error Accesing Scores Server") {
					scoresList = new string[0];
				} else if (GameManager.global_scores.Length > 0) {
					// The last character is dropped, then the text is split on '|'. Lists shorter
					// than 30 are padded with placeholder rows that continue the numbering; for
					// example 28 rows gain "29. -" and "30. -".
					scoresList = GameManager.global_scores.Substring(0,GameManager.global_scores.Length-1).Split("|"[0]);
					if (scoresList.Length < 30) {
						for (int i = scoresList.Length+1 ; i <= 30;i++) {
							scoresList = scoresList.Concat(new string[] { String.Format("{0,2}. -",i) }).ToArray();
						}
					}
				} else {
					// An empty reply gives 30 placeholder rows. "{0,2}" right-aligns the number in
					// two characters, so row 1 reads " 1. -".
					scoresList = new string[30];
					for (int i = 1 ; i<= 30;i++) {
						scoresList[i-1] = String.Format("{0,2}. -",i);
					}
				}
				GameManager.ready = true;
				break;
			} else {
				yield return new WaitForSeconds(1);
			}
		}
	}
	
	/// <summary>
	/// Sets the skin and puts alpha into GUI.color so every draw below fades together. Branch
	/// order: stats, twitter, help (only when no nag), options, scores, nag, title page, and
	/// finally the difficulty page when showDiff is set.
	/// </summary>
	public void OnGUI () {
		GUI.skin = GameManager.instance.mySkin;
		Color ca = GUI.color;
		ca.a = alpha;
		GUI.color = ca;
	
		if (showStats) {
			// A 480x320 group centred on screen; the rects inside it are relative to the group's
			// top-left corner.
			GUI.BeginGroup(new Rect(Screen.width/2 - 240,Screen.height/2 - 160,480,320));
			if (!clearStats) {
				GUI.DrawTexture (new Rect (84,34,312,262), stats_panel);
				GUI.Label (new Rect(0,45,480,25), String.Format("Best Score {0}",GameManager.bestScore),"menu_center_big");
				GUI.Label (new Rect(0,75,480,25), String.Format("Last Score {0}",GameManager.levelScore),"menu_center");		
				GUI.Label (new Rect(0,115,480,25), "Bonus Rounds","menu_center_heading");
				GUI.Label (new Rect(0,135,480,25), String.Format("Number of Bonus Rounds {0}\nMost Bonus Rounds in a row {1}",GameManager.numBonus,GameManager.highestBonus),"menu_center");
				GUI.Label (new Rect(0,185,480,25), "Achievements","menu_center_heading");	
				GUI.Label (new Rect(0,205,480,25), String.Format("Chains of FOUR balls {0}\nChains of FIVE balls {1}\nChains of SIX balls {2}",GameManager.chain4,GameManager.chain5,GameManager.chain6),"menu_center");

				// This button only switches to the confirmation view; the stats are wiped after
				// Yes.
				if (GUI.Button (new Rect(38,245,72,64),"","bClearstats")) {
					GameManager.instance.playAudio(3);
					clearStats = true;
				}
				if (GUI.Button (new Rect(370,245,72,64),"","bBack")) StartCoroutine(gotoPage("menu"));
				if (GameManager.demo){
					GUI.color =Color.red;
					GUI.Label (new Rect(0,292,480,20), "Local scores not saved in Demo!","menu_center");
					GUI.color = Color.white;
				}
			} else {
				GUI.Label (new Rect(0,115,480,30), "Clearing your Stats is permanent!\nAre you sure?","menu_center");
				
				if (GUI.Button (new Rect(140,155,72,64),"","bYes")) {
					GameManager.instance.playAudio(3);
					// Zeroes the stats and saves them, then returns to the normal stats view.
					clearPlayerStats();
					clearStats = false;
				}
				if (GUI.Button (new Rect(268,155,72,64),"","bNo")) {
					GameManager.instance.playAudio(3);
					clearStats = false;
				}			
			}
			GUI.EndGroup();

		} else if (showTwitter) {
			GUI.BeginGroup(new Rect(Screen.width/2 - 240,Screen.height/2 - 160,480,320));
			
			GUI.DrawTexture (new Rect (10,20,387,279), twitter_panel);
			GUI.Label (new Rect(80,106,70,32), yesno[(GameManager.twitter_enabled)?1:0],"text_field");
			if (GUI.Button (new Rect(20,105,85,34),"ENABLED","button_field")) {
				GameManager.instance.playAudio(3);
				GameManager.twitter_enabled = !GameManager.twitter_enabled;
			}
			// Disables the name, password and message controls while Twitter is off; GUI.enabled
			// is set back to true before the Back button is drawn.
			GUI.enabled = GameManager.twitter_enabled;
			// Both fields accept at most 25 characters.
			GameManager.twitter_name = GUI.TextField(new Rect(80,151,150,32),GameManager.twitter_name,25,"text_field");
			GameManager.twitter_password = GUI.PasswordField(new Rect(80,196,150,32),GameManager.twitter_password,"*"[0],25,"text_field");
			GUI.Label (new Rect(325,106,60,32), yesno[(GameManager.twitter_message_start)?1:0],"text_field");
			GUI.Label (new Rect(325,151,60,32), yesno[(GameManager.twitter_message_bs)?1:0],"text_field");
			GUI.Label (new Rect(325,196,60,32), yesno[(GameManager.twitter_message_c4)?1:0],"text_field");
			GUI.Label (new Rect(325,241,60,32), yesno[(GameManager.twitter_message_c5)?1:0],"text_field");
			if (GUI.Button (new Rect(20,150,85,34),"NAME","button_field")) { }
			if (GUI.Button (new Rect(20,195,85,34),"PASSWORD","button_field")) { }
			if (GUI.Button (new Rect(245,105,105,34),"TWEET START","button_field")) {
				GameManager.instance.playAudio(3);
				GameManager.twitter_message_start = !GameManager.twitter_message_start;
			}
			if (GUI.Button (new Rect(245,150,105,34),"TWEET SCORE","button_field")) {
				GameManager.instance.playAudio(3);
				GameManager.twitter_message_bs = !GameManager.twitter_message_bs;
			}
			if (GUI.Button (new Rect(245,195,105,34),"CHAIN 5","button_field")) {
				GameManager.instance.playAudio(3);
				GameManager.twitter_message_c4 = !GameManager.twitter_message_c4;
			}
			if (GUI.Button (new Rect(245,240,105,34),"CHAIN 6","button_field")) {
				GameManager.instance.playAudio(3);
				GameManager.twitter_message_c5 = !GameManager.twitter_message_c5;
			}
			GUI.enabled = true;
			// Twitter settings are written to PlayerPrefs only on leaving through Back, which
			// returns to the options page.
			if (GUI.Button (new Rect(370,245,72,64),"","bBack")) {
				PlayerPrefs.SetString("twitter_name",GameManager.twitter_name);
				PlayerPrefs.SetString("twitter_password",GameManager.twitter_password);
				PlayerPrefs.SetInt("twitter_enabled",(GameManager.twitter_enabled)?1:0);
				PlayerPrefs.SetInt("twitter_message_start",(GameManager.twitter_message_start)?1:0);
				PlayerPrefs.SetInt("twitter_message_bs",(GameManager.twitter_message_bs)?1:0);
				PlayerPrefs.SetInt("twitter_message_c4",(GameManager.twitter_message_c4)?1:0);
				PlayerPrefs.SetInt("twitter_message_c5",(GameManager.twitter_message_c5)?1:0);
				StartCoroutine(gotoPage("options"));
			}
			GUI.EndGroup();

		} else if (showHelp && !shownag) {
			GUI.DrawTexture (new Rect(Screen.width/2-275,Screen.height/2 - 200,550,400), help_panel);			
			if (GUI.Button (new Rect(Screen.width/2+145,Screen.height/2+143,72,64),"","bBack")) StartCoroutine(gotoPage("menu"));
		} else if (showOptions) {
			GUI.BeginGroup(new Rect(Screen.width/2 - 240,Screen.height/2 - 160,480,320));
			GUI.DrawTexture (new Rect (84,132,312,164), options_panel);

			// Volume is shown as a rounded percent, for example 0.7 gives "70%".
			GUI.Label(new Rect(180,186,90,32), Mathf.Round(GameManager.opt_volume*100)+"%","text_field");
			if (GUI.Button (new Rect(120,185,85,34),"VOLUME","button_field")) {
		    	// Each click adds 0.1, and anything above 1.05 wraps to 0.1, so it cycles from 0.1
		    	// to 1.0 and never reaches 0. The 1.05 margin lets a float sum near 1.0 still
		    	// count as the top step.
		    	GameManager.opt_volume+=0.1f;
		    	if (GameManager.opt_volume>1.05f) GameManager.opt_volume=0.1f;
		    	AudioListener.volume = GameManager.opt_volume;
				GameManager.instance.playAudio(3);
	    	}
			GUI.Label(new Rect(180,231,150,32), music[GameManager.opt_sound],"text_field");
			if (GUI.Button (new Rect(120,230,85,34),"AUDIO","button_field")) {
		    	// Cycles 0..3, matching the music labels; setSound then applies the new choice.
		    	GameManager.opt_sound++;
		    	if (GameManager.opt_sound>3) GameManager.opt_sound =0;
				GameManager.instance.playAudio(3);
				GameManager.instance.setSound();
	    	}					
			if (GUI.Button (new Rect(38,245,72,64),"","bTwitter")) StartCoroutine(gotoPage("twitter"));
			// Sound and volume settings are saved only when leaving through Back.
			if (GUI.Button (new Rect(370,245,72,64),"","bBack")) {
				PlayerPrefs.SetInt("opt_sound", GameManager.opt_sound);
				PlayerPrefs.SetFloat("opt_volume", GameManager.opt_volume);
				StartCoroutine(gotoPage("menu"));
			}
			GUI.EndGroup();

		} else if (showScores) {			
			GUI.Box (new Rect(Screen.width/2-310,Screen.height/2 - 200,620,330),"Global Scores - "+diffs[GameManager.gameDiff]);
			
			if (!GameManager.ready) GUI.Label (new Rect(Screen.width/2-180,Screen.height/2 - 50,380,20), "Fetching scores from the server...", "scores");
			else if (scoresList.Length > 1 ) {
				for (int i = 0 ; i < scoresList.Length ; i++) 
					if (i< 15) GUI.Label (new Rect(Screen.width/2-315,Screen.height/2 - 160 + 18*i,320,30), scoresList[i], "scores");
					else GUI .Label (new Rect(Screen.width/2+5,Screen.height/2 - 160 + 18*(i-15),320,30), scoresList[i], "scores");
			}				
			// Disables the difficulty button while a fetch is pending; GUI.enabled is set back to
			// true before Back.
			if (!GameManager.ready) GUI.enabled =false;

		    // One button shows the current difficulty, and clicking it moves to the next (3 wraps
		    // to 0). It clears ready, fetches again and restarts breakUpScores to wait for the new
		    // reply.
		    if (GameManager.gameDiff == 0) {
		        if (GUI.Button (new Rect(Screen.width/2-217,Screen.height/2+143,72,64),"","bDiffEasy")) {
					GameManager.ready = false;
					GameManager.gameDiff = 1;
					GameManager.instance.StartCoroutine(GameManager.instance.getScores());
					StartCoroutine(breakUpScores());
		        }		    
		    } else if (GameManager.gameDiff == 1) {
		        if (GUI.Button (new Rect(Screen.width/2-217,Screen.height/2+143,72,64),"","bDiffNormal")) {
					GameManager.ready = false;
					GameManager.gameDiff = 2;
					GameManager.instance.StartCoroutine(GameManager.instance.getScores());
					StartCoroutine(breakUpScores());
		        }	
		    } else if (GameManager.gameDiff == 2) {
		        if (GUI.Button (new Rect(Screen.width/2-217,Screen.height/2+143,72,64),"","bDiffExpert")) {
					GameManager.ready = false;
					GameManager.gameDiff = 3;
					GameManager.instance.StartCoroutine(GameManager.instance.getScores());
					StartCoroutine(breakUpScores());
		        }	
		    } else if (GameManager.gameDiff == 3) {
		        if (GUI.Button (new Rect(Screen.width/2-217,Screen.height/2+143,72,64),"","bDiffInsane")) {
					GameManager.ready = false;
					GameManager.gameDiff = 0;
					GameManager.instance.StartCoroutine(GameManager.instance.getScores());
					StartCoroutine(breakUpScores());
		        }	
		    }

			GUI.enabled =true;
		
			if (GUI.Button (new Rect(Screen.width/2+145,Screen.height/2+143,72,64),"","bBack")) StartCoroutine(gotoPage("menu"));			
		} else if (shownag) {		
			GUI.BeginGroup(new Rect(Screen.width/2 - 240,Screen.height/2 - 200,480,400));
			GUI.DrawTexture (new Rect (84,10,312,304), nag_panel);
			GUI.Label (new Rect(0,90,480,25), "What else do I get in the full version?","menu_center_heading");

			GUI.Label (new Rect(120,115,480,25), "- Easy Mode\n- Expert Mode\n- Insane Mode\n- Local Score saving\n- Game Stats tracking\n- Global Score saving\n- Three Additional Themes\n- Free updates\n- No nag screen!","menu_left");
			GUI.Label (new Rect(120,115,480,25), "- Easy Mode\n- Expert Mode\n- Insane Mode\n- Local Score saving\n- Game Stats tracking\n- Global Score saving\n- Three Additional Themes\n- Free updates\n- No nag screen!","menu_left");

			if (GUI.Button(new Rect (84,325,72,64),"","bBuyGame")) Application.OpenURL("http://games.example/elevenball_buy.aspx");
			if (GUI.Button(new Rect (204,325,72,64),"","bRegister")) StartCoroutine(gotoPage("register")); 
			// Play-demo stays disabled until countdownNag brings nagtimer to 0. "demomenu" clears
			// only shownag, which reveals the title page.
			if (GameManager.nagtimer > 0) GUI.enabled = false;
			if (GUI.Button(new Rect (324,325,72,64),"","bPlayDemo")) StartCoroutine(gotoPage("demomenu")); 
			GUI.enabled = true;
			GUI.EndGroup();
		} else if (!showDiff) { 
			// Title page. The corner shows the version label, or an update button once
			// versioncheck has set download.
			GUI.DrawTexture (new Rect (0,0,Screen.width,Screen.height), tables_title[GameManager.opt_theme]);
			if (!download) {
				if (GameManager.demo) {
	 				GUI.Label (new Rect(Screen.width-100,10,80,20), "Version "+GameManager.version+" demo","menu_right");
	 				if (GUI.Button(new Rect (Screen.width-180,30,170,30),"Click to buy full version","menu_right")) Application.OpenURL("http://games.example/elevens_buy.aspx");
	 			} else GUI.Label (new Rect(Screen.width-100,10,80,20), "Version "+GameManager.version,"menu_right");
 			} else {
 				if (GUI.Button(new Rect(Screen.width-240,10,220,32),"New Version "+ver+" Available!")) Application.OpenURL("http://games.example/elevens.aspx");
 			}

			// Score labels appear only for positive values; without a best score, a two-line
			// message is drawn slightly higher.
			if (GameManager.levelScore > 0) GUI.Label (new Rect(Screen.width/2-100,Screen.height - 83,200,25),String.Format("Last Score {0}",GameManager.levelScore),"menu_center");
			
			if (GameManager.bestScore > 0) GUI.Label (new Rect(Screen.width/2-100,Screen.height-63,200,25),String.Format("Best Score {0}",GameManager.bestScore),"menu_center_big");
			else GUI.Label (new Rect(Screen.width/2-100,Screen.height-85,200,25),"No Best Score\nRecorded!","menu_center_big");

			// These buttons register clicks at any time but act only while canClick is true, so
			// presses during a fade are ignored.
			if (GUI.Button(new Rect (Screen.width/2-320,20,72,64),"","bQuit")) {
				if (canClick) Application.Quit();
			}
			if (GUI.Button(new Rect (Screen.width/2 - 320,Screen.height-125,72,64),"","bGScores")) {
				if (canClick) StartCoroutine(gotoPage("scores"));
			}
			if (GUI.Button(new Rect (Screen.width/2 - 255,Screen.height-100,72,64),"","bStats")) {
				if (canClick) StartCoroutine(gotoPage("stats"));
			}
			if (GUI.Button(new Rect (Screen.width/2 - 180,Screen.height-90,72,64),"","bPlay")) {
				if (canClick) StartCoroutine(gotoPage("diff"));
			}
			if (GUI.Button(new Rect (Screen.width/2+108,Screen.height-90,72,64),"","bOptions")) {
				if (canClick) StartCoroutine(gotoPage("options"));
			}
			// In demo mode the theme button uses a different style when a theme other than 0 is
			// active.
			if (GameManager.demo){
				if (GameManager.opt_theme == 0) {
					if (GUI.Button(new Rect (Screen.width/2+183,Screen.height-100,72,64),"","bTheme")) {
						if (canClick) cycleTheme();
					}
				} else {
					if (GUI.Button(new Rect (Screen.width/2+183,Screen.height-100,72,64),"","bThemeDemo")) {
						if (canClick) cycleTheme();
					}
				}
			} else if (GUI.Button(new Rect (Screen.width/2+183,Screen.height-100,72,64),"","bTheme")) {
				if (canClick) cycleTheme();
			}
			if (GUI.Button(new Rect (Screen.width/2+248,Screen.height-125,72,64),"","bHelp")) {
				if (canClick) StartCoroutine(gotoPage("help"));
			}
 		} else { 					
			// Difficulty page. In demo mode only Normal is a button; the other modes draw
			// button_demo as a plain texture.
			GUI.DrawTexture (new Rect (Screen.width/2-250,Screen.height/2 - 120,210,95), mid_panel_flip);
			GUI.Label (new Rect(Screen.width/2-235,Screen.height/2 - 110,180,40),"Easy Mode","menu_center_big");
			GUI.Label (new Rect(Screen.width/2-235,Screen.height/2 - 80,180,50),"- No Time Limit\n- Less points","menu_center");

			if (GameManager.demo){
				GUI.DrawTexture(new Rect (Screen.width/2 - 295,Screen.height/2 - 76,72,64), button_demo);
			} else if (GUI.Button(new Rect (Screen.width/2 - 295,Screen.height/2 - 76,72,64),"","bDiffEasy")) {
				if (canClick) {
					// gameDiff is set before gotoPage("game"), which resets the per-game values
					// and loads the level.
					GameManager.gameDiff = 0;
					StartCoroutine(gotoPage("game"));
				}
			}

			GUI.DrawTexture (new Rect (Screen.width/2-250,Screen.height/2,210,95), mid_panel_flip);
			GUI.Label (new Rect(Screen.width/2-235,Screen.height/2 + 10,180,40),"Normal Mode","menu_center_big");
			GUI.Label (new Rect(Screen.width/2-235,Screen.height/2 + 40,180,50),"- 2min Time Limit\n- More Points","menu_center");
			if (GUI.Button(new Rect (Screen.width/2 - 295,Screen.height/2 + 43,72,64),"","bDiffNormal")) {
				if (canClick) {
					GameManager.gameDiff = 1;
					StartCoroutine(gotoPage("game"));
				}
			}

			GUI.DrawTexture (new Rect (Screen.width/2 + 25,Screen.height/2 - 120,210,95), mid_panel_flip);
			GUI.Label (new Rect(Screen.width/2+35,Screen.height/2 - 110,180,40),"Expert Mode","menu_center_big");
			GUI.Label (new Rect(Screen.width/2+35,Screen.height/2 - 80,180,50),"- 75sec Time Limit\n- Huge Points","menu_center");
			if (GameManager.demo){
				GUI.DrawTexture(new Rect (Screen.width/2 - 20,Screen.height/2 - 76,72,64), button_demo);
			} else if (GUI.Button(new Rect (Screen.width/2 - 20,Screen.height/2 - 76,72,64),"","bDiffExpert")) {
				if (canClick) {
					GameManager.gameDiff = 2;
					StartCoroutine(gotoPage("game"));
				}
			}

			GUI.DrawTexture (new Rect (Screen.width/2 + 25,Screen.height/2,210,95), mid_panel_both);
			GUI.Label (new Rect(Screen.width/2+35,Screen.height/2 + 10,180,40),"Insane Mode","menu_center_big");
			GUI.Label (new Rect(Screen.width/2+35,Screen.height/2 + 40,180,50),"- 60sec Time Limit\n- Massive Points","menu_center");
			if (GameManager.demo){
				GUI.DrawTexture(new Rect (Screen.width/2 - 20,Screen.height/2 + 43,72,64), button_demo);
			} else if (GUI.Button(new Rect (Screen.width/2 - 20,Screen.height/2 + 43,72,64),"","bDiffInsane")) {
				if (canClick) {
					GameManager.gameDiff = 3;
					StartCoroutine(gotoPage("game"));
				}
			}

			if (GUI.Button(new Rect (Screen.width/2+206,Screen.height/2 + 43,72,64),"","bBack")) {
				if (canClick) StartCoroutine(gotoPage("menu"));
			}
		}
	}	

	/// <summary>
	/// Moves to the next theme and wraps at tables_empty.Length; with 4 themes, 3 goes to 0. It
	/// then saves the index and shows that theme's empty table texture.
	/// </summary>
	public void cycleTheme() {
		canClick = false;
		GameManager.opt_theme++;
		if (GameManager.opt_theme == tables_empty.Length) GameManager.opt_theme = 0;
		
		PlayerPrefs.SetInt("opt_theme", GameManager.opt_theme);
		table.texture = tables_empty[GameManager.opt_theme];
		canClick = true;
	}

	/// <summary>
	/// Clears canClick, plays a click, and fades out at 3 per second (about a third of a second
	/// from full). It applies the page's flag changes at alpha 0, then fades back in unless
	/// starting was set, and only then restores canClick.
	/// </summary>
	public IEnumerator gotoPage(string page) {
		canClick = false;
		GameManager.instance.playAudio(3);
	  	while (alpha > 0.0f) {
			alpha = alpha - Time.deltaTime*3;
			yield return null;
		}

		alpha = 0.0f;
		switch (page) {
			// Clears every page flag, including shownag, so the title page is drawn.
			case "menu":
				showTwitter = false;
	  			showStats = false;
	  			showHelp = false;
	  			showOptions = false;
	  			clearStats = false;
	  			showDiff = false;
	  			showScores = false;
	  			shownag = false;
	  			break;
	  		// Clears only the nag, leaving the other flags as they are.
	  		case "demomenu" : shownag = false; break;
			case "stats":
	  			showStats = true;
				break;
			case "scores":
				// Each visit to the scores page fetches again and restarts the parsing coroutine.
				GameManager.instance.StartCoroutine(GameManager.instance.getScores());
				StartCoroutine(breakUpScores());
	  			showScores = true;
				break;
			case "options":
				// showTwitter outranks showOptions in OnGUI, so it is cleared when coming back
				// from the Twitter page.
				showTwitter = false;
	  			showOptions = true;
				break;
			case "twitter":
	  			showTwitter = true;
				break;
			case "help":
	  			showHelp = true;
				break;
			case "diff":
	  			showDiff = true;
				break;
			case "game":
				// resetStuff sets starting, so the fade-in loop below is skipped once the level
				// load begins.
				resetStuff();
				Application.LoadLevel("_Level");
				break;
			case "register":
				Application.LoadLevel("_Register");
				break;
			// An unknown page name changes no flags and simply fades back in.
			default: 
				break;

		}
		
		if (!starting) {
			while (alpha < 1.0f) { alpha = alpha + Time.deltaTime*3; yield return null; }
			alpha = 1.0f;
		}
		canClick = true;
		
	}
	
	/// <summary>
	/// Zeroes the best score, last score, bonus counts and chain counts in GameManager and writes
	/// each one to its PlayerPrefs key. levelScore is not touched, so the title page's Last Score
	/// label still shows it.
	/// </summary>
	public void clearPlayerStats() {
		GameManager.bestScore = 0;
		GameManager.lastScore = 0;
		GameManager.numBonus = 0;
		GameManager.highestBonus =0;
		GameManager.chain3 = 0;
		GameManager.chain4 = 0;
		GameManager.chain5 = 0;
		GameManager.chain6 = 0;
		PlayerPrefs.SetInt("bestScore", GameManager.bestScore);
		PlayerPrefs.SetInt("highestBonus",GameManager.highestBonus);
		PlayerPrefs.SetInt("numBonus",GameManager.numBonus);
		PlayerPrefs.SetInt("lastScore", GameManager.lastScore);		
		PlayerPrefs.SetInt("chain3", GameManager.chain3);		
		PlayerPrefs.SetInt("chain4", GameManager.chain4);		
		PlayerPrefs.SetInt("chain5", GameManager.chain5);		
		PlayerPrefs.SetInt("chain6", GameManager.chain6);	
		
	}
	
	/// <summary>
	/// Prepares a new run before the level loads: score 0, level 1, bonus counters cleared, 120
	/// seconds of game time and gameOver false. It also sets starting so gotoPage skips its
	/// fade-in.
	/// </summary>
	public void resetStuff() {
		starting = true;
		GameManager.levelScore = 0;
		GameManager.levelNum = 1;
		GameManager.bonusNum = 0;
		GameManager.gBonusNum = 0;
		GameManager.bonusLevel = false;
		GameManager.gameTime = 120.0f;
		GameManager.gameOver = false;
	}
}
