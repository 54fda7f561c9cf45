/*
 * Nine alignment values: four corners, four sides and the centre.
 */
using UnityEngine;

public enum aiGUIAligment {
	TopLeft,
	TopRight,
	BottomLeft,
	BottomRight,
	Top,
	Right,
	Bottom,
	Left,
	Center
}
