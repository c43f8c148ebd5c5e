/*
 * Serializable UnityEvent passing the character that has just finished a step movement.
 */
namespace FearfulSymmetry
{
	using UnityEngine;
	using UnityEngine.Events;

	[System.Serializable]
	public class CharacterEndMovementEvent : UnityEvent<CharacterActionController>
	{
	}
}
