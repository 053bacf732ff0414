// Stand-in for the engine's immediate-mode GUI (engine API, not the engine): GUI, GUIUtility, Event,
// GUIStyle and GUISkin. Nothing is drawn: each call of a repaint is recorded with its screen
// rectangle, and a button is hit by the mouse-up (or touch end) inside it.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum EventType
	{
		MouseDown = 0,
		MouseUp = 1,
		MouseMove = 2,
		MouseDrag = 3,
		KeyDown = 4,
		KeyUp = 5,
		ScrollWheel = 6,
		Repaint = 7,
		Layout = 8,
		Used = 12,
	}

	public partial class Event
	{
		public static Event current;
		public EventType type;
		public Vector2 mousePosition;

		public Event(EventType type)
		{
			this.type = type;
		}

		public void Use()
		{
			type = EventType.Used;
		}
	}

	public enum TextAnchor
	{
		UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight,
	}

	public enum FontStyle
	{
		Normal,
		Bold,
		Italic,
		BoldAndItalic,
	}

	public enum ImagePosition
	{
		ImageLeft,
		ImageAbove,
		ImageOnly,
		TextOnly,
	}

	public enum TextClipping
	{
		Overflow,
		Clip,
	}

	public partial class Font : Object
	{
	}

	[Serializable]
	public partial class GUIStyleState
	{
		public Texture2D background;
		public Color textColor = Color.black;
	}

	[Serializable]
	public partial class GUIStyle : ICloneableAsset
	{
		public string name = string.Empty;
		public Font font;
		public int fontSize;
		public FontStyle fontStyle;
		public TextAnchor alignment;
		public bool wordWrap;
		public bool richText;
		public TextClipping clipping;
		public ImagePosition imagePosition;
		public float fixedWidth;
		public float fixedHeight;
		public bool stretchWidth;
		public bool stretchHeight;
		public GUIStyleState normal = new GUIStyleState();
		public GUIStyleState hover = new GUIStyleState();
		public GUIStyleState active = new GUIStyleState();
		public GUIStyleState focused = new GUIStyleState();

		public GUIStyle()
		{
		}

		public GUIStyle(GUIStyle other)
		{
			if (other == null)
			{
				return;
			}
			name = other.name;
			font = other.font;
			fontSize = other.fontSize;
			fontStyle = other.fontStyle;
			alignment = other.alignment;
			wordWrap = other.wordWrap;
			richText = other.richText;
			clipping = other.clipping;
			imagePosition = other.imagePosition;
			fixedWidth = other.fixedWidth;
			fixedHeight = other.fixedHeight;
			stretchWidth = other.stretchWidth;
			stretchHeight = other.stretchHeight;
			normal = new GUIStyleState { background = other.normal.background, textColor = other.normal.textColor };
			hover = new GUIStyleState { background = other.hover.background, textColor = other.hover.textColor };
			active = new GUIStyleState { background = other.active.background, textColor = other.active.textColor };
			focused = new GUIStyleState { background = other.focused.background, textColor = other.focused.textColor };
		}

		object ICloneableAsset.CloneAsset()
		{
			return new GUIStyle(this);
		}

		public override string ToString()
		{
			return name;
		}
	}

	public partial class GUISkin : Object
	{
		public GUIStyle[] customStyles = new GUIStyle[0];
	}

	/// One call of a repaint, as the host's screen command prints it.
	public partial class GuiItem
	{
		public string Kind;
		public string Text;
		public Rect Rect;
		public string Owner;
		public int Depth;

		public override string ToString()
		{
			return string.Format("{0,-7} {1,-40} at ({2:0},{3:0}) {4:0}x{5:0}  [{6}]", Kind, Text == null ? "" : "\"" + Text.Replace("\n", "\\n") + "\"",
				Rect.x, Rect.y, Rect.width, Rect.height, Owner);
		}
	}

	public static partial class GUI
	{
		static readonly GUISkin s_DefaultSkin = new GUISkin
		{
			name = "default",
			// The stand-in's default skin has one custom style, so scripts that read it without
			// setting a skin of their own have something to draw with.
			customStyles = new[] { new GUIStyle { name = "custom0" } },
		};
		static readonly Dictionary<MonoBehaviour, int> s_Depths = new Dictionary<MonoBehaviour, int>();
		static readonly Stack<Vector2> s_Groups = new Stack<Vector2>();
		static MonoBehaviour s_Script;
		static List<GuiItem> s_Frame = new List<GuiItem>();
		static GUISkin s_Skin = s_DefaultSkin;

		public static Matrix4x4 matrix = Matrix4x4.identity;
		public static Color color = Color.white;
		public static bool enabled = true;
		public static int depth;

		/// What the last repaint drew, front-most script first.
		public static IReadOnlyList<GuiItem> LastFrame { get; private set; } = new List<GuiItem>();

		public static GUISkin skin
		{
			get { return s_Skin; }
			set { s_Skin = value ?? s_DefaultSkin; }
		}

		internal static void BeginFrame()
		{
			s_Frame = new List<GuiItem>();
		}

		internal static void EndFrame()
		{
			LastFrame = s_Frame.OrderBy(i => i.Depth).ToList();
		}

		internal static void BeginScript(MonoBehaviour script)
		{
			s_Script = script;
			s_Skin = s_DefaultSkin;
			matrix = Matrix4x4.identity;
			color = Color.white;
			enabled = true;
			depth = 0;
			s_Groups.Clear();
		}

		internal static void EndScript(MonoBehaviour script)
		{
			s_Depths[script] = depth;
			s_Script = null;
		}

		internal static int DepthOf(MonoBehaviour script)
		{
			return s_Depths.TryGetValue(script, out int d) ? d : 0;
		}

		internal static void Reset()
		{
			s_Depths.Clear();
			s_Frame = new List<GuiItem>();
			LastFrame = new List<GuiItem>();
		}

		static Vector2 GroupOffset
		{
			get { return s_Groups.Count == 0 ? Vector2.zero : s_Groups.Peek(); }
		}

		/// The rectangle on the screen, after groups and matrix.
		static Rect ToScreen(Rect r)
		{
			Vector2 o = GroupOffset;
			var corners = new[]
			{
				matrix.MultiplyPoint3x4(new Vector3(r.x + o.x, r.y + o.y, 0f)),
				matrix.MultiplyPoint3x4(new Vector3(r.xMax + o.x, r.y + o.y, 0f)),
				matrix.MultiplyPoint3x4(new Vector3(r.x + o.x, r.yMax + o.y, 0f)),
				matrix.MultiplyPoint3x4(new Vector3(r.xMax + o.x, r.yMax + o.y, 0f)),
			};
			float xMin = corners.Min(c => c.x), yMin = corners.Min(c => c.y);
			return new Rect(xMin, yMin, corners.Max(c => c.x) - xMin, corners.Max(c => c.y) - yMin);
		}

		static void Record(string kind, Rect position, string text)
		{
			if (Event.current == null || Event.current.type != EventType.Repaint)
			{
				return;
			}
			s_Frame.Add(new GuiItem { Kind = kind, Text = text, Rect = ToScreen(position), Owner = s_Script == null ? "" : s_Script.gameObject.name + "." + s_Script.GetType().Name, Depth = depth });
		}

		static string Describe(Texture image)
		{
			return image == null ? null : "<" + image.name + ">";
		}

		static bool Hit(Rect position)
		{
			Event e = Event.current;
			// Only the MouseUp is checked: no earlier MouseDown inside the rectangle is needed,
			// while Unity counts a click only when the press also began on that button.
			if (e == null || e.type != EventType.MouseUp || !enabled)
			{
				return false;
			}
			Vector3 local = matrix.inverse.MultiplyPoint3x4(new Vector3(e.mousePosition.x, e.mousePosition.y, 0f));
			Vector2 o = GroupOffset;
			if (position.Contains(new Vector2(local.x - o.x, local.y - o.y)))
			{
				e.Use();
				return true;
			}
			return false;
		}
		/// <summary>
		/// The style is ignored here, while Unity lays the text out with it; only the kind, text
		/// and rectangle are recorded.
		/// </summary>
		public static void Label(Rect position, string text, GUIStyle style) { Record("label", position, text); }

		public static bool Button(Rect position, string text) { Record("button", position, text); return Hit(position); }
		public static bool Button(Rect position, string text, GUIStyle style) { Record("button", position, text); return Hit(position); }
		public static bool Button(Rect position, Texture image) { Record("button", position, Describe(image)); return Hit(position); }
		public static bool Button(Rect position, Texture image, GUIStyle style) { Record("button", position, Describe(image)); return Hit(position); }

		public static void DrawTexture(Rect position, Texture image) { Record("texture", position, Describe(image)); }
		/// <summary>
		/// texCoords is ignored: the item is recorded the same way as DrawTexture.
		/// </summary>
		public static void DrawTextureWithTexCoords(Rect position, Texture image, Rect texCoords) { Record("texture", position, Describe(image)); }

		/// <summary>
		/// Only the offset is pushed; the group does not clip its contents, unlike Unity, where
		/// anything outside the group is cut off.
		/// </summary>
		public static void BeginGroup(Rect position)
		{
			Vector2 o = GroupOffset;
			s_Groups.Push(new Vector2(o.x + position.x, o.y + position.y));
		}
		/// <summary>
		/// The text is dropped, while Unity draws it as the group's background content.
		/// </summary>
		public static void BeginGroup(Rect position, string text) { BeginGroup(position); }

		public static void EndGroup()
		{
			// An unmatched EndGroup does nothing here, while Unity reports an error.
			if (s_Groups.Count > 0)
			{
				s_Groups.Pop();
			}
		}
	}

	public static partial class GUIUtility
	{
		public static void RotateAroundPivot(float angle, Vector2 pivotPoint)
		{
			GUI.matrix = Matrix4x4.TRS(new Vector3(pivotPoint.x, pivotPoint.y, 0f), Quaternion.Euler(0f, 0f, angle), Vector3.one)
				* Matrix4x4.TRS(new Vector3(-pivotPoint.x, -pivotPoint.y, 0f), Quaternion.identity, Vector3.one) * GUI.matrix;
		}

		public static void ScaleAroundPivot(Vector2 scale, Vector2 pivotPoint)
		{
			GUI.matrix = Matrix4x4.TRS(new Vector3(pivotPoint.x, pivotPoint.y, 0f), Quaternion.identity, new Vector3(scale.x, scale.y, 1f))
				* Matrix4x4.TRS(new Vector3(-pivotPoint.x, -pivotPoint.y, 0f), Quaternion.identity, Vector3.one) * GUI.matrix;
		}
	}
}
