/*
 * Produces one action value per frame. On desktop it comes from a virtual button, a virtual axis
 * or a key, checked in that order. On Android and iPhone it comes from a single touch inside a
 * screen zone, which is drawn with an optional texture. Zones are given as fractions of the screen
 * and turned into pixels in Awake. GetValue exposes the result, and the pause flag stops touch
 * sampling and drawing.
 */
using System;
using UnityEngine;


public class inputAction : MonoBehaviour
{
	#region Attributes
	//{ Exported values
		public bool isVirtualButton;
		public String VirtualButtonName = String.Empty;
		public bool isVirtualAxis;
		public String VirtualAxisName = String.Empty;
		public KeyCode ActionKeyCode;
		public String ActionKeyCodeName;

		public Rect Zone;
		public Texture TextureButton;
		public Rect ZoneTexture;
	//}

	//{ Others attributes
		private float ActionValue;
		private Rect UIRect;
		private Rect TextureRect;

		private bool IsPaused = false;

		private GameObject GClusterInputObject;
	//}
	#endregion


	#region Methods
	//{ Initialize
	public virtual void Awake ()
	{
		// Zone holds fractions of the screen size; for example, x = 0.5 on an 800-pixel-wide
		// screen gives 400 pixels.
		UIRect = new Rect(Screen.width * Zone.x, Screen.height * Zone.y, Screen.width * Zone.width, Screen.height * Zone.height);
		// The width also uses Screen.height * ZoneTexture.height, so the texture rect is square
		// and sized from the height fraction alone.
		TextureRect = new Rect(Screen.width * ZoneTexture.x, Screen.height * ZoneTexture.y, Screen.height * ZoneTexture.height, Screen.height * ZoneTexture.height);
		GClusterInputObject = GameObject.Find("GClusterInputUpdater");
	}
	//} End initialize

	//{ Update ActionValue by inputs
	public virtual void Update ()
	{
		// On mobile the value is set from touches in OnGUI instead, so desktop input is not read
		// there.
		if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) return;

		if(isVirtualButton){
			if(Input.GetButton(VirtualButtonName) == true)
				ActionValue = 1f;
			else
				ActionValue = 0;
		}else if(isVirtualAxis){
			ActionValue = Input.GetAxis(VirtualAxisName);
		}else if(Input.GetKey(ActionKeyCode) == true){
			ActionValue = 1f;
		}else{
			ActionValue = 0;
		}
	}
	//} End update action value of inputs

	//{ UI's management (for android and iOS only)
	public virtual void OnGUI()
	{
		if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
		{
			// While paused, ActionValue keeps whatever it last held and the button texture is not
			// drawn.
			if(IsPaused) return;
			
			// Touch state is sampled only during the Repaint event, so the many other GUI events
			// per frame don't overwrite it.
			if(Event.current.type == EventType.Repaint)
			{
				// Exactly one touch must be present; two touches give 0 even if one lies inside
				// the zone.
				if(Input.touchCount == 1 && UIRect.Contains(Input.touches[0].position))
					ActionValue = 1f;
				else
					ActionValue = 0;
			}

			if(TextureButton != null)
				GUI.DrawTexture(new Rect(TextureRect.x, TextureRect.y, TextureRect.height, TextureRect.height), TextureButton);
		}
	}
	//}
	#endregion


	#region Public Methods
	//{ Get the action's value
	public virtual float GetValue()
	{
		return ActionValue;
	}

	public virtual void SetTexture(Texture texture)
	{
		TextureButton = texture;
	}

	/// <summary>
	/// FreezePause/Pause and UnFreezePause/Resume change the same flag.
	/// </summary>
	public virtual void FreezePause(){IsPaused = true;}
	public virtual void UnFreezePause(){IsPaused = false;}
	public virtual void Pause(){
		IsPaused = true;
	}
	public virtual void Resume(){
		IsPaused = false;
	}
	//}
	#endregion
}
