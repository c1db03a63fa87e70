// Plain stand-in for the Unity engine, which is not rebuilt: the GUI, assets and built-in components
// the game's scripts call. Nothing is drawn; GUI calls record their texts for the host.
using System.Collections.Generic;

namespace UnityEngine {

	public static class GUI {
		public static GUISkin skin;

		public static void Label(Rect position, string text, GUIStyle style) { Engine.Draw(text, false); }

		public static void Label(Rect position, string text, string style) { Engine.Draw(text, false); }

		/// <summary>
		/// True once, in the frame the host presses a button with this text.
		/// </summary>
		public static bool Button(Rect position, string text) { return Engine.Draw(text, true); }

		public static bool Button(Rect position, string text, string style) { return Engine.Draw(text, true); }
	}

	public class GUISkin : Object {
	}

	public class GUIStyle {
		public GUIStyleState normal = new GUIStyleState();
	}

	public class GUIStyleState {
		public Texture2D background;
	}

	public class Texture : Object {
	}

	public class Texture2D : Texture {
	}

	public class TextAsset : Object {
		public TextAsset(string text) { this.text = text; }

		public string text { get; private set; }
	}

	public class Material : Object {
		Dictionary<string, Texture> textures = new Dictionary<string, Texture>();

		public void SetTexture(string name, Texture value) { textures[name] = value; }
	}

	public class Renderer : Component {
		Material ownMaterial;

		public Material material { get { return ownMaterial ?? (ownMaterial = new Material()); } }
	}

	public class TextMesh : Component {
		public string text;
	}

	public class ParticleSystem : Component {
		public bool loop;

		public bool isPlaying { get; private set; }

		public void Play() { isPlaying = true; }

		public void Stop() { isPlaying = false; }
	}

	/// <summary>
	/// A box of the given size about the object's position, for the stand-in's overlap test.
	/// </summary>
	public class Collider : Component {
		public bool isTrigger;
		public Vector3 size = Vector3.one;
	}

	public class MeshCollider : Collider {
	}

	public class Animation : Component {
		string playing;

		public void CrossFade(string animation) { playing = animation; }

		public bool IsPlaying(string name) { return playing == name; }
	}
}
