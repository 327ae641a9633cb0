/*
 * Declares the menu button and toggle behaviour enums, a menu side enum, and ClickListener, a
 * contract for receiving pointer down, up and held-move events at a Vector2 location.
 */
using UnityEngine;

#region Enums

public enum MenuInformationButtonBehaviours
{
	ScreenUp,
	ScreenDown,
	ScreenLeft,
	ScreenRight,
	ShowWebsite,
	ShowHintMenu,
	CloseHintMenu,
	Unbeat,
	DisableButton,
	ShowKoFi
}

public enum MenuInformationToggleBehaviours
{
	Sound,
	Music,
	GridPosition
}

internal enum MenuSide
{
	Top,
	Bottom,
	Left,
	Right,
	First,
	Blur
}
#endregion

public interface ClickListener
{
	bool ReceiveMouseDownPrimary(Vector2 Location);
	bool ReceiveMouseUpPrimary(Vector2 Location);
	bool ReceiveMouseDown(Vector2 Location);
	bool ReceiveMouseUp(Vector2 Location);
	bool ReceiveMouseMoveWhileDown(Vector2 Location);
}
