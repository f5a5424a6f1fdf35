// Stand-in for the engine's WWW: a real HTTP GET (System.Net.Http, which honours the usual proxy
// settings) started when it is made. isDone turns true when it ends; error is set when it fails
// (an exception or a status other than success). A coroutine that yields it waits for isDone.
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine {
	public class WWW {
		static readonly HttpClient client = new HttpClient();
		public readonly string url;
		volatile bool done;
		byte[] _bytes = new byte[0];
		string _error;

		public WWW(string url) {
			this.url = url;
			Task.Run(Fetch);
		}

		async Task Fetch() {
			try {
				using (HttpResponseMessage response = await client.GetAsync(url)) {
					_bytes = await response.Content.ReadAsByteArrayAsync();
					if (!response.IsSuccessStatusCode) _error = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
			} catch (Exception e) {
				_error = e.GetBaseException().Message;
			}
			done = true;
		}

		public bool isDone { get { return done; } }
		public string error { get { return done ? _error : null; } }
		public byte[] bytes { get { return done ? _bytes : new byte[0]; } }
		public string text { get { return System.Text.Encoding.UTF8.GetString(bytes); } }
	}
}
