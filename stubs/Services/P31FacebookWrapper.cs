// Stand-in for the Prime31 Facebook plugin wrapper (not the service): nobody is signed in; posts are recorded and onSuccess runs only if a test sets PostSucceeds.
using System;
using System.Collections.Generic;
using UnityEngine;

public class P31FacebookWrapper : MonoBehaviour
{
	public class Post
	{
	}

	// The share button's icon (FacebookPost draws it with GUI.Button); set in the scene, may stay null.
	public Texture2D m_FBIcon;

	// Only a test sets this; otherwise no post ever succeeds.
	public static bool PostSucceeds = false;

	// Every post asked for, in order.
	public static readonly List<Post> Posts = new List<Post>();

	public static void PostMessageWithLinkAndLinkToImage(string message, string link, string linkTitle, string imageUrl, string caption, Action onSuccess)
	{
		Posts.Add(new Post());
		Debug.Log("[Facebook stand-in] post " + (PostSucceeds ? "accepted (test)" : "not sent: not signed in") + ": " + message);

		if (PostSucceeds && onSuccess != null)
		{
			onSuccess();
		}
	}

	public static void ResetForTest()
	{
		PostSucceeds = false;
		Posts.Clear();
	}
}
