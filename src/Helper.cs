/*
 * Static helpers that parse and rotate Direction flags and set one coordinate of a GameObject's
 * local position.
 */
using System;
using Enums;
using UnityEngine;

public static class Helper
{
	public static Direction String_To_Direction(string direction)
	{
		// Parsing ignores case, so "up" gives Up; an unknown name throws.
		return (Direction)Enum.Parse(typeof(Direction), direction, true);
	}

	/// <summary>
	/// Turns counter-clockwise by whole quarter turns: Up, Left, Down, Right, then Up again.
	/// </summary>
	public static Direction AddRotationToDirection(Direction direction, int degrees)
	{
		// Each quarter turn shifts one bit left, and bits past Right wrap around. Example: Right
		// (8) at 90 gives 16, and 16 | 1 masked with 15 is Up (1); LeftUp (3) at 90 gives Left |
		// Down (6).
		int turned = (int)direction << (degrees / 90 % 4);
		return (Direction)((turned | turned >> 4) & 15);
	}

	public static void SetLocalPositionX(this GameObject go, float x)
	{
		Vector3 p = go.transform.localPosition;
		go.transform.localPosition = new Vector3(x, p.y, p.z);
	}

	public static void SetLocalPositionY(this GameObject go, float y)
	{
		Vector3 p = go.transform.localPosition;
		go.transform.localPosition = new Vector3(p.x, y, p.z);
	}
}
