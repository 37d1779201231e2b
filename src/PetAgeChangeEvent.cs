/// <summary>
/// Dispatched when a pet's age changes, so the pet panel rebuilds that pet's model.
/// </summary>
public class PetAgeChangeEvent : GameEvent
{
    public const string Name = "PET_AGE_CHANGE_EVT";

    public int petID;

    public PetAgeChangeEvent(int petID) : base(Name)
    {
        this.petID = petID;
    }
}
