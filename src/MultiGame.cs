using UnityEngine;

/// <summary>
/// Static holder for level-wide play settings; every field is static and mutable, so a change made
/// anywhere applies to all code that reads it afterwards.
/// </summary>
public class MultiGame {
	
	
	/// <summary>
	/// Defaults to a flat game without depth, with platforming on.
	/// </summary>
	public static bool hasZ = false;
	public static bool hasPlatforming = true;
	
	// This is the required vertical distance off the ground required to
	// be no-Z. These don't affect playabilty, but make it look nicer.
	public static float noZOffset = 1.5f;
	
	// This constant is used to make boundaries.
	// Beyond these, elementals will start to fade into the background.
	public static float zBoundaryFront = 2.0f;
	/// <summary>
	/// The back limit is set separately from the front one, so the two may differ.
	/// </summary>
	public static float zBoundaryBack = 2.0f;
	
	
	// When trying to push the boat, the boat may not get the
	// input direction as desired because of collisions.
	// This small gap overcomes a floating-point error in the
	// collision code which backfires when the player character
	// is small compared to the actual map. (Keep this number small
	// to ensure perfect collision.)
	public static float collisionGap = 0.1f;
	


}
