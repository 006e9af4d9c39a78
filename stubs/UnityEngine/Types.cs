// Stand-in for Unity's values, assets and sound, not Unity: plain objects with the members that the scripts use.
// There is no sound device: a source writes a line that names the clip it plays.
using System;

namespace UnityEngine {
	public struct Vector3 {
		public float x, y, z;

		public Vector3(float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static float Distance(Vector3 a, Vector3 b) {
			return (float)Math.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y) + (a.z - b.z) * (a.z - b.z));
		}

		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) {
			t = Math.Clamp(t, 0f, 1f);
			return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
		}
	}

	// Where a GUI item stands; the text screen has no places, so nothing is kept.
	public struct Rect {
		public Rect(float x, float y, float width, float height) {}
	}

	public struct Color {
		public float r, g, b, a;

		public Color(float r, float g, float b, float a) {
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static Color red { get { return new Color(1, 0, 0, 1); } }
		public static Color white { get { return new Color(1, 1, 1, 1); } }
	}

	public static class Screen {
		public static int width = 1024;
		public static int height = 768;
		public static bool fullScreen;

		public static void SetResolution(int width, int height, bool fullscreen) {
			Screen.width = width;
			Screen.height = height;
			fullScreen = fullscreen;
		}
	}

	public static class Mathf {
		public static float Round(float f) {
			return (float)Math.Round(f);
		}
	}

	public static class Random {
		private static System.Random generator = new System.Random();

		public static float Range(float min, float max) {
			return min + (float)generator.NextDouble() * (max - min);
		}
	}

	public class Texture : Object {}
	public class Texture2D : Texture {}
	public class GUISkin : Object {}
	public class Material : Object {}
	public class Mesh : Object {}
	public class AudioClip : Object {
		public float length;
	}

	public class GUITexture : Component {
		public Texture texture;
	}

	public class MeshFilter : Component {
		public Mesh mesh;
	}

	public class Renderer : Component {
		public Material material;
	}

	public class Collider : Component {}

	public static class AudioListener {
		public static float volume = 1;
	}

	public class AudioSource : Component {
		public AudioClip clip;
		private double playingUntil;

		// True while the clip that Play started or a one-shot is sounding.
		public bool isPlaying { get { return playingUntil > Engine.now; } }

		public void Play() {
			playingUntil = double.MaxValue;
			Console.WriteLine("audio: " + clip.name + " plays");
		}

		public void Stop() {
			playingUntil = 0;
			Console.WriteLine("audio: " + clip.name + " stops");
		}

		public void PlayOneShot(AudioClip clip) {
			playingUntil = Math.Max(playingUntil, Engine.now + clip.length);
			Console.WriteLine("audio: " + clip.name);
		}
	}
}
