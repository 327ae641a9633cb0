/*
 * Maps each of the six hex border directions to the one across the hexagon, so Top pairs with
 * Bottom and TopRight with BottomLeft.
 */
using UnityEngine;
public static class HexFunctions{

	public static BorderDirections GetOppositeBorderDirection(BorderDirections BorderDirection){
		switch(BorderDirection){
		case BorderDirections.Top:
			return BorderDirections.Bottom;
		case BorderDirections.TopRight:
			return BorderDirections.BottomLeft;
		case BorderDirections.BottomRight:
			return BorderDirections.TopLeft;
		case BorderDirections.Bottom:
			return BorderDirections.Top;
		case BorderDirections.BottomLeft:
			return BorderDirections.TopRight;
		case BorderDirections.TopLeft:
			return BorderDirections.BottomRight;
		// Any other value, including Count itself, yields Count.
		default:
			return BorderDirections.Count;
		}
	}
}
