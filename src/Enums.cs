/*
 * Shared enums; Direction's single bits 1, 2, 4 and 8 let Helper rotate a direction by shifting.
 */
namespace Enums
{
	//Direções em ordem anti-horária
	[System.Flags]
	public enum Direction
	{
		Up = 1,
		Left = 2,
		Down = 4,
		Right = 8,
		LeftUp = Left | Up
	}

	public enum MoverState
	{
		Inactive,
		Active
	}

	public enum RRColor
	{
		Red
	}
}
