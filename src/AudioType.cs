/*
 * Lists audio categories, plus an Overall value set apart from them.
 */
using UnityEngine;

public enum AudioType
{
	SFX,
	Music,
	Voice,
	Narration,
	/// <summary>
	/// Fixed at ten, while the four categories above take zero to three.
	/// </summary>
	Overall = 10
}
