using UnityEngine;

/*
 * This class controls the interaction with the WallDeactivate class.
 * It allows to display a splash on the ground
 */
public class WallSplash : MonoBehaviour
{
    private float m_TimerFadeSplash;
    private int m_CurrentPlane;                //0 for normal splash, 1 for splash with direction
	
	private float TIME_FADE = 1.0f;	//how long the splash stays on the ground
	private int NB_PLANES = 2;		//how much splash is available in the editor ( for now, dir or not )

    private float m_Angle;                //z-axis rotation if it is a plane with direction
    private bool m_StartSplash;            //just to know in this class if we are in splash time or not

    public Material m_MaterialSplash;
    public Material m_MaterialSplashDir;
    private Renderer m_Renderer;            //to display the splash texture
    private Transform m_Transform;            //stock it to save CPU

    private enum TYPE_SPLASH
    {
        NORMAL = 0,
        DIR = 1,
    }

    void Awake()
    {
        m_TimerFadeSplash = 0;
        m_CurrentPlane = 0;
        m_Angle = 0;
        m_StartSplash = false;

        // Hidden until StartSplash is first called.
        renderer.enabled = false;
        m_Renderer = renderer;
        m_Transform = transform;
    }
	
	//cast the splash with all the variables needed
	public void StartSplash(Vector2 direction, Vector3 position)
    {
        if (m_StartSplash && m_CurrentPlane == (int)TYPE_SPLASH.DIR)
            m_Transform.Rotate(0, -m_Angle, 0);
        m_StartSplash = true;
        m_TimerFadeSplash = 0;
        m_Angle = 0;
		
        Vector3 pos = position;
        // Fixed depth so every splash is drawn on the same plane whatever the caller passes.
        pos.z = 99;
        m_Transform.position = pos;

		
        // Random.Range with ints excludes the max, so with NB_PLANES = 2 this is a coin flip; a
        // zero direction always gives the plain splash because it has no angle.
        if (Random.Range(0, NB_PLANES) == 0 || direction == Vector2.zero)
        {
            m_CurrentPlane = (int)TYPE_SPLASH.NORMAL;
            m_Renderer.material = m_MaterialSplash;
            Vector3 scale = m_Transform.localScale;
            scale.x = 0.3f;
            scale.z = 0.3f;
            m_Transform.localScale = scale;
        }
		else
        {
            m_CurrentPlane = (int)TYPE_SPLASH.DIR;
            Vector2 down = Vector2.up;
            down.y *= -1;
            // Angle is measured from (0,-1) and is unsigned (0 to 180), so the sign of direction.x
            // makes it signed. For example, (-1,0) gives -90.
            m_Angle = Vector2.Angle(down, direction);
            if(direction.x < 0)
                m_Angle *= -1;
            m_Renderer.material = m_MaterialSplashDir;
            Vector3 scale = m_Transform.localScale;
            scale.x = 0.4f;
            scale.z = 0.4f;
            m_Transform.localScale = scale;
        }
        
        m_Renderer.enabled = true;
       
        // Rotate is relative, so the same angle is undone when the splash hides; otherwise
        // rotations pile up across splashes.
        if(m_Angle != 0)
            m_Transform.Rotate(0, m_Angle, 0);
    }

    void Update()
    {
        if (m_StartSplash)
        {
            // Hides after just over TIME_FADE seconds of frames; calling StartSplash again resets
            // the timer.
            if (m_TimerFadeSplash > TIME_FADE)
            {
                m_Renderer.enabled = false;
                m_StartSplash = false;
                if(m_CurrentPlane == (int)TYPE_SPLASH.DIR)
                    m_Transform.Rotate(0, -m_Angle, 0);
            }
            else
            {
                m_TimerFadeSplash += Time.deltaTime;
            }
        }
    }
}
