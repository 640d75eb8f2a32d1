// Stand-in for Unity's input, screen, camera, sound and GUI classes (UnityEngine). Nothing is drawn or played:
// each keeps the state that the game reads back. Input is set by the host.
using System.Collections.Generic;

namespace UnityEngine {

	public enum KeyCode { Return, Escape, Space, R, UpArrow, DownArrow, RightArrow, LeftArrow, F5 }

	public enum TouchPhase { Began, Stationary }

	public struct Touch {
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Input {
		public static bool multiTouchEnabled;
		public static Vector3 acceleration, mousePosition;
		public static Touch[] touches = new Touch[0];
		static HashSet<KeyCode> held = new HashSet<KeyCode>(), pressed = new HashSet<KeyCode>();
		static bool mouse, mouseDown, mouseUp;

		public static int touchCount { get { return touches.Length; } }
		public static Touch GetTouch(int i) { return touches[i]; }

		/// <summary>The host puts fingers down: each begins in the frame after this call.</summary>
		public static void setTouches(params Vector2[] positions) {
			touches = new Touch[positions.Length];
			for (int i = 0; i < positions.Length; i++) touches[i] = new Touch { position = positions[i], phase = TouchPhase.Began };
		}

		/// <summary>A press or release counts in the next frame.</summary>
		public static void setKey(KeyCode key, bool down) {
			if (down && held.Add(key)) pressed.Add(key);
			if (!down) held.Remove(key);
		}

		public static void setMouse(bool down) {
			mouseDown |= down && !mouse;
			mouseUp |= !down && mouse;
			mouse = down;
		}

		public static bool GetKeyDown(KeyCode key) { return pressed.Contains(key); }
		public static bool GetMouseButtonDown(int button) { return mouseDown; }
		public static bool GetMouseButtonUp(int button) { return mouseUp; }
		/// <summary>The one button, Jump, is Space.</summary>
		public static bool GetButton(string button) { return held.Contains(KeyCode.Space); }

		/// <summary>Horizontal from the left and right arrows, Vertical from down and up.</summary>
		public static float GetAxisRaw(string axis) {
			KeyCode plus = axis == "Vertical" ? KeyCode.UpArrow : KeyCode.RightArrow, minus = axis == "Vertical" ? KeyCode.DownArrow : KeyCode.LeftArrow;
			return (held.Contains(plus) ? 1 : 0) - (held.Contains(minus) ? 1 : 0);
		}

		internal static void endFrame() {
			pressed.Clear();
			mouseDown = mouseUp = false;
			for (int i = 0; i < touches.Length; i++) touches[i].phase = TouchPhase.Stationary;
		}
	}

	public static class Screen {
		public static int width = 1280, height = 720;
		public static float dpi = 320;
		public static Resolution currentResolution { get { return new Resolution { width = width, height = height }; } }
	}

	public class Camera : Behaviour {
		/// <summary>The first enabled camera tagged MainCamera.</summary>
		public static Camera main {
			get {
				foreach (GameObject g in Engine.objects) {
					Camera c = g.GetComponent<Camera>();
					if (c != null && c.enabled && g.tag == "MainCamera" && g.activeInHierarchy) return c;
				}
				return null;
			}
		}

		/// <summary>A 60 degree view across the screen's height.</summary>
		public Ray ScreenPointToRay(Vector3 p) {
			float tan = 0.577f, across = (p.x / Screen.width - 0.5f) * 2 * tan * Screen.width / Screen.height, high = (p.y / Screen.height - 0.5f) * 2 * tan;
			return new Ray(transform.position, transform.forward + transform.right * across + transform.up * high);
		}
	}

	public class AudioSource : Behaviour {
		public float volume = 1, pitch = 1;
		public bool isPlaying;
		public void Play() { isPlaying = true; }
	}

	public class Renderer : Component {
		public bool enabled = true;
		public Material material;
	}

	public class MeshRenderer : Renderer { }

	public class Texture : Object { }

	public class Material : Object {
		public Material(string contents) { name = contents; }
		public int passCount { get { return 1; } }
		public bool SetPass(int pass) { return true; }
	}

	public class GUITexture : Behaviour {
		public Texture texture;
		public Rect pixelInset;

		/// <summary>The screen box is the position's share of the screen plus the inset.</summary>
		public Rect GetScreenRect() {
			Vector3 p = transform.position;
			return new Rect(p.x * Screen.width + pixelInset.x, p.y * Screen.height + pixelInset.y, pixelInset.width, pixelInset.height);
		}

		public bool HitTest(Vector3 screenPosition) { return GetScreenRect().Contains(screenPosition); }
	}

	public class GUIText : Behaviour {
		public string text = "";
	}

	/// <summary>Nothing is drawn.</summary>
	public static class GL {
		public const int QUADS = 7;
		public static void PushMatrix() { }
		public static void PopMatrix() { }
		public static void LoadOrtho() { }
		public static void Begin(int mode) { }
		public static void End() { }
		public static void TexCoord(Vector3 v) { }
		public static void Vertex3(float x, float y, float z) { }
	}
}
