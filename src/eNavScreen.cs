/*
 * Defines six named values, one for each navigation screen.
 */
using UnityEngine;

public enum eNavScreen
{
	Main,
	OpenFeint,
	OpenFeintX,
	Social,
	Analytics,
	Utility
};
