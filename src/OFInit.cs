using System.Security.Cryptography;
using UnityEngine;

using Gree.Unity;

/// <summary>
/// Setup communication between the hybrid container and the webview for the game.
///
/// This monobehaviour is supposed to be the first one to start, it is at the heart of the Unity to Webview communication in a C# context.
/// It starts serializing the web properties to be displayed and setup messages. It prepares UI elements.
/// </summary>
public class OFInit : MonoBehaviour
{
    /// <summary>
    /// Awake is called when the script instance is being loaded.
    /// </summary>
    void Awake()
    {
	    // Initialize properties that will be displayed in website
        OFPropertiesCustomization.InitializePropertiesSystem();
        // At the beginning, send data from game to website.
        UnityToNativeProperties.LoadAndSendPropertiesToNative(null);
    }

}
