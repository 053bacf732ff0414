using UnityEngine;


public class BalanceInput : MonoBehaviour
{
    private bool m_UseGyro;
    private bool m_Pause;
    public Camera m_Camera;
    private bool m_InitGyroSaved;
    private Vector3 m_InitGyro;
    private float MAX_MOVE = 0.01f;
	private float MULT_ACCELERATION = 0.5f;
    private ORIENTATION m_Orientation;
    private bool m_EndGame;
    private BalanceCharacter m_Character;

    private enum ORIENTATION
    {
        TOP = 0,
        FRONT,
        DOWN
    };

    private void Start()
    {
        useGUILayout = false;
        m_InitGyro = Vector3.zero;
        m_InitGyroSaved = false;
        m_EndGame = false;

        // On phones the tilt is read from the accelerometer; everywhere else the keys are used.
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            m_UseGyro = true;
        }
        else 
        {
            m_UseGyro = false;
        }

        m_Pause = false;
        m_Orientation = ORIENTATION.TOP;
    }

	/// <summary>
	/// Set the character to be able to get her pos.
	/// </summary>
	/// <param name="balanceChar"> The character of the game.</param>
	public void SetCharacter(BalanceCharacter balanceChar) 
    {
        m_Character = balanceChar;
    }

    /// <summary>
    /// Function called when the game is at the end.
    /// </summary>
    public void EndGame() 
    {
        m_EndGame = true;
    }
	
	/// <summary>
	/// Reset this instance.
	/// </summary>
	private void Reset()
	{
		m_EndGame = false;
		m_InitGyroSaved = false;
	}
    /// <summary>
    /// Restart the different values of the game.
    /// </summary>
    public void RestartGame ()
    {
        m_Pause = false;
        m_EndGame = false;
    }

    /// <summary>
    /// Manages the pause.
    /// </summary>
    private void Pause() 
    {
        m_Pause = true;
    }

    /// <summary>
    /// Manages the resume.
    /// </summary>
    private void Resume() 
    {
        m_Pause = false;
    }

    /// <summary>
    /// Manages the pause.
    /// </summary>
    public void FreezePause()
    {
        m_Pause = true;
    }

    /// <summary>
    /// Function called to start the game and recursively resume itself.
    /// </summary>
    private void UnFreezePause()
    {
        m_Pause = false;
    }

    /// <summary>
    /// Manage the inputs and power.
    /// </summary>
    private void Update() 
    {
        if (m_Pause || m_EndGame)
            return;

        // Set the initial position
        if (!m_InitGyroSaved && Input.acceleration != Vector3.zero)
        {
            m_InitGyroSaved = true;

            // Camera type game
            if (Mathf.Abs(Input.acceleration.z) <= 0.5f)
            {
                m_Orientation = ORIENTATION.FRONT;
            } // GUI type game (on table)
            else if(Input.acceleration.z < 0.0f) 
            {   
                m_Orientation = ORIENTATION.TOP;
            } // Mirror GUI
            else
            {   
                m_Orientation = ORIENTATION.DOWN;
            }

            m_InitGyro = ComputeAccelerometer();
        }

        Vector3 move = Vector3.zero;
        if (m_UseGyro)
        {
            move = ComputeAccelerometer();
        }
		else
		{
            Pause pause = GetComponent<Pause>();
            Pause.PauseNavigation left = global::Pause.PauseNavigation.Left;
            Pause.PauseNavigation right = global::Pause.PauseNavigation.Right;
            Pause.PauseNavigation up = global::Pause.PauseNavigation.Up;
            Pause.PauseNavigation down = global::Pause.PauseNavigation.Down;
			
			if(pause.m_InputManagerPC.isPress((uint)left) != 0.0f)
			{ move.x = -0.1f;}
			
			if(pause.m_InputManagerPC.isPress((uint)right) != 0.0f)
			{ move.x = 0.1f;}
			
			if(pause.m_InputManagerPC.isPress((uint)up) != 0.0f)
			{ move.z = 0.1f;}
			
			if(pause.m_InputManagerPC.isPress((uint)down) != 0.0f)
			{ move.z = -0.1f;}
		}
        move -= m_InitGyro;

        if (m_Character) 
        {
            m_Character.BalancePlayer(move);
        }
    }
	/// <summary>
	/// Computes the accelerometer.
	/// </summary>
	/// <returns>
	/// The move Vector3.
	/// </returns>
    private Vector3 ComputeAccelerometer() 
    {
        Vector3 move = Vector3.zero;
        // The device axes are swapped because the game runs in landscape.
        move.x = Input.acceleration.y;
        move.z = Input.acceleration.x;

        switch (m_Orientation)
        {
            case ORIENTATION.TOP:
                // iOS with moon orientation
                if (Application.platform == RuntimePlatform.IPhonePlayer && Screen.orientation == ScreenOrientation.LandscapeRight)
                { 
                    move.z = move.z * -1.0f;
                }
                else
                {
                    move.x = move.x * -1.0f;
                }
                break;
            case ORIENTATION.FRONT:
                if (Application.platform == RuntimePlatform.IPhonePlayer && Screen.orientation == ScreenOrientation.LandscapeRight)
                {
                    move.z = -Input.acceleration.z;
                } 
                else
                {
                    move.x = move.x * -1.0f;
                    move.z = -Input.acceleration.z;
                }
                break;
            case ORIENTATION.DOWN:
                // iOS with moon orientation
                if (Application.platform == RuntimePlatform.IPhonePlayer && Screen.orientation == ScreenOrientation.LandscapeRight)
                { 
                    move.x = move.x * -1.0f;
                } 
                else
                {
                    move.z = move.z * -1.0f;
                }
                break;
        }
		move *= MULT_ACCELERATION;
        return move;
    }
}
