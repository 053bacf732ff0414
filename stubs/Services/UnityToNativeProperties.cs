// Stand-in for the GREE Unity-to-native properties bridge (not the service): stores the values it is given and keeps a copy of what it would send; nothing is sent.
using System.Collections.Generic;

namespace Gree.Unity
{
	public static class UnityToNativeProperties
	{
		public static int SendCount;

		// A copy of the table at the last send.
		public static Dictionary<string, string> LastSent;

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
			LastSent = new Dictionary<string, string>(OFPropertiesCustomization.Properties);
			SendCount++;
		}

		public static void ResetForTest()
		{
			SendCount = 0;
			LastSent = null;
		}
	}
}
