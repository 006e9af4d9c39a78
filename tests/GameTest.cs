using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.Hosting;
using UnityEngine;
using Xunit;

// The scripts share static state: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts with an empty engine, its own prefs and no server answering; Serve starts the stand-in servers.
public class GameTest : IDisposable {
	private WebApplication server;

	public GameTest() {
		Engine.Reset();
		PlayerPrefs.path = Path.GetTempFileName();
		HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:9");
	}

	public void Dispose() {
		if (server != null) server.StopAsync().Wait();
		File.Delete(PlayerPrefs.path);
	}

	protected void Serve(params string[] args) {
		string certificate = Path.Combine(Path.GetTempPath(), "games.example.pem");
		server = GameServers.Build(new[] { "--urls", "http://127.0.0.1:0;https://127.0.0.1:0", "--cert", certificate }.Concat(args).ToArray());
		server.Start();
		Environment.SetEnvironmentVariable("SSL_CERT_FILE", certificate);
		HttpClient.DefaultProxy = new WebProxy(server.Urls.First(url => url.StartsWith("http:")));
	}

	// Runs frames until done holds, for so many seconds at most.
	protected static void RunUntil(Func<bool> done, double seconds = 10) {
		Stopwatch clock = Stopwatch.StartNew();
		while (!done() && clock.Elapsed.TotalSeconds < seconds) {
			Engine.Frame();
			Thread.Sleep(10);
		}
	}

	// The game as the player starts it, at the title, help seen.
	protected static void Start() {
		PlayerPrefs.SetInt("firstPlay", 0);
		Restart();
	}

	protected static void Restart() {
		Engine.Reset();
		Player.FirstScene();
		Player.RunUntilStill();
	}

	protected static void Do(params string[] commands) {
		foreach (string command in commands) {
			Player.Command(command);
			Player.RunUntilStill();
		}
	}
}
