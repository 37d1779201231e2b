/*
 * Unit tests that drive the pet system through helpers imported from Game, through Pets and
 * PetRewardManager, and through the UI panels. They assert the results of feeding, evolution,
 * purchases, hatching, model loading and reward counters. Most tests call Start and then change
 * item counts with UseItem before acting, so each assertion depends on the steps before it in the
 * same test. UI flows send handler names to a panel and read labels or scene nodes back. Purchase
 * tests take the unpaid branch first, then set PaymentManager.instance.answerPaid to take the paid
 * one.
 */
using UnityEngine;
using Xunit;
using static Game;

/// <summary>The rules, branches and error paths that the jobs rest on.</summary>
public class RuleTests
{
    [Fact]
    public void FeedingRules()
    {
        Start();
        // For pet 1, the pack at index 5 holds item 72 and the pack at index 11 has a count of 6.
        Assert.Equal(72, Pets.GetPetFoodPack(1, 5).mFood.m_ItemId);
        Assert.Equal(6, Pets.GetPetFoodPack(1, 11).mCount);
        Pets.UpdatePetAge(Pets.GetPetAttribute(1));

        // Feeding 32 leaves pet 1 at level 3 with 200 experience. One more unit lands it exactly
        // on level 5 with nothing left over.
        Assert.Equal(FeedResult.Success, Pets.FeedPet(32));
        Assert.Equal(new[] { 3, 200 }, new[] { Pets.GetPetItem(1).Level, Pets.GetPetAttribute(1).m_Exp });
        Assert.Equal(FeedResult.Success, Pets.FeedPet(1));
        Assert.Equal(new[] { 5, 0 }, new[] { Pets.GetPetItem(1).Level, Pets.GetPetAttribute(1).m_Exp });
        // At level 5, feeding is refused as evolution-limited, and item 71 then stands at 10.
        Assert.Equal(FeedResult.EvoLimited, Pets.FeedPet(1));
        Assert.Equal(10, Count(71));

        // After full evolution, feeding reports the top level and experience holds at 1000.
        Pets.PetEvolveToMax(1);
        Assert.Equal(FeedResult.ReachToMaxLevel, Pets.FeedPet(1));
        Assert.Equal(1000, Pets.GetPetAttribute(1).m_Exp);

        // Using the remaining 10 of item 71 leaves no food, so pet 2 stays at level 1 with 0
        // experience.
        Pets.UseItem(71, 10);
        Assert.Equal(FeedResult.InsufficientFood, Pets.FeedPet(2));
        Assert.Equal(new[] { 1, 0 }, new[] { Pets.GetPetItem(2).Level, Pets.GetPetAttribute(2).m_Exp });
    }

    [Fact]
    public void FeedingWithNoFoodOpensTheFoodPurchasePanel()
    {
        CheckHatchedPet();
        // With item 71 used up, OnFeed keeps the level label at LV1 and opens the food panel,
        // whose count label ends in 0.
        Pets.UseItem(71, 20);
        Send(CheckPetUI.Name, "OnFeed");
        Assert.Equal("LV1", Label(CheckPetUI.Name, "petLevel"));
        Assert.Equal("现拥有 ： 0", Label(BuyPetFoodUI.Name, "labFootNums"));
    }

    [Fact]
    public void EvolutionRules()
    {
        Start();
        // Before level 5 the pet is not qualified. After reaching it and using one item 102,
        // Normal mode lacks pets while Advanced succeeds.
        Assert.Equal(EvoResult.NonQualified, Pets.PetEvolve(1, EvoMode.Normal));
        Pets.PetLevelUpTo(1, 5);
        Pets.UseItem(102, 1);
        Assert.Equal(EvoResult.InsufficientPet, Pets.PetEvolve(1, EvoMode.Normal));
        Assert.Equal(EvoResult.Success, Pets.PetEvolve(1, EvoMode.Advanced));
        Assert.Equal(2, Pets.GetPetAttribute(1).m_EvoLevel);
        PetEvolutionData next = Pets.GetNextPetEvoData(1, 2);
        // From evolution level 2, the next stage is 3 and needs level 7 and one pet. No stage
        // follows 5.
        Assert.Equal(new[] { 3, 7, 1 }, new[] { next.m_EvolutionLevel, next.m_RequiredLevel, next.m_RequiredCount });
        Assert.Null(Pets.GetNextPetEvoData(1, 5));
        Assert.Equal(EvoResult.Success, Pets.PetEvolveToMax(1));
        // Full evolution gives evolution 5 and level 10, and Normal evolution is then refused
        // again.
        Assert.Equal(new[] { 5, 10 }, new[] { Pets.GetPetAttribute(1).m_EvoLevel, Pets.GetPetItem(1).Level });
        Assert.Equal(EvoResult.NonQualified, Pets.PetEvolve(1, EvoMode.Normal));
    }

    [Fact]
    public void FoodPaidWithMoneyIsNotGrantedUnpaidAndCoinsAreToppedUp()
    {
        CheckHatchedPet();
        Send(CheckPetUI.Name, "ShowPetFood1");
        // The second pack is priced in money, so an unpaid BuyFood2 leaves 20 food and 1000 coins.
        Assert.Equal("6元", Label(BuyPetFoodUI.Name, "labPrice2"));
        Send(BuyPetFoodUI.Name, "BuyFood2");
        Assert.Equal(new[] { 20, 1000 }, new[] { Count(71), Count(2) });

        // Using 950 coins leaves 50. An unpaid BuyFood1 changes nothing, and a paid one adds 10
        // food while coins stay at 50.
        Pets.UseItem(2, 950);
        Send(BuyPetFoodUI.Name, "BuyFood1");
        Assert.Equal(new[] { 20, 50 }, new[] { Count(71), Count(2) });
        PaymentManager.instance.answerPaid = true;
        Send(BuyPetFoodUI.Name, "BuyFood1");
        Assert.Equal(new[] { 30, 50 }, new[] { Count(71), Count(2) });
    }

    [Fact]
    public void HatchingShortOfDiamondsAsksToPayAndOnlyAPaidPurchaseOpensTheEgg()
    {
        Start();
        Pets.UseItem(ItemID.PetNet, 1);
        Pets.UseItem(ItemID.Diamond, 90);
        // The net is used and 90 diamonds are spent. An unpaid OnBuy keeps item 1 at 10, age 0 and
        // the egg node.
        Hatch(1);
        Send(BuyPetNetUI.Name, "OnBuy");
        Run();
        Assert.Equal(10, Count(1));
        Assert.Equal(0, Pets.GetPetAttribute(1).m_Age);
        Assert.NotNull(Node(PetUI.Name, "pets/Pet2/PetEgg"));

        PaymentManager.instance.answerPaid = true;
        Send(BuyPetNetUI.Name, "OnBuy");
        Run();
        // After the paid OnBuy, item 1 reaches 60 and a pet clone replaces the egg.
        Assert.Equal(60, Count(1));
        Assert.NotNull(Node(PetUI.Name, "pets/Pet2/Pet_UI_2(Clone)"));
    }

    [Fact]
    public void AnInterruptedHatchContinuesWithoutASecondNet()
    {
        PlayerPrefs.DeleteAll();
        // A stored "1" under this key before Start(false) makes the egg's label read as continue.
        // Hatching then leaves item 70 at 1.
        PlayerPrefs.SetString("p_n_1", "1");
        Start(false);
        Assert.Equal("继续", Label(PetUI.Name, "pets/Pet2/OpenEgg/Label"));
        Hatch(1);
        Assert.Equal(1, Count(70));
        Assert.NotNull(Node(PetUI.Name, "pets/Pet2/Pet_UI_2(Clone)"));
    }

    [Fact]
    public void ABundleTheServerLacksLeavesTheEgg()
    {
        Start();
        // Reinitialising Models against a path without bundles leaves slot 2 null, so hatching
        // keeps the egg.
        Pets.m_PetConfigs.ServerURL = "http://127.0.0.1:8765/missing/";
        Models.Initialize();
        Hatch(2);
        Assert.Null(Models.m_PetModels[2]);
        Assert.NotNull(Node(PetUI.Name, "pets/Pet3/PetEgg"));
        Assert.Null(Node(PetUI.Name, "pets/Pet3/Pet_UI_3(Clone)"));
    }

    [Fact]
    public void OpeningAnEggWhoseModelIsLoadedCallsBackAtOnce()
    {
        Start();
        int calls = 0;
        // OpenEgg returns true and runs the callback once, before returning. Age becomes 1 and the
        // latest reward item is 31.
        Assert.True(PetRewardManager.SharedPetRewardManager().OpenEgg(0, () => calls++));
        Assert.Equal(1, calls);
        Assert.Equal(1, Pets.GetPetAttribute(0).m_Age);
        Assert.Equal(31, PetRewardManager.SharedPetRewardManager().GetMostRecentRewardItem().itemId);
    }

    [Fact]
    public void RewardPackCountersAdvanceOnEachRead()
    {
        PlayerPrefs.DeleteAll();
        // Each read returns the stored index and then advances it, giving 0 then 1. The evolve and
        // role counters are kept separately.
        Assert.Equal(0, PetRewardManager.CurrentEggRewardPackIndex);
        Assert.Equal(1, PetRewardManager.CurrentEggRewardPackIndex);
        Assert.Equal(0, PetRewardManager.CurrentEvolveEggRewardPackIndex);
        Assert.Equal(0, PetRewardManager.CurrentRoleEggRewardPackIndex);
        PlayerPrefs.SetString("c_egg_reward_pack_id", "x");
        // A non-numeric stored value yields the asserted result instead of a count.
        Assert.Equal(-22, PetRewardManager.CurrentEggRewardPackIndex);
    }

    [Fact]
    public void OnlyItems31To48ArePets()
    {
        Start();
        // Items 31 to 48 map to pets 0 to 17 by subtracting 31. Item 30 and item 49 give -1.
        Assert.Equal(new[] { -1, 0, 17, -1 }, new[] { Pets.TryConvertToPetId(30), Pets.TryConvertToPetId(31), Pets.TryConvertToPetId(48), Pets.TryConvertToPetId(49) });
    }
}
