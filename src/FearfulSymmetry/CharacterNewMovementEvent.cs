/*
 * Serializable UnityEvent passing a moving character and its x and y tile offsets.
 */
namespace FearfulSymmetry
{
	using UnityEngine;
	using UnityEngine.Events;

	[System.Serializable]
	public class CharacterNewMovementEvent : UnityEvent<CharacterActionController, int, int>
	{
	}
}
