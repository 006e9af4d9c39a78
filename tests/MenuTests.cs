/*
 * Drives the title menu as a player would: Start or Restart builds the first scene and runs frames
 * until the screen is still, Do hands on each command in turn, and the asserts read the drawn
 * lines in Engine.screen and the values in PlayerPrefs. GameManager's statics outlive
 * Engine.Reset, so a test sets them first to stand for an earlier round.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests : GameTest {
	[Fact]
	public void TitleShowsTheScoresAndQuitQuits() {
		PlayerPrefs.SetInt("bestScore", 90);
		GameManager.levelScore = 40;
		Start();
		Assert.Contains("Last Score 40", Engine.screen);
		Assert.Contains("Best Score 90", Engine.screen);
		Do("click bQuit");
		Assert.True(Engine.quitting);
	}

	[Fact]
	public void StatsAreClearedOnlyAfterYes() {
		PlayerPrefs.SetInt("bestScore", 50);
		PlayerPrefs.SetInt("chain4", 3);
		Start();
		Do("click bStats", "click bClearstats", "click bNo");
		Assert.Contains("Best Score 50", Engine.screen);
		Do("click bClearstats", "click bYes");
		Assert.Contains("Best Score 0", Engine.screen);
		Assert.Equal(0, PlayerPrefs.GetInt("bestScore", -1));
		Assert.Equal(0, PlayerPrefs.GetInt("chain4", -1));
	}

	[Fact]
	public void OptionsCycleAreSavedOnBackAndLoadedOnANewStart() {
		GameManager.opt_volume = 1.0f;
		GameManager.opt_sound = 3;
		Start();
		Do("click bOptions", "click VOLUME", "click AUDIO", "click bBack");
		// Overwriting the statics after Back lets the asserts pass only if Restart loads the saved
		// values: one VOLUME click from 1.0 is expected to save 0.1, and one AUDIO click from 3 to
		// wrap to 0.
		GameManager.opt_volume = 0.5f;
		GameManager.opt_sound = 2;
		Restart();
		Assert.Equal(0.1f, GameManager.opt_volume);
		Assert.Equal(0, GameManager.opt_sound);
	}

	[Fact]
	public void TwitterPageIsSavedOnBack() {
		Start();
		Do("click bOptions", "click bTwitter", "type 1 ann", "type 2 secret", "click TWEET START", "click CHAIN 6", "click ENABLED", "click bBack");
		Assert.Equal("ann", PlayerPrefs.GetString("twitter_name"));
		Assert.Equal("secret", PlayerPrefs.GetString("twitter_password"));
		Assert.Equal(0, PlayerPrefs.GetInt("twitter_enabled", -1));
		Assert.Equal(0, PlayerPrefs.GetInt("twitter_message_start", -1));
		Assert.Equal(0, PlayerPrefs.GetInt("twitter_message_c5", -1));
		Assert.Equal(1, PlayerPrefs.GetInt("twitter_message_c4", -1));
	}

	[Fact]
	public void HelpShowsByItselfOnTheFirstPlayOnly() {
		// Restart, not Start, leaves firstPlay unset, so this counts as the first play; the second
		// Restart is expected to skip help, so seeing it must have been stored in the prefs.
		Restart();
		Assert.Contains("<help_panel>", Engine.screen);
		Do("click bBack");
		Assert.Contains("[bPlay]", Engine.screen);
		Restart();
		Assert.DoesNotContain("<help_panel>", Engine.screen);
	}

	[Fact]
	public void GlobalScoresShowThirtyRowsAndTheDifficultyButtonFetchesAgain() {
		Serve();
		Start();
		GameManager.gameDiff = 2;
		GameManager.levelScore = 40;
		GameManager.utemp = "Bo";
		GameManager.instance.StartCoroutine(GameManager.instance.postScore(0, 0, 0));
		// The score goes in under difficulty 2, so the page for difficulty 1 gets no rows and
		// shows 30 ending in ". -"; after bDiffNormal the server's row, formatted "{0,2}. {1}
		// {2}|" as " 1. Bo 40", takes first place and 29 remain.
		RunUntil(() => GameManager.global_scores.Contains("Bo"));
		GameManager.gameDiff = 1;
		Do("click bGScores");
		Assert.Contains("== Global Scores - NORMAL ==", Engine.screen);
		Assert.Equal(30, Engine.screen.Count(line => line.EndsWith(". -")));
		Do("click bDiffNormal");
		Assert.Equal(2, GameManager.gameDiff);
		Assert.Contains(" 1. Bo 40", Engine.screen);
		Assert.Equal(29, Engine.screen.Count(line => line.EndsWith(". -")));
	}

	[Fact]
	public void GlobalScoresWithNoServerKeepTheirButtons() {
		Start();
		Do("click bGScores");
		Assert.Contains("[bBack]", Engine.screen);
		Assert.DoesNotContain(Engine.screen, line => line.EndsWith("(disabled)"));
	}

	[Fact]
	public void PlayNormalResetsTheRoundAndLoadsTheLevel() {
		Start();
		GameManager.gameDiff = 3;
		GameManager.levelScore = 300;
		GameManager.levelNum = 4;
		GameManager.gameOver = true;
		Do("click bPlay", "click bDiffNormal");
		Assert.Equal("_Level", Application.loadedLevelName);
		Assert.Equal(1, GameManager.gameDiff);
		Assert.Equal(0, GameManager.levelScore);
		Assert.Equal(1, GameManager.levelNum);
		Assert.False(GameManager.gameOver);
	}

	[Fact]
	public void ThemeCyclesWrapsAndIsSaved() {
		PlayerPrefs.SetInt("opt_theme", 2);
		Start();
		Do("click bTheme");
		Assert.Equal(3, PlayerPrefs.GetInt("opt_theme", -1));
		Assert.Contains("<tables_title3>", Engine.screen);
		Do("click bTheme");
		Assert.Equal(0, PlayerPrefs.GetInt("opt_theme", -1));
		Assert.Contains("<tables_title0>", Engine.screen);
	}
}
