/*
 * Exposes three inspector-serialized strings, a logo URL, a package name and an app URL, as static
 * read-only properties that each read the singleton instance's field.
 */
using UnityEngine;

public class AppSettings : MonoSingleton<AppSettings>
{	
	[SerializeField]
	private string m_gameLogoUrl = "http://www.game-studio.example/FAQ/Survivor/Survivor128.png";
	[SerializeField]
	private string m_appPackageName = "com.example.survivor";
	[SerializeField]
	private string m_appUrl = "http://www.survivor-game.example/";

	public static string appPackageName
	{
		get { return instance.m_appPackageName; }
	}
	
	public static string gameLogoUrl
	{
		get { return instance.m_gameLogoUrl; }
	}

	public static string appUrl
	{
		get { return instance.m_appUrl; }
	}
}
