/*
 * Named event that CheckPetUI dispatches when the on-boat state changes.
 */
using UnityEngine;

public class ChangeShowPetEvent : GameEvent
{
	public const string Name = "CHANGE_SHOW_PET_EVT";
			
	public ChangeShowPetEvent() : base(Name)
	{
	}
}
