// Stand-in for the engine's WWW requests: a "file://" address reads the file (bytes, text, an
// audio clip; MP3 is decoded by NLayer); any other address is never fetched: the request
// finishes with an error, and the address is logged.
using System;
using System.IO;

namespace UnityEngine
{
	public sealed class WWW : IDisposable
	{
		readonly byte[] data = new byte[0];
		public string url { get; private set; }
		public string error { get; private set; }
		public bool isDone { get { return true; } }
		public float progress { get { return 1f; } }
		public byte[] bytes { get { return data; } }
		public string text { get { return System.Text.Encoding.UTF8.GetString(data); } }

		public WWW(string url)
		{
			this.url = url;
			if (!url.StartsWith("file://"))
			{
				Debug.Log("WWW " + url);
				error = "not fetched: this machine has no network";
				return;
			}
			try { data = File.ReadAllBytes(url.Substring("file://".Length)); }
			catch (IOException e) { error = e.Message; }
		}

		public AudioClip GetAudioClip(bool threeD) { return GetAudioClip(threeD, false); }
		public AudioClip GetAudioClip(bool threeD, bool stream) { return audioClip; }

		public AudioClip audioClip
		{
			get
			{
				if (error != null || data.Length == 0) return null;
				using (var decoder = new NLayer.MpegFile(new MemoryStream(data)))
				{
					int channels = decoder.Channels, frequency = decoder.SampleRate;
					var samples = new System.Collections.Generic.List<float>();
					var buffer = new float[4096];
					for (int read; (read = decoder.ReadSamples(buffer, 0, buffer.Length)) > 0; )
						samples.AddRange(new ArraySegment<float>(buffer, 0, read));
					var clip = AudioClip.Create(Path.GetFileNameWithoutExtension(url), samples.Count / channels, channels, frequency, false, false);
					clip.SetData(samples.ToArray(), 0);
					return clip;
				}
			}
		}

		public static string EscapeURL(string s) { return Uri.EscapeDataString(s ?? "").Replace("%20", "+"); }
		public void Dispose() { }
	}
}
