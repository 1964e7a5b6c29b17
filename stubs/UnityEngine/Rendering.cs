// Stand-in for the engine's rendering and sound: there is no renderer and no audio device, so these keep the
// state the scripts set and read (colours, what plays); the host says what is on screen (Engine.SetVisible).
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled = true;

		/// <summary>Set by the host through Engine.SetVisible, as the renderer would report it.</summary>
		public bool isVisible { get; internal set; }
	}

	public class SpriteRenderer : Renderer
	{
		public Color color = Color.white;
	}

	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;
	}

	public class Material : Object
	{
		public Color color = Color.white;
	}

	public class TextAsset : Object
	{
		public TextAsset(string text) { this.text = text; }
		public string text { get; private set; }
	}

	/// <summary>A particle effect: plays for DURATION seconds (or until stopped when it loops).</summary>
	public class ParticleSystem : Component
	{
		public bool playOnAwake = true;
		public bool loop;
		const float DURATION = 1f;
		bool m_playing;
		bool m_paused;
		float m_startTime;
		internal bool m_wasActive;

		public bool isPlaying { get { return m_playing && !m_paused && (loop || Time.time - m_startTime < DURATION); } }

		public void Play() { Play(true); }

		public void Play(bool withChildren)
		{
			if (!m_paused || !m_playing) m_startTime = Time.time;
			m_playing = true;
			m_paused = false;
		}

		public void Stop() { Stop(true); }
		public void Stop(bool withChildren) { m_playing = false; m_paused = false; }
		public void Pause() { m_paused = true; }
		public bool IsAlive(bool withChildren) { return m_playing && (loop || Time.time - m_startTime < DURATION); }
	}

	/// <summary>A sound source: its clip plays for CLIP_LENGTH seconds at pitch 1 (or until stopped when it loops).</summary>
	public class AudioSource : Behaviour
	{
		const float CLIP_LENGTH = 1f;
		public float volume = 1f;
		public float pitch = 1f;
		public bool loop;
		bool m_playing;
		bool m_paused;
		float m_startTime;

		public bool isPlaying
		{
			get { return m_playing && !m_paused && (loop || Time.unscaledTime - m_startTime < CLIP_LENGTH / Mathf.Max(pitch, 0.01f)); }
		}

		public void Play()
		{
			m_playing = true;
			m_paused = false;
			m_startTime = Time.unscaledTime;
		}

		public void Stop() { m_playing = false; m_paused = false; }
		public void Pause() { m_paused = true; }
	}

	public class Texture2D : Object
	{
		public int width { get; private set; }
		public int height { get; private set; }

		public Texture2D(int width, int height) { this.width = width; this.height = height; }

		/// <summary>A PNG of the blank texture: transparent RGBA pixels.</summary>
		public byte[] EncodeToPNG()
		{
			MemoryStream raw = new MemoryStream();
			using (ZLibStream z = new ZLibStream(raw, CompressionLevel.Optimal, true))
			{
				byte[] a_row = new byte[1 + width * 4];
				for (int y = 0; y < height; y++) z.Write(a_row, 0, a_row.Length);
			}
			MemoryStream png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
			byte[] a_header = new byte[13];
			WriteInt(a_header, 0, width);
			WriteInt(a_header, 4, height);
			a_header[8] = 8;
			a_header[9] = 6;
			Chunk(png, "IHDR", a_header);
			Chunk(png, "IDAT", raw.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static void WriteInt(byte[] a, int at, int v)
		{
			a[at] = (byte)(v >> 24); a[at + 1] = (byte)(v >> 16); a[at + 2] = (byte)(v >> 8); a[at + 3] = (byte)v;
		}

		static void Chunk(Stream s, string type, byte[] data)
		{
			byte[] a_len = new byte[4];
			WriteInt(a_len, 0, data.Length);
			s.Write(a_len, 0, 4);
			byte[] a_body = new byte[4 + data.Length];
			for (int i = 0; i < 4; i++) a_body[i] = (byte)type[i];
			data.CopyTo(a_body, 4);
			s.Write(a_body, 0, a_body.Length);
			uint crc = 0xFFFFFFFF;
			foreach (byte b in a_body)
			{
				crc ^= b;
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
			}
			byte[] a_crc = new byte[4];
			WriteInt(a_crc, 0, (int)~crc);
			s.Write(a_crc, 0, 4);
		}
	}

	/// <summary>Editor drawing: nothing is drawn.</summary>
	public static class Gizmos
	{
		public static Color color;
		public static void DrawWireCube(Vector3 center, Vector3 size) { }
		public static void DrawSphere(Vector3 center, float radius) { }
		public static void DrawLine(Vector3 from, Vector3 to) { }
	}
}
