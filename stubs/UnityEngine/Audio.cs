// Stand-in for the engine's audio: clips hold their samples, sources play on the frame loop's
// clock (time advances with the frame times pitch and the clip ends at its length), and the
// listener gives the mixed samples of what is playing, silence as zeros, and their spectrum.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
		float[] data;
		public int samples { get; private set; }
		public int channels { get; private set; }
		public int frequency { get; private set; }
		public float length { get { return frequency == 0 ? 0 : (float)samples / frequency; } }
		public bool isReadyToPlay { get { return true; } }

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool _3D, bool stream)
		{
			return new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency, data = new float[lengthSamples * channels] };
		}

		public bool GetData(float[] buffer, int offsetSamples)
		{
			for (int i = 0; i < buffer.Length; i++)
			{
				int k = offsetSamples * channels + i;
				buffer[i] = k < data.Length ? data[k] : 0;
			}
			return true;
		}

		public bool SetData(float[] buffer, int offsetSamples)
		{
			Array.Copy(buffer, 0, data, offsetSamples * channels, Math.Min(buffer.Length, data.Length - offsetSamples * channels));
			return true;
		}

		internal float Sample(float time, int channel)
		{
			int k = (int)(time * frequency) * channels + Math.Min(channel, channels - 1);
			return k >= 0 && k < data.Length ? data[k] : 0;
		}
	}

	public sealed class AudioSource : Behaviour
	{
		static readonly List<AudioSource> sources = new List<AudioSource>();
		readonly List<KeyValuePair<AudioClip, float>> oneShots = new List<KeyValuePair<AudioClip, float>>();
		bool paused;

		public AudioClip clip;
		public bool loop;
		public float pitch = 1f;
		public float volume = 1f;
		public bool mute;
		public bool playOnAwake = true;
		public float time;
		public bool isPlaying { get; private set; }
		/// What the host can read back: every clip played once over this source.
		public readonly List<AudioClip> PlayedOneShots = new List<AudioClip>();

		public AudioSource() { sources.Add(this); }

		void Awake() { if (playOnAwake && clip != null) Play(); }

		public void Play()
		{
			if (!paused) time = 0;
			paused = false;
			isPlaying = clip != null;
		}
		public void Pause()
		{
			if (isPlaying) paused = true;
			isPlaying = false;
		}
		public void Stop()
		{
			isPlaying = paused = false;
			time = 0;
		}
		public void PlayOneShot(AudioClip oneShot) { PlayOneShot(oneShot, 1f); }
		/// <summary>
		/// volumeScale is ignored, so the shot is mixed at the source's volume alone, while Unity
		/// multiplies it by volumeScale.
		/// </summary>
		public void PlayOneShot(AudioClip oneShot, float volumeScale)
		{
			PlayedOneShots.Add(oneShot);
			if (oneShot != null) oneShots.Add(new KeyValuePair<AudioClip, float>(oneShot, 0));
		}

		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { PlayClipAtPoint(clip, position, 1f); }
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume)
		{
			var go = new GameObject("One shot audio");
			go.transform.position = position;
			var source = go.AddComponent<AudioSource>();
			source.clip = clip;
			source.volume = volume;
			source.Play();
			Destroy(go, clip == null ? 0 : clip.length);
		}

		internal static void AdvanceAll(float dt)
		{
			sources.RemoveAll(s => s.destroyed);
			foreach (AudioSource s in sources.ToList())
			{
				for (int i = s.oneShots.Count - 1; i >= 0; i--)
				{
					var shot = s.oneShots[i];
					if (shot.Value + dt >= shot.Key.length) s.oneShots.RemoveAt(i);
					else s.oneShots[i] = new KeyValuePair<AudioClip, float>(shot.Key, shot.Value + dt);
				}
				if (!s.isPlaying || s.clip == null || !s.live) continue;
				s.time += dt * s.pitch;
				if (s.time < s.clip.length) continue;
				if (s.loop && s.clip.length > 0) s.time %= s.clip.length;
				else s.Stop();
			}
		}

		// The mixed output of every audible source, ending at the current time.
		internal static float[] Output(int count, int channel)
		{
			var mix = new float[count];
			foreach (AudioSource s in sources)
			{
				if (s.destroyed || !s.live || s.mute) continue;
				var playing = new List<KeyValuePair<AudioClip, float>>(s.oneShots);
				if (s.isPlaying && s.clip != null) playing.Add(new KeyValuePair<AudioClip, float>(s.clip, s.time));
				foreach (var p in playing)
				{
					float step = 1f / Math.Max(1, p.Key.frequency);
					for (int i = 0; i < count; i++)
						mix[i] += s.volume * p.Key.Sample(p.Value - (count - 1 - i) * step, channel);
				}
			}
			return mix;
		}
	}

	public enum FFTWindow { Rectangular, Triangle, Hamming, Hanning, Blackman, BlackmanHarris }

	public sealed class AudioListener : Behaviour
	{
		public static float volume = 1f;

		/// <summary>
		/// AudioListener.volume is not applied to these samples or to GetSpectrumData's, while in
		/// Unity it scales everything the listener hears.
		/// </summary>
		public static void GetOutputData(float[] samples, int channel)
		{
			Array.Copy(AudioSource.Output(samples.Length, channel), samples, samples.Length);
		}

		/// The magnitudes of the windowed output's Fourier transform; samples.Length is a power of two.
		public static void GetSpectrumData(float[] samples, int channel, FFTWindow window)
		{
			int n = samples.Length * 2;
			float[] x = AudioSource.Output(n, channel);
			double[] re = new double[n], im = new double[n];
			for (int i = 0; i < n; i++) re[i] = x[i] * Window(window, i, n);
			Fft(re, im);
			for (int i = 0; i < samples.Length; i++) samples[i] = (float)(Math.Sqrt(re[i] * re[i] + im[i] * im[i]) / n);
		}

		static double Window(FFTWindow window, int i, int n)
		{
			double a = 2 * Math.PI * i / (n - 1);
			switch (window)
			{
				case FFTWindow.Hamming: return 0.54 - 0.46 * Math.Cos(a);
				case FFTWindow.Hanning: return 0.5 - 0.5 * Math.Cos(a);
				case FFTWindow.Blackman: return 0.42 - 0.5 * Math.Cos(a) + 0.08 * Math.Cos(2 * a);
				case FFTWindow.BlackmanHarris: return 0.35875 - 0.48829 * Math.Cos(a) + 0.14128 * Math.Cos(2 * a) - 0.01168 * Math.Cos(3 * a);
				case FFTWindow.Triangle: return 1 - Math.Abs((i - (n - 1) / 2.0) / ((n - 1) / 2.0));
				default: return 1;
			}
		}

		// In-place radix-2 transform.
		static void Fft(double[] re, double[] im)
		{
			int n = re.Length;
			for (int i = 1, j = 0; i < n; i++)
			{
				int bit = n >> 1;
				for (; (j & bit) != 0; bit >>= 1) j ^= bit;
				j ^= bit;
				if (i < j) { double t = re[i]; re[i] = re[j]; re[j] = t; t = im[i]; im[i] = im[j]; im[j] = t; }
			}
			for (int len = 2; len <= n; len <<= 1)
			{
				double ang = -2 * Math.PI / len;
				for (int i = 0; i < n; i += len)
					for (int k = 0; k < len / 2; k++)
					{
						double wr = Math.Cos(ang * k), wi = Math.Sin(ang * k);
						int a = i + k, b = i + k + len / 2;
						double xr = re[b] * wr - im[b] * wi, xi = re[b] * wi + im[b] * wr;
						re[b] = re[a] - xr; im[b] = im[a] - xi;
						re[a] += xr; im[a] += xi;
					}
			}
		}
	}
}
