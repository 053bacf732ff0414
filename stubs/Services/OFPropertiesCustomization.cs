// Stand-in for the GREE web-view properties customisation (not the service): sets up an in-memory table of the properties the website would show; nothing leaves the process.
using System.Collections.Generic;

namespace Gree.Unity
{
	public static class OFPropertiesCustomization
	{
		// Property name -> value, as sent to the website by UnityToNativeProperties.
		public static readonly Dictionary<string, string> Properties = new Dictionary<string, string>();

		public static void InitializePropertiesSystem()
		{
		}
	}
}
