using UnityEngine;
using System;

public enum BorderDirections
{
	Top,
	TopRight,
	BottomRight,
	Bottom,
	BottomLeft,
	TopLeft,
	/// <summary>
	/// Count is the number of directions, not a direction, and sits last for loops and array sizes.
	/// </summary>
	Count
}

public enum LevelCompletionTransition
{
	/// <summary>
	/// Random is set first, separate from the concrete wipe kinds.
	/// </summary>
	Random,
	WipeRight,
	WipeLeft,
	WipeDown,
	WipeUp,
	WipeInward,
	WipeOutward
}
