using UnityEngine;
using System.Text.RegularExpressions;

public class QualityManagement : MonoBehaviour {
	static private bool m_quality;
	static private bool m_firstCheck = true;
	/*
		return quality need in the game
		return false : low quality
		return true : high quality
	*/
	static public bool CheckQuality() {
		if (!m_firstCheck)
			return m_quality;

		if (checkVersion() != -1)
			return m_quality;
		return checkDevice();
	}

	static private string getVersion() {
		string[] words;

		words = SystemInfo.operatingSystem.Split(' ');
		// Takes the first space-separated word containing a digit or dot, so "Android OS 2.3.4"
		// yields "2.3.4".
		Regex regexObj = new Regex(@"[\d\.]+");
		foreach (string word in words) {
			if (regexObj.IsMatch(word)) {
				return word;
			}
		}
		return "null";
	}

	static private int checkVersion() {
		string str;
		string[] versionComponent;

		str = getVersion();
		versionComponent = str.Split(new char[] {'.'});
		int major = int.Parse(versionComponent[0]);
		// A lone number, such as the "7" of "Windows 7", has minor 0.
		int minor = versionComponent.Length > 1 ? int.Parse(versionComponent[1]) : 0;
		// Versions up to 2.3, such as 1.6 or 2.3, select low quality.
		if (major < 2 || (major == 2 && minor <= 3)) {
			setQuality(false);
			return 0;
		}
		setQuality(true);
		return 1;
	}

	static private bool checkDevice() {
		// Both thresholds are in megabytes.
		if (SystemInfo.graphicsMemorySize < 128 || SystemInfo.systemMemorySize < 256) {
			return false;
		}
		return true;
	}

	static private void setQuality(bool quality) {
		m_quality = quality;
		m_firstCheck = true;
	}
}
