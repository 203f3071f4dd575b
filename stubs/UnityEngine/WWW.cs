// Stand-in for the game engine (UnityEngine): WWW, a real fetch of http, https and file URLs, done within the frame that starts it.
using System;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine {
	public class WWW {
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(20) };

		string textField, errorField;

		public string text { get { return textField ?? ""; } }
		public string error { get { return errorField; } }

		public WWW(string url) {
			Uri uri;
			if (!Uri.TryCreate(url, UriKind.Absolute, out uri)) {
				errorField = "Unsupported URL";
			} else if (uri.IsFile) {
				try { textField = File.ReadAllText(uri.LocalPath); }
				catch (Exception e) { errorField = e.Message; }
			} else if (uri.Scheme == "http" || uri.Scheme == "https") {
				try {
					using (HttpResponseMessage r = client.Send(new HttpRequestMessage(HttpMethod.Get, uri)))
					using (StreamReader body = new StreamReader(r.Content.ReadAsStream())) {
						if (r.IsSuccessStatusCode) textField = body.ReadToEnd();
						else errorField = (int)r.StatusCode + " " + r.ReasonPhrase;
					}
				} catch (Exception e) {
					errorField = e is TaskCanceledException ? "Request timeout" : e.Message;
				}
			} else {
				errorField = "Unsupported URL";
			}
		}
	}
}
