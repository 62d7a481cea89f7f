using System;
using UnityEngine;
/// <summary>Methods to manipulate a parameter on an Entity</summary>
/// <remarks>Everything should use these unless the maninpulation has to be done within a callback.</remarks>
[Serializable]
public enum ManipulationType
{
	/// <summary>
	/// Unity saves these as integers, so changing a number alters saved choices.
	/// </summary>
	Get = -1,
	/// <summary>
	/// Zero, so new fields default to Set.
	/// </summary>
	Set = 0,
	AddWithDelta = 1,
	AddWithRealtimeDelta = 2,
	Add = 3,
	SetLerp = 10,
	AddMove,
	AddMoveInstant,
	AddForce
}
