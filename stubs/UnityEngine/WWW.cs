// Stand-in for the game engine (UnityEngine): WWW, a real fetch of http, https and file URLs.
using System;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine {
	public class WWW {
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(20) };

		volatile bool done;
		string textField, errorField;

		public bool isDone { get { return done; } }
		public string text { get { return textField ?? ""; } }
		public string error { get { return errorField; } }

		public WWW(string url) {
			Uri uri;
			if (!Uri.TryCreate(url, UriKind.Absolute, out uri)) {
				Finish(null, "Unsupported URL");
			} else if (uri.IsFile) {
				try { Finish(File.ReadAllText(uri.LocalPath), null); }
				catch (Exception e) { Finish(null, e.Message); }
			} else if (uri.Scheme == "http" || uri.Scheme == "https") {
				Task.Run(() => Fetch(uri));
			} else {
				Finish(null, "Unsupported URL");
			}
		}

		async Task Fetch(Uri uri) {
			try {
				using (HttpResponseMessage r = await client.GetAsync(uri)) {
					if (r.IsSuccessStatusCode) Finish(await r.Content.ReadAsStringAsync(), null);
					else Finish(null, (int)r.StatusCode + " " + r.ReasonPhrase);
				}
			} catch (Exception e) {
				Finish(null, e is TaskCanceledException ? "Request timeout" : e.Message);
			}
		}

		void Finish(string text, string error) {
			textField = text;
			errorField = error;
			done = true;
		}
	}
}
