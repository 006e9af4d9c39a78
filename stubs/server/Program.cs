// Stand-in for the game's web servers, not those servers: the score handler, the customer check, the version
// check and the tweet relay, on loopback. The game reaches it through http_proxy=http://127.0.0.1:PORT; an https
// address goes through the same proxy, by CONNECT, to the https url, which shows a certificate of its own for
// games.example, written to the file that --cert names.
// Start: dotnet run --project stubs/server -- --urls "http://127.0.0.1:PORT;https://127.0.0.1:PORT2" [--cert FILE] [--newest VERSION]
using System;
using System.Buffers;
using System.Collections.Generic;
using System.IO;
using System.IO.Pipelines;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Connections;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;

public static class GameServers {
	private class Score {
		public string name, diff, chain4, chain5, chain6, userid, source;
		public int score;
	}

	public static WebApplication Build(string[] args) {
		WebApplicationBuilder builder = WebApplication.CreateBuilder(args);
		X509Certificate2 certificate = Certificate(builder.Configuration["cert"]);
		WebApplication app = null;
		builder.WebHost.ConfigureKestrel(kestrel => {
			kestrel.ConfigureHttpsDefaults(https => https.ServerCertificate = certificate);
			kestrel.ConfigureEndpointDefaults(listen => listen.Use(next => connection => Tunnel(connection, next, app)));
		});
		app = builder.Build();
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
		// The relay takes a password over TLS only.
		app.MapPost("/twitter/twitter.asp", async (HttpRequest request) => {
			if (!request.IsHttps) return Results.StatusCode(403);
			IFormCollection form = await request.ReadFormAsync();
			Console.WriteLine("tweet from " + form["tu"] + " (" + form["game"] + "): " + form["ts"]);
			return Results.Text("OK");
		});
		return app;
	}

	private static X509Certificate2 Certificate(string file) {
		CertificateRequest request = new CertificateRequest("CN=games.example", ECDsa.Create(), HashAlgorithmName.SHA256);
		SubjectAlternativeNameBuilder names = new SubjectAlternativeNameBuilder();
		names.AddDnsName("games.example");
		request.CertificateExtensions.Add(names.Build());
		X509Certificate2 certificate = request.CreateSelfSigned(DateTimeOffset.Now.AddDays(-1), DateTimeOffset.Now.AddYears(1));
		if (file != null) File.WriteAllText(file, certificate.ExportCertificatePem());
		return certificate;
	}

	// A proxy's CONNECT is answered with a tunnel to the https url; anything else is served here.
	private static async Task Tunnel(ConnectionContext connection, ConnectionDelegate next, WebApplication app) {
		ReadResult read = await connection.Transport.Input.ReadAsync();
		if (!Encoding.ASCII.GetString(read.Buffer.ToArray()).StartsWith("CONNECT ")) {
			connection.Transport.Input.AdvanceTo(read.Buffer.Start);
			await next(connection);
			return;
		}
		connection.Transport.Input.AdvanceTo(read.Buffer.End);
		using (TcpClient tls = new TcpClient()) {
			await tls.ConnectAsync(IPAddress.Loopback, new Uri(app.Urls.First(url => url.StartsWith("https:"))).Port);
			await connection.Transport.Output.WriteAsync(Encoding.ASCII.GetBytes("HTTP/1.1 200 Connection established\r\n\r\n"));
			await Task.WhenAny(connection.Transport.Input.AsStream().CopyToAsync(tls.GetStream()), tls.GetStream().CopyToAsync(connection.Transport.Output.AsStream()));
		}
	}

	public static void Main(string[] args) {
		Build(args).Run();
	}
}
