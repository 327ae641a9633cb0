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

[Flags]
public enum BorderStates
{
	BORDER_ON_TOP = 1,
	BORDER_ON_TOPRIGHT = 2,
	BORDER_ON_BOTTOMRIGHT = 4,
	BORDER_ON_BOTTOM = 8,
	BORDER_ON_BOTTOMLEFT = 16,
	BORDER_ON_TOPLEFT = 32
}

public enum BorderEdges
{
	/// <summary>
	/// The layer a selected cell reports. Cells otherwise hold -1, 0 or sums of SAVE_MANAGER_LEVEL_BITS.
	/// </summary>
	BORDER_HARD = int.MinValue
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
