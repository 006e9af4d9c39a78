// Stand-in for the game's web servers, not those servers: the score handler, the customer check, the version
// check and the tweet relay, on one loopback address. The game reaches it through http_proxy=http://127.0.0.1:PORT.
// Start: dotnet run --project stubs/server -- --urls http://127.0.0.1:PORT [--newest VERSION]
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

public static class GameServers {
	private class Score {
		public string name, diff, chain4, chain5, chain6, userid, source;
		public int score;
	}

	public static WebApplication Build(string[] args) {
		WebApplication app = WebApplication.CreateBuilder(args).Build();
		string newest = app.Configuration["newest"];
		List<Score> scores = new List<Score>();

		// EN_PutScore keeps the score; EN_GetScores answers the best 30 of a difficulty, a row each, each followed by "|".
		app.MapPost("/{game}/scripts/phphandler.php", async (HttpRequest request) => {
			IFormCollection form = await request.ReadFormAsync();
			lock (scores) {
				if (form["action"] == "EN_PutScore") {
					scores.Add(new Score { name = form["name"], score = int.Parse(form["score"]), diff = form["diff"], chain4 = form["chain4"], chain5 = form["chain5"], chain6 = form["chain6"], userid = form["userid"], source = form["source"] });
					return "OK";
				}
				IEnumerable<Score> best = scores.Where(s => s.diff == form["diff"]).OrderByDescending(s => s.score).Take(30);
				return string.Concat(best.Select((s, i) => String.Format("{0,2}. {1} {2}|", i + 1, s.name, s.score)));
			}
		});
		// A licence stand-in: nobody is a customer.
		app.MapPost("/checkcustomerok.asp", () => "NO");
		app.MapGet("/checkversion.asp", (string game) => game == "8" && newest != null ? newest : "N/A");
		app.MapPost("/twitter/twitter.asp", async (HttpRequest request) => {
			IFormCollection form = await request.ReadFormAsync();
			Console.WriteLine("tweet from " + form["tu"] + " (" + form["game"] + "): " + form["ts"]);
			return "OK";
		});
		return app;
	}

	public static void Main(string[] args) {
		Build(args).Run();
	}
}
