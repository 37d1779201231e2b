/// <summary>
/// Game event holding a PetAnimState, built with the constant TAG passed to GameEvent.
/// </summary>
public class PetUIAnimChangeEvent : GameEvent
{
    public PetAnimState animState;
    public const string TAG = "evt_pet_ui_anim_change";

    public PetUIAnimChangeEvent(PetAnimState animState)
        : base(TAG)
    {
        this.animState = animState;
    }
}
