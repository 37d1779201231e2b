/// <summary>
/// Pairs a PetFood, looked up by its item id through PetManager, with a count.
/// </summary>
public class FoodPack
{
    public FoodPack(int foodItemId, int count)
    {
        mFood = PetManager.SharedPetManager().GetPetFoodByItemId(foodItemId);
        mCount = count;
    }

    public PetFood mFood = null;
    public int mCount = 0;
}
