/*
 * Builds the cliff game's HUD on UIToolkitTop. Each createTorch call adds one torch, flame and
 * goblet, and a rotation panel is added separately. UpdateTries switches flames and goblets as the
 * count of tries changes.
 */
using System.Collections.Generic;

/// <summary>
/// Lives display: each try has a torch, an animated flame and a goblet; goblets are shown for used
/// tries and flames for the rest.
/// </summary>
public class UIToolKitCliff : UIToolkitTop {
	private UISprite m_rotLeft, m_rotRight;
	private UISprite m_panel;
	private UISprite m_ball;
	private UISprite m_straight;
	
	private List<UISprite> flames = new List<UISprite>();
	private List<UISprite> goblets = new List<UISprite>();
	private List<UISprite> torchs = new List<UISprite>();
	private int m_nbTries;
	private int NB_FLAMES;

	public void UpdateTries(int tries) {
		// The redraw is skipped while hidden. ShowAll calls updateFlames to catch up with any
		// changes made meanwhile.
		if(tries != m_nbTries) {
			m_nbTries = tries;
			if(!hidden)
				updateFlames();
		}
	}
	
	private void updateFlames() {
		for(int i = 0;i < NB_FLAMES; ++i) {
			// Index i shows its goblet when i < m_nbTries. With three torches and one try, torch 0
			// shows a goblet and torches 1 and 2 show flames.
			setFlameVisible(i, (i <= m_nbTries-1));
		}
	}
	
	private void setFlameVisible(int id, bool visible) {
		goblets[id].hidden = !visible;
		flames[id].hidden = visible;
	}

	public void createTorch(UnityEngine.Rect rectFlame, UnityEngine.Rect rectTorch, UnityEngine.Rect rectGob) {
		// The three lists are filled in the same order, so one index addresses one torch's
		// sprites. NB_FLAMES counts the torches.
		UISprite torch = addSprite("Torche_Eteinte.png", (int)rectTorch.x, (int)rectTorch.y);
		torch.setSize(rectTorch.width, rectTorch.height);
		torchs.Add(torch);
		
		UISprite burning = addSprite("Flamme1.png", (int)rectFlame.x, (int)rectFlame.y);
		burning.setSize(rectFlame.width, rectFlame.height);
		string[] images = { "Flamme1.png", "Flamme2.png", "Flamme3.png", "Flamme4.png", "Flamme5.png" };
		burning.addSpriteAnimation("burn", 0.08f, images);
		burning.playSpriteAnimation("burn", 0);
		flames.Add(burning);
		NB_FLAMES++;
		
		UISprite goblet = addSprite("Gobelet.png", (int)rectGob.x, (int)rectGob.y);
		goblet.setSize(rectGob.width, rectGob.height);
		// Goblets start hidden, so a new torch shows its flame until updateFlames runs.
		goblet.hidden = true;
		goblets.Add(goblet);
	}
	
	public void InitObjectivesPanel() {
		m_panel = addSprite("Cadre_Rotation.png", 0, 0);
		// The panel is sized to 60% of screen height and scaled in width by m_widthRatio, then
		// aligned to the right edge. It must exist before HideAll or ShowAll is called, because
		// both use it.
		m_panel.position = new UnityEngine.Vector3(UnityEngine.Screen.width - m_panel.width, UnityEngine.Screen.height * -0.18f, 1f);
		m_panel.setSize(m_panel.width*m_widthRatio, UnityEngine.Screen.height * 0.6f);
		m_panel.positionFromRight(0);
	}

	public override void HideAll() {
		base.HideAll();
		
		for(int i = 0;i < flames.Count;++i) {
			flames[i].hidden = true;
		}
		for(int i = 0;i < goblets.Count;++i) {
			goblets[i].hidden = true;
		}
		for(int i = 0;i < torchs.Count;++i) {
			torchs[i].hidden = true;
		}
		m_panel.hidden = true;
	}

	public override void ShowAll() {
		base.ShowAll();
		
		updateFlames();
		for(int i = 0;i < torchs.Count;++i) {
			torchs[i].hidden = false;
		}
		m_panel.hidden = false;
	}
}
