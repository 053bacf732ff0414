/*
 * Scrolls two materials of this object's renderer sideways every frame. Start looks for the
 * material whose main texture has the wave name and uses the other of the first two slots as the
 * water slice. Update then moves the two offsets in opposite directions until Pause sets the flag;
 * Resume clears it.
 */
using UnityEngine;

public class AnimateMaterial : MonoBehaviour
{
    Renderer m_Renderer = null;
    bool m_Pause = false;
    int m_IdMainMaterial = 0;
    int m_IdWaterSlice = 0;
    string m_NameWaveTexture = "wave_d_02";

	// Use this for initialization
	void Start ()
    {
        m_Renderer = gameObject.renderer;
        m_Pause = false;

        m_IdMainMaterial = 0;
        bool exists = false;
        while (!exists && m_IdMainMaterial < m_Renderer.materials.Length)
        {
            if (m_Renderer.materials[m_IdMainMaterial].mainTexture.name == m_NameWaveTexture)
            {
                exists = true;
            }
            else
            {
                m_IdMainMaterial++;
            }
        }

        // If the wave material is in slot 0, the water slice is slot 1; in any other slot, the
        // water slice is slot 0.
        m_IdWaterSlice = (m_IdMainMaterial == 0) ? 1 : 0;
	}
	
	// Update is called once per frame
	void Update ()
    {
        if (m_Pause)
        {
            return;
        }
        Vector2 textureOffset = m_Renderer.materials[m_IdWaterSlice].mainTextureOffset;
        // Scaling by deltaTime keeps the drift at 0.4 units per second, so at 60 fps each frame
        // subtracts about 0.0067.
        textureOffset.x -= 0.4f * Time.deltaTime;
        m_Renderer.materials[m_IdWaterSlice].mainTextureOffset = textureOffset;

        textureOffset = m_Renderer.materials[m_IdMainMaterial].mainTextureOffset;
        textureOffset.x += 0.06f * Time.deltaTime;
        m_Renderer.materials[m_IdMainMaterial].mainTextureOffset = textureOffset;
	}

    void Pause()
    {        
        m_Pause = true;
    }

    void Resume()
    {        
        m_Pause = false;
    }
}
