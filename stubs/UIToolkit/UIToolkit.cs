// Stand-in for the sprite UI library (UIToolkit: UIToolkit, UISprite, UIButton, UIText,
// UITextInstance), not the library: nothing is drawn. Sprites and texts keep their positions
// (x right, y negative downward from the top of the screen, as the library counts), sizes, texts
// and visibility, a button's touch-up event is fired by a touch or click ending inside it, and the
// host's screen command lists what is shown.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public partial class UIToolkit : MonoBehaviour
{
	/// Every sprite and text of the live toolkits, for the host's screen command.
	public static readonly List<UIElement> Elements = new List<UIElement>();

	public UISprite addSprite(string filename, int xPos, int yPos)
	{
		return addSprite(filename, xPos, yPos, 1);
	}

	public UISprite addSprite(string filename, int xPos, int yPos, int depth)
	{
		var sprite = new UISprite(this, filename, xPos, yPos, depth);
		Elements.Add(sprite);
		return sprite;
	}

	protected virtual void Update()
	{
		Vector2? end = null;
		if (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Ended)
		{
			end = Input.GetTouch(0).position;
		}
		else if (Input.touchCount == 0 && Input.GetMouseButtonUp(0))
		{
			end = Input.mousePosition;
		}
		if (end == null)
		{
			return;
		}
		// Screen coordinates (origin bottom left) to the library's (origin top left).
		var point = new Vector2(end.Value.x, Screen.height - end.Value.y);
		foreach (UIButton button in Elements.OfType<UIButton>().Where(b => b.manager == this && !b.hidden).ToArray())
		{
			if (button.Rect.Contains(point))
			{
				button.FireTouchUpInside();
			}
		}
	}

	protected virtual void OnDestroy()
	{
		Elements.RemoveAll(e => e.manager == this);
	}
}

/// What sprites and text instances share: a place on the screen, a size, a visibility.
public abstract class UIElement
{
	public readonly UIToolkit manager;
	public Vector3 position;
	public float width;
	public float height;
	public bool hidden;
	public Color color = Color.white;

	protected UIElement(UIToolkit manager)
	{
		this.manager = manager;
	}

	/// The rectangle on the screen, origin top left.
	public virtual Rect Rect
	{
		get { return new Rect(position.x, -position.y, width, height); }
	}

	public abstract string Describe();

	public override string ToString()
	{
		Rect r = Rect;
		return string.Format("{0,-40} at ({1:0},{2:0}) {3:0}x{4:0}  [{5}]", Describe(), r.x, r.y, r.width, r.height, manager == null ? "" : manager.name);
	}
}

public partial class UISprite : UIElement
{
	public readonly string filename;
	readonly Dictionary<string, (float frameTime, string[] images)> m_Animations = new Dictionary<string, (float, string[])>();
	public string playingAnimation;

	public UISprite(UIToolkit manager, string filename, int xPos, int yPos, int depth) : base(manager)
	{
		this.filename = filename;
		// A picture is 64 pixels square until the script sizes it.
		width = 64f;
		height = 64f;
		position = new Vector3(xPos, -yPos, depth);
	}

	public void setSize(float width, float height)
	{
		this.width = width;
		this.height = height;
	}

	public void positionFromRight(float percentFromRight)
	{
		position = new Vector3(Screen.width * (1f - percentFromRight) - width, position.y, position.z);
	}

	public void addSpriteAnimation(string name, float animationFrameTime, params string[] filenames)
	{
		m_Animations[name] = (animationFrameTime, filenames);
	}

	public void playSpriteAnimation(string name, int loopCount)
	{
		if (m_Animations.ContainsKey(name))
		{
			playingAnimation = name;
		}
	}

	public override string Describe()
	{
		return "sprite  <" + filename + ">" + (playingAnimation == null ? "" : " playing " + playingAnimation);
	}
}

public partial class UIButton : UISprite
{
	public event Action<UIButton> onTouchUpInside;

	public UIButton(UIToolkit manager, string filename, string highlightedFilename, int xPos, int yPos, int depth)
		: base(manager, filename, xPos, yPos, depth)
	{
	}

	public static UIButton create(UIToolkit manager, string filename, string highlightedFilename, int xPos, int yPos, int depth)
	{
		var button = new UIButton(manager, filename, highlightedFilename, xPos, yPos, depth);
		UIToolkit.Elements.Add(button);
		return button;
	}

	internal void FireTouchUpInside()
	{
		onTouchUpInside?.Invoke(this);
	}

	public override string Describe()
	{
		return "button  <" + filename + ">";
	}
}

public enum UITextAlignMode
{
	Left,
	Center,
	Right,
}

/// A bitmap font of the library: makes the text instances.
public partial class UIText
{
	readonly UIToolkit m_Manager;

	public UIText(UIToolkit manager, string fontFilename, string textureFilename)
	{
		m_Manager = manager;
	}

	public UITextInstance addTextInstance(string text, float xPos, float yPos)
	{
		var instance = new UITextInstance(m_Manager, text, xPos, yPos);
		UIToolkit.Elements.Add(instance);
		return instance;
	}
}

public partial class UITextInstance : UIElement
{
	string m_Text;
	float m_TextScale = 1f;
	public UITextAlignMode alignMode = UITextAlignMode.Left;

	public UITextInstance(UIToolkit manager, string text, float xPos, float yPos) : base(manager)
	{
		position = new Vector3(xPos, -yPos, 0f);
		this.text = text;
	}

	public string text
	{
		get { return m_Text; }
		set
		{
			m_Text = value;
			Measure();
		}
	}

	public float textScale
	{
		get { return m_TextScale; }
		set
		{
			m_TextScale = value;
			Measure();
		}
	}

	void Measure()
	{
		// The library's font: 32 pixels high, about half as wide a character.
		height = 32f * m_TextScale;
		width = (m_Text ?? string.Empty).Length * 16f * m_TextScale;
	}

	/// A text aligned right or centred ends at, or is centred on, its position.
	public override Rect Rect
	{
		get
		{
			float shift = alignMode == UITextAlignMode.Right ? width : alignMode == UITextAlignMode.Center ? width / 2f : 0f;
			return new Rect(position.x - shift, -position.y, width, height);
		}
	}

	public override string Describe()
	{
		return "uitext  \"" + m_Text + "\"";
	}
}
