/*
 * Permission scopes with explicit values 0 to 2.
 */
using UnityEngine;

public enum LLGooglePermission {
	Profile			= 0,
	DriveAppFolder	= 1,
	GamesLite		= 2 
}
