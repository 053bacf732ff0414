using System;
using UnityEngine;

/// <summary>
/// Regroupe les informations au sujet des items à spawner.
/// </summary>
[System.Serializable]
public class spawnItemDescriptor : MonoBehaviour
{	
    /// <summary>
    /// Description pour les 3 hauteurs de spawn.
    /// </summary>
    public string[] Description = new string[3];
}
