/*
 * Grid directions, with DIR_NONE first so that a default EDirection is none.
 */
namespace FearfulSymmetry
{
	public enum EDirection
	{
		DIR_NONE,
		DIR_LEFT,
		DIR_RIGHT,
		DIR_UP,
		DIR_DOWN,
	}
}
