// Stand-in for Unity's WWW and WWWForm, not Unity: a real GET, or a POST of the form's fields, over HTTP or HTTPS with
// HttpClient, so that the http_proxy and https_proxy settings apply. Certificates are checked against the system's
// roots, or against those in the file that SSL_CERT_FILE names.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Threading;

namespace UnityEngine {
	public class WWWForm {
		internal List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

		public void AddField(string fieldName, string value) {
			fields.Add(new KeyValuePair<string, string>(fieldName, value));
		}

		public void AddField(string fieldName, int i) {
			AddField(fieldName, i.ToString());
		}
	}

	public class WWW {
		private volatile bool done;
		private string body, failure;

		public WWW(string url) : this(url, null) {}

		public WWW(string url, WWWForm form) {
			Interlocked.Increment(ref Engine.requests);
			Fetch(url, form);
		}

		public bool isDone { get { return done; } }
		public float progress { get { return done ? 1 : 0; } }
		// Null on success, else the status or the failure.
		public string error { get { return failure; } }
		public string data { get { return body; } }

		private async void Fetch(string url, WWWForm form) {
			HttpClientHandler handler = new HttpClientHandler();
			string roots = Environment.GetEnvironmentVariable("SSL_CERT_FILE");
			if (roots != null) handler.ServerCertificateCustomValidationCallback = (request, certificate, chain, errors) => {
				chain.ChainPolicy.TrustMode = X509ChainTrustMode.CustomRootTrust;
				chain.ChainPolicy.CustomTrustStore.ImportFromPemFile(roots);
				return (errors & ~SslPolicyErrors.RemoteCertificateChainErrors) == SslPolicyErrors.None && chain.Build(certificate);
			};
			using (HttpClient client = new HttpClient(handler)) {
				try {
					HttpResponseMessage response = form == null ? await client.GetAsync(url) : await client.PostAsync(url, new FormUrlEncodedContent(form.fields));
					body = await response.Content.ReadAsStringAsync();
					if (!response.IsSuccessStatusCode) failure = (int)response.StatusCode + " " + response.ReasonPhrase;
				} catch (Exception e) {
					failure = e.Message;
				}
			}
			done = true;
			Interlocked.Decrement(ref Engine.requests);
		}
	}
}
