/*
 * Forwards banner creation (false for top, true for bottom) and destruction to MoPubAndroid.
 */
using UnityEngine;

public class MoPubParser : MonoBehaviour {
	
	public void CreateBannerTop()
	{
		MoPubAndroid.createBanner(false);
	}
	
	public void CreateBannerBottom()
	{
		MoPubAndroid.createBanner(true);
	}
	
	public void DestroyBanner()
	{
		MoPubAndroid.destroyBanner();
	}
}
