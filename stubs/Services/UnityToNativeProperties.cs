// Stand-in for the GREE Unity-to-native properties bridge (not the service): stores the values it is given; nothing is sent.
using System.Collections.Generic;

namespace Gree.Unity
{
	public static class UnityToNativeProperties
	{
		// properties may be null (OFInit passes null): the stored table is sent as it is.
		public static void LoadAndSendPropertiesToNative(Dictionary<string, string> properties)
		{
			if (properties != null)
			{
				foreach (KeyValuePair<string, string> pair in properties)
				{
					OFPropertiesCustomization.Properties[pair.Key] = pair.Value;
				}
			}
		}
	}
}
