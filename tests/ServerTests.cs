/*
 * Tests the networked parts of GameManager against a local server started by Serve. Without Serve
 * no server answers. They cover posting and reading global scores, finding the internet at start,
 * sending tweets through the relay, and the title's new-version notice.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class ServerTests : GameTest {
	[Fact]
	public void PostedScoreComesBackInTheGlobalScores() {
		Serve();
		GameManager manager = Player.FirstScene();
		GameManager.gameDiff = 1;
		GameManager.utemp = "Ann";
		GameManager.levelScore = 0;
		// Only the 120 entry comes back below, so this zero-score post must add no line.
		manager.StartCoroutine(manager.postScore(0, 0, 0));
		GameManager.levelScore = 120;
		manager.StartCoroutine(manager.postScore(1, 2, 3));
		RunUntil(() => GameManager.global_scores.Contains("Ann"));
		Assert.Equal(" 1. Ann 120|", GameManager.global_scores);
		Assert.Equal("Ann", PlayerPrefs.GetString("uname"));
	}

	[Fact]
	public void ScoresWithNoServerAnsweringGiveTheErrorText() {
		GameManager manager = Player.FirstScene();
		manager.StartCoroutine(manager.getScores());
		// global_scores holds "wait" until an answer or an error replaces it.
		RunUntil(() => GameManager.global_scores != "wait");
		Assert.Equal("Error Accesing Scores Server", GameManager.global_scores);
	}

	[Fact]
	public void StartFindsTheInternetAndLoadsTheTitle() {
		Serve();
		GameManager.isInternet = false;
		Player.FirstScene();
		RunUntil(() => Application.loadedLevelName == "_Title");
		Assert.Equal("_Title", Application.loadedLevelName);
		Assert.True(GameManager.isInternet);
		Assert.False(GameManager.demo);
	}

	[Fact]
	public void TweetsReachTheRelayOnlyWhenAllowed() {
		Serve();
		GameManager manager = Player.FirstScene();
		TextWriter console = Console.Out;
		StringWriter output = new StringWriter();
		// Captures console output so the relay's "tweet from" lines can be counted. The
		// synchronized wrapper allows writes from other threads.
		Console.SetOut(TextWriter.Synchronized(output));
		GameManager.twitter_enabled = GameManager.twitter_message_start = GameManager.twitter_message_bs = true;
		GameManager.twitter_message_c4 = GameManager.twitter_message_c5 = true;
		GameManager.twitter_name = "ann";
		GameManager.twitter_password = "pw";
		manager.tweetStart();
		manager.tweetChain5();
		manager.tweetChain6();
		manager.tweetBestScore(99);
		manager.tweetArenaUnlock(1, 0);
		// The five calls above must each send one tweet. The three calls below, with c5 off, an
		// empty password and tweeting disabled, must each send nothing.
		GameManager.twitter_message_c5 = false;
		manager.tweetChain6();
		GameManager.twitter_password = "";
		manager.tweetStart();
		GameManager.twitter_password = "pw";
		GameManager.twitter_enabled = false;
		manager.tweetStart();
		// Waits for pending sends before the console is restored and the output read.
		RunUntil(() => !Engine.busy);
		Console.SetOut(console);
		string[] tweets = output.ToString().Split('\n').Where(line => line.StartsWith("tweet from ann")).ToArray();
		Assert.Equal(5, tweets.Length);
		Assert.Contains(tweets, line => line.Contains("best score of 99"));
	}

	[Theory]
	[InlineData("1.6.0", "[New Version 1.6.0 Available!]")]
	[InlineData("1.5.1", "Version 1.5.1")]
	public void TitleOffersOnlyANewerVersion(string newest, string shown) {
		// Only a version newer than the running one is offered. An equal or older one just shows
		// the version label.
		Serve("--newest", newest);
		Start();
		Assert.Contains(shown, Engine.screen);
	}
}
