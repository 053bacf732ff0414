/*
 * Level wraps a level's root object and counts the pearls under its "BigBonus" and "LittleBonus"
 * child groups, caching the count once it is non-zero. ThrowPearls sits on each pearl. On the
 * first trigger contact it hides the pearl and reports 1 point, or 5 if the pearl's parent is
 * tagged "BigBonus", to the ThrowGame component found in the scene.
 */
using UnityEngine;
using System;

[System.Serializable]
class Level
{
    public GameObject m_level;
    public int pearlsToGet = 0;
    [System.NonSerialized]
    public int pearls = 0;
    public int realPearls = 0;
    
    public void SetActiveRecursively(bool active)
    {
        m_level.SetActiveRecursively(active);

        GetPearlsCount();
    }

    public void BroadcastMessage(string message)
    {
        m_level.BroadcastMessage(message);
    }

    public int GetPearlsCount()
    {
        // count pearls
        if (pearls != 0)
        {
            return pearls;
        }
        
        // The count is computed only while it is still zero. For example, 3 big and 4 little
        // pearls give pearls 7 and realPearls 19.
        GameObject bonusGameObject = m_level.transform.FindChild("BigBonus").gameObject;

        pearls += bonusGameObject.transform.GetChildCount();
        realPearls += bonusGameObject.transform.GetChildCount() * 5; // * 5 cause each pearl is worth 5 ponits in the game


        GameObject littleBonusGameObject = m_level.transform.FindChild("LittleBonus").gameObject;

        pearls += littleBonusGameObject.transform.GetChildCount();
        realPearls += littleBonusGameObject.transform.GetChildCount();
        
        return pearls;
    }
};

public class ThrowPearls : MonoBehaviour {

    ThrowGame m_Game = null;
    private Renderer m_Renderer;
    private bool m_Taken;

    void Awake()
    {
        m_Game = GameObject.Find("ThrowGame").GetComponent<ThrowGame>();
        m_Renderer = renderer;
        m_Taken = false;
    }

    void Reset()
    {
        m_Taken = false;
        m_Renderer.enabled = true;
    }

    void OnTriggerEnter(Collider other)
    {
        if (!m_Taken)
        {
            // The flag stops later contacts from counting the same pearl again until Reset clears
            // it.
            m_Taken = true;
            m_Renderer.enabled = false;

            int nbPearls = 1;
            if (transform.parent.tag == "BigBonus")
            {
                nbPearls = 5;
            }
            m_Game.AddPearl(nbPearls);
        }

    }

}
