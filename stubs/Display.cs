// Stand-in for the engine's camera, GUI, drawing, sound and particle parts: state and records only, nothing rendered or heard.
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView = 60;

		/// <summary>
		/// The first camera on an object tagged "MainCamera".
		/// </summary>
		public static Camera main {
			get {
				GameObject g = Host.Find (o => o.tag == "MainCamera" && o.GetComponent<Camera> () != null);
				return g == null ? null : g.GetComponent<Camera> ();
			}
		}

		float tanHalf { get { return (float)System.Math.Tan (fieldOfView * Mathf.Deg2Rad / 2); } }
		float aspect { get { return (float)Screen.width / Screen.height; } }

		public Ray ScreenPointToRay (Vector3 point)
		{
			Vector3 local = new Vector3 ((point.x / Screen.width * 2 - 1) * tanHalf * aspect, (point.y / Screen.height * 2 - 1) * tanHalf, 1);
			return new Ray (transform.position, transform.rotation * local);
		}

		/// <summary>
		/// Where a world point shows on the screen; the host aims clicks with it.
		/// </summary>
		internal Vector2 WorldToScreenPoint (Vector3 point)
		{
			Vector3 local = Quaternion.Inverse (transform.rotation) * (point - transform.position);
			return new Vector2 ((local.x / local.z / tanHalf / aspect + 1) / 2 * Screen.width, (local.y / local.z / tanHalf + 1) / 2 * Screen.height);
		}
	}

	public class GUI
	{
		public static int depth;
		public static GUISkin skin = new GUISkin ();

		/// <summary>
		/// Records the text as drawn in this frame.
		/// </summary>
		public static void Label (Rect position, string text)
		{
			if (!Host.labels.Contains (text))
				Host.labels.Add (text);
		}

		public static void Label (Rect position, string text, GUIStyle style)
		{
			Label (position, text);
		}
	}

	public class GUISkin
	{
		public GUIStyle label = new GUIStyle ();
	}

	public class GUIStyleState
	{
		public Texture2D background;
		public Color textColor;
	}

	public class GUIStyle
	{
		public GUIStyleState normal = new GUIStyleState ();
		public Font font;
		public int fontSize;

		public GUIStyle ()
		{
		}

		public GUIStyle (GUIStyle other)
		{
			normal.background = other.normal.background;
			normal.textColor = other.normal.textColor;
			font = other.font;
			fontSize = other.fontSize;
		}

		/// <summary>
		/// A size from the text's length and the font size, as no font is rendered.
		/// </summary>
		public Vector2 CalcSize (GUIContent content)
		{
			int size = fontSize > 0 ? fontSize : 13;
			return new Vector2 (content.text.Length * size * 0.6f, size * 1.2f);
		}
	}

	public class GUIContent
	{
		public string text;

		public GUIContent (string text)
		{
			this.text = text;
		}
	}

	public class GUITexture : Behaviour
	{
		public Rect pixelInset;
		public Color color = new Color (0.5f, 0.5f, 0.5f, 0.5f);
		public Texture texture;

		/// <summary>
		/// Inside the inset placed at the object's position times the screen size.
		/// </summary>
		public bool HitTest (Vector3 screenPosition)
		{
			float x = transform.position.x * Screen.width + pixelInset.x, y = transform.position.y * Screen.height + pixelInset.y;
			return screenPosition.x >= x && screenPosition.x <= x + pixelInset.width
				&& screenPosition.y >= y && screenPosition.y <= y + pixelInset.height;
		}
	}

	public enum FontStyle
	{
		Normal,
		Bold
	}

	public class GUIText : Behaviour
	{
		public string text = "";
		public Font font;
		public FontStyle fontStyle;
		public int fontSize;
		public Vector2 pixelOffset;
		public Color color = Color.white;
	}

	public class TextMesh : Component
	{
		public string text = "";
	}

	public class Texture : Object
	{
	}

	/// <summary>
	/// Blank placeholder art.
	/// </summary>
	public class Texture2D : Texture
	{
	}

	public class Font : Object
	{
	}

	public class Material : Object
	{
		public Texture mainTexture;
		public Color color = Color.white;
	}

	public class Renderer : Component
	{
		public Material material = new Material ();
	}

	public static class Gizmos
	{
		public static Color color = Color.white;

		/// <summary>
		/// Records the line as drawn in this frame.
		/// </summary>
		public static void DrawLine (Vector3 from, Vector3 to)
		{
			Host.lines.Add (from + " -> " + to);
		}
	}

	public class AudioClip : Object
	{
	}

	public static class AudioListener
	{
		public static float volume = 1;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		public float pitch = 1;
		public bool loop;
		public bool ignoreListenerVolume;
		public bool isPlaying;

		public void Play ()
		{
			isPlaying = true;
		}

		public void Stop ()
		{
			isPlaying = false;
		}
	}

	public class ParticleEmitter : Component
	{
		public float minEmission;
		public float maxEmission;
	}
}
