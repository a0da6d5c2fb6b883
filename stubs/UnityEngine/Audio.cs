// Stands in for the Unity engine's sound: clips, sources, Resources.Load, and the microphone as a
// device stand-in that hears a WAV file (mono, 16-bit PCM) named by the host, its samples arriving
// at the pace of game time, with silence where there is none. Nothing is heard: each sound played
// is printed with its clip's name.
using System;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		internal float[] data = new float[0];
		public int frequency;
		public int samples { get { return data.Length; } }

		/// <summary>Reads from offsetSamples on, wrapping around at the end as the engine does.</summary>
		public bool GetData(float[] buffer, int offsetSamples)
		{
			Microphone.Fill(this);
			for (int i = 0; i < buffer.Length && data.Length > 0; i++) buffer[i] = data[(offsetSamples + i) % data.Length];
			return true;
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public float volume = 1;

		public void Play()
		{
			if (clip != null) Engine.Print("sound " + clip.name + (loop ? " (loop)" : ""));
		}

		public void Stop()
		{
		}

		public void PlayOneShot(AudioClip oneShot)
		{
			if (oneShot != null) Engine.Print("sound " + oneShot.name);
		}
	}

	/// <summary>Loads from the Resources folder beside the program (src/Resources, copied to the build).</summary>
	public static class Resources
	{
		public static Object Load(string path, Type type)
		{
			var dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
			var name = Path.GetFileName(path);
			if (type != typeof(AudioClip) || !Directory.Exists(dir) || Directory.GetFiles(dir, name + ".*").Length == 0) return null;
			return new AudioClip { name = name };
		}
	}

	public static class Microphone
	{
		static float[] _heard = new float[0];
		static int _heardRate = 1;
		static double _heardFrom;
		static AudioClip _clip;
		static bool _loop;
		static double _start;
		static long _written;

		/// <summary>The host's part: from now on the microphone hears this WAV file (null: silence).</summary>
		public static void Hear(string wavFile)
		{
			_heard = new float[0];
			_heardFrom = Engine.now;
			if (wavFile == null) return;
			var b = File.ReadAllBytes(wavFile);
			int channels = 1;
			for (int pos = 12; pos + 8 <= b.Length;)
			{
				string id = Encoding.ASCII.GetString(b, pos, 4);
				long size = BitConverter.ToUInt32(b, pos + 4);
				if (id == "fmt ")
				{
					channels = BitConverter.ToInt16(b, pos + 10);
					_heardRate = BitConverter.ToInt32(b, pos + 12);
				}
				else if (id == "data")
				{
					long n = Math.Min(size, b.Length - pos - 8) / (2 * channels);
					_heard = new float[n];
					for (int i = 0; i < n; i++) _heard[i] = BitConverter.ToInt16(b, pos + 8 + i * 2 * channels) / 32768f;
					return;
				}
				pos += 8 + (int)size + (int)(size & 1);
			}
		}

		public static AudioClip Start(string deviceName, bool loop, int lengthSec, int frequency)
		{
			_clip = new AudioClip { name = "Microphone", frequency = frequency, data = new float[lengthSec * frequency] };
			_loop = loop;
			_start = Engine.now;
			_written = 0;
			return _clip;
		}

		public static int GetPosition(string deviceName)
		{
			if (_clip == null) return 0;
			Fill(_clip);
			return (int)(_written % _clip.samples);
		}

		public static void End(string deviceName)
		{
			Fill(_clip);
			_clip = null;
		}

		/// <summary>Writes what the microphone heard up to the present into the recording clip.</summary>
		internal static void Fill(AudioClip clip)
		{
			if (clip == null || clip != _clip) return;
			long upTo = (long)Math.Round((Engine.now - _start) * clip.frequency);
			if (!_loop) upTo = Math.Min(upTo, clip.samples);
			for (; _written < upTo; _written++)
			{
				long i = (long)Math.Floor((_start - _heardFrom + (double)_written / clip.frequency) * _heardRate);
				clip.data[_written % clip.samples] = i >= 0 && i < _heard.Length ? _heard[i] : 0;
			}
		}
	}
}
