/*
 * Runs each job of the pet feature end to end through Game's helpers, on the same static scene,
 * managers and data files, one test at a time. Each test begins with Start on fresh PlayerPrefs,
 * except that the restart test calls Start(false) midway to keep what was saved. Panels are driven
 * by sending the messages their buttons send, and Run is called wherever a step waits on
 * coroutines such as asset downloads. Pet id n shows in the slot named Pet(n+1), so pet 1's
 * hatched model is found under pets/Pet2.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;
using static Game;

/// <summary>One short test a job, through the game as PetMain starts it.</summary>
public class JobTests
{
    [Fact]
    public void StartLoadsTheDataAndShowsTheNetCount()
    {
        // Script errors during Start are caught by the frame loop and written to Console.Error
        // rather than thrown, so capturing that stream is what makes a load failure fail this
        // test.
        TextWriter stderr = Console.Error;
        StringWriter errors = new StringWriter();
        Console.SetError(errors);
        try { Start(); }
        finally { Console.SetError(stderr); }

        Assert.Equal("", errors.ToString());
        Assert.Equal(3, Pets.GetPetCount());
        // Pet 1 starts unhatched, at age 0; the hatching tests expect age 1 afterwards.
        Assert.Equal(new[] { 0, 1, 0 }, new[] { Pets.GetPetAttribute(1).m_Exp, Pets.GetPetAttribute(1).m_EvoLevel, Pets.GetPetAttribute(1).m_Age });
        Assert.Equal(10, Pets.GetPetConfig(1).m_MaxLevel);
        Assert.Equal(2, Pets.m_PetConfigs.m_PetFoodArr.Length);
        Assert.Equal("经验获取增加", Pets.GetPetBuff(1).m_Description);
        Assert.Equal("吸引附近的鱼", Pets.GetPetSkill(1).m_Description);
        OpenEggData eggData = PetRewardManager.SharedPetRewardManager().GetOpenEggData();
        Assert.Equal(2, eggData.mPet.configNormalId);
        Assert.Equal(1000, eggData.mRole.EggItems[0].Count);
        Assert.Equal(70, eggData.m_eggRewardPacks[0].items[2].itemId);
        Assert.Equal(101, eggData.m_evolveEggRewardPacks[0].items[0].itemId);
        // One net is held at start, and hatching pet 1 spends it, which turns this label to x0.
        Assert.Equal("x1", Label(PetUI.Name, "netNum"));
    }

    [Fact]
    public void PetPanelShowsShadowsForPetsNotHeldAndHatchButtonsForEggs()
    {
        Start();
        // Pet 0 is not held, so its slot shows a shadow; pet 1 is still an egg, so its slot shows
        // the hatch button instead.
        Assert.True(Node(PetUI.Name, "pets/Pet1/shadow").gameObject.active);
        Assert.False(Node(PetUI.Name, "pets/Pet1/OpenEgg").gameObject.active);
        Assert.False(Node(PetUI.Name, "pets/Pet2/shadow").gameObject.active);
        Assert.True(Node(PetUI.Name, "pets/Pet2/OpenEgg").gameObject.active);
        Assert.Equal("孵化", Label(PetUI.Name, "pets/Pet2/OpenEgg/Label"));
    }

    [Fact]
    public void HatchingWithANetDownloadsThePetAndShowsIt()
    {
        Start();
        // Hatching spends item 70, the single net counted as x1 at start, and replaces the PetEgg
        // node in slot Pet2 with the downloaded model.
        Hatch(1);
        Assert.Equal(0, Count(70));
        Assert.Equal("x0", Label(PetUI.Name, "netNum"));
        Assert.Equal(1, Pets.GetPetAttribute(1).m_Age);
        Assert.NotNull(Node(PetUI.Name, "pets/Pet2/Pet_UI_2(Clone)"));
        Assert.Null(Node(PetUI.Name, "pets/Pet2/PetEgg"));
        Assert.Equal("获得 小海龟", Label(GetPetTipUI.Name, "label"));

        // A click on another slot while the egg opens leaves the hatched pet in its own slot.
        Start();
        // InitAllPetPrefabs followed by Run downloads every model, as the download test checks,
        // before the egg is clicked.
        Models.InitAllPetPrefabs(null);
        Run();
        // SendMessage is used here instead of ClickSlot so that no frames run before the second
        // click arrives.
        Panel(PetUI.Name).SendMessage("ClickPet", Node(PetUI.Name, "pets/Pet2/OpenEgg").gameObject);
        ClickSlot(0, "shadow");
        Assert.NotNull(Node(PetUI.Name, "pets/Pet2/Pet_UI_2(Clone)"));
    }

    [Fact]
    public void HatchingWithNoNetBuysOneWithDiamonds()
    {
        Start();
        // Spending the only net makes hatching wait on the buy-net panel, so the age stays 0 until
        // OnBuy is sent and Run completes the hatch.
        Pets.UseItem(ItemID.PetNet, 1);
        Hatch(1);
        Assert.Equal(0, Pets.GetPetAttribute(1).m_Age);
        Send(BuyPetNetUI.Name, "OnBuy");
        Run();
        Assert.Equal(80, Count(1));
        Assert.Null(Panel(BuyPetNetUI.Name));
        Assert.Equal(1, Pets.GetPetAttribute(1).m_Age);
        Assert.NotNull(Node(PetUI.Name, "pets/Pet2/Pet_UI_2(Clone)"));
    }

    [Fact]
    public void CheckPanelShowsTheHatchedPet()
    {
        CheckHatchedPet();
        Assert.Equal("小海龟", Label(CheckPetUI.Name, "petName"));
        Assert.Equal("LV1", Label(CheckPetUI.Name, "petLevel"));
        // A freshly hatched pet is level 1 with 0 of 100 experience and is not on the boat, so the
        // call button reads 召唤.
        Assert.Equal("0/100", Label(CheckPetUI.Name, "petExp"));
        Assert.Equal("召唤", Label(CheckPetUI.Name, "callLabel"));
    }

    [Fact]
    public void FeedingSpendsTheFoodPackAndRaisesExpAndLevel()
    {
        CheckHatchedPet();
        Send(CheckPetUI.Name, "OnFeed");
        Run();
        // One feed spends 5 of the 20 small fish held (20 to 15) and takes the pet from LV1 0/100
        // to LV3 200/300.
        Assert.Equal(15, Count(71));
        Assert.Equal("LV3", Label(CheckPetUI.Name, "petLevel"));
        Assert.Equal("200/300", Label(CheckPetUI.Name, "petExp"));
        Assert.Equal("x15", Label(CheckPetUI.Name, "titleFishNum"));
    }

    [Fact]
    public void BoatTakesOnePetAndAsksBeforeAnotherTakesIt()
    {
        CheckHatchedPet();
        // The second OnBoat on pet 2 leaves pet 1 on the boat until the confirmation panel's
        // OnConfirm, after which the marker moves from slot Pet2 to Pet3.
        Send(CheckPetUI.Name, "OnBoat");
        Assert.Equal("休息", Label(CheckPetUI.Name, "callLabel"));
        Assert.Equal(1, Pets.m_OnBoatPetId);
        Send(CheckPetUI.Name, "OnClose");
        Assert.Equal("Pet2", MarkerSlot());

        // A net is added because hatching pet 1 spent the only one held.
        Pets.AddItem(ItemID.PetNet);
        Hatch(2);
        Send(GetPetTipUI.Name, "OnClose");
        ClickSlot(2, "Pet_UI_3(Clone)");
        Send(CheckPetUI.Name, "OnBoat");
        Assert.Equal(1, Pets.m_OnBoatPetId);
        Send(ConfirmChangeShowPetUI.Name, "OnConfirm");
        Assert.Equal(2, Pets.m_OnBoatPetId);
        Assert.Equal("休息", Label(CheckPetUI.Name, "callLabel"));
        Send(CheckPetUI.Name, "OnClose");
        Assert.Equal("Pet3", MarkerSlot());
    }

    [Fact]
    public void BuyingFoodWithCoinsAddsThePack()
    {
        CheckHatchedPet();
        Send(CheckPetUI.Name, "ShowPetFood1");
        Assert.Equal("100", Label(BuyPetFoodUI.Name, "labPrice1"));
        // Paying the listed price of 100 leaves 900 of item 2, and the pack raises item 71 from 20
        // to 30; both the buy panel and the check panel show the new count.
        Send(BuyPetFoodUI.Name, "BuyFood1");
        Assert.Equal(900, Count(2));
        Assert.Equal(30, Count(71));
        Assert.Equal("现拥有 ： 30", Label(BuyPetFoodUI.Name, "labFootNums"));
        Assert.Equal("x30", Label(CheckPetUI.Name, "titleFishNum"));
    }

    [Fact]
    public void EvolvingAtTheLimitSpendsTheFragment()
    {
        CheckHatchedPet();
        // Level 5 is the limit for pet 1's first stage, so feeding opens the evolve tip instead of
        // raising the level.
        Pets.PetLevelUpTo(1, 5);
        Send(CheckPetUI.Name, "OnFeed");
        Assert.Equal("小海龟需要进化才能继续升级", Label(EvolveTipUI.Name, "label"));
        Send(CheckPetUI.Name, "OnEvolve");
        // Evolving raises the stage from 1 to 2, spends item 102 down to 0 and closes the evolve
        // panel.
        Send(EvolveUI.Name, "OnEvolve");
        Assert.Equal(2, Pets.GetPetAttribute(1).m_EvoLevel);
        Assert.Equal(0, Count(102));
        Assert.Null(Panel(EvolveUI.Name));
        Assert.Equal("体型变大", Label(CheckPetUI.Name, "growLabel"));
    }

    [Fact]
    public void LevelUpToRaisesOnlyUpToTheTopLevel()
    {
        Start();
        // The return value is the level reached: the second call does not lower the level 4
        // already reached, and 99 is cut to the configured top level of 10.
        Assert.Equal(4, Pets.PetLevelUpTo(1, 4));
        Assert.Equal(4, Pets.PetLevelUpTo(32, 2));
        Assert.Equal(10, Pets.PetLevelUpTo(1, 99));
        Assert.Equal(10, Pets.GetPetItem(1).Level);
    }

    [Fact]
    public void TappingThePetShowsATapLine()
    {
        CheckHatchedPet();
        Send(CheckPetUI.Name, "ClickPet");
        Assert.True(Node(CheckPetUI.Name, "petTalk").gameObject.active);
        // The line is chosen at random, so either of the two may appear.
        Assert.Contains(Label(CheckPetUI.Name, "petTalk/petTalkLabel"), new[] { "好痒呀", "别戳我啦" });
    }

    [Fact]
    public void TheModelShowsTheLevelModelOfThePetsStage()
    {
        CheckHatchedPet();
        PetModelCtrl model = Panel(CheckPetUI.Name).GetComponent<CheckPetUI>().petModelCtrl;
        // The stage picks which LevelModels child is active and the scale: 0.55 at the first
        // stage, 0.7 after one evolution and a feed, and 1.15 with only the last of five models
        // active once fully evolved.
        Assert.True(model.LevelModels[0].active);
        Assert.Equal(0.55f, model.transform.localScale.x, 3);
        Pets.PetLevelUpTo(1, 5);
        Pets.PetEvolve(1, EvoMode.Advanced);
        Send(CheckPetUI.Name, "OnFeed");
        Run();
        Assert.True(model.LevelModels[1].active);
        Assert.Equal(0.7f, model.transform.localScale.x, 3);
        Pets.PetEvolveToMax(1);
        // UpdatePetModel is called directly because PetEvolveToMax is a manager call and no panel
        // message follows it here.
        model.UpdatePetModel();
        Assert.Equal(new[] { false, false, false, false, true }, Array.ConvertAll(model.LevelModels, m => m.active));
        Assert.Equal(1.15f, model.transform.localScale.x, 3);
    }

    [Fact]
    public void GameSceneModelsAndEggStandIns()
    {
        Start();
        Hatch(1);
        GameObject pet = Models.GetPetModel(1, ModelType.GAME);
        Assert.Equal("Pet_Game_2(Clone)", pet.name);
        Assert.True(pet.GetComponent<PetModelCtrl>().LevelModels[0].active);
        // AutoFit is checked on a bare PetModelCtrl whose only child is a fresh copy of the game
        // model, so the level models come from that child alone.
        PetModelCtrl unsized = new GameObject("Pet").AddComponent<PetModelCtrl>();
        unsized.petID = 1;
        (UnityEngine.Object.Instantiate(Models.m_PetGameModels[1]) as GameObject).transform.parent = unsized.transform;
        unsized.AutoFit();
        Assert.True(unsized.LevelModels[0].active);
        Assert.Equal("Pet_Game_2(Clone)", Models.GetPetModelInLevel(1, ModelType.GAME).name);
        Assert.Equal("PetEgg", Models.GetPetModel(2, ModelType.GAME).name);
        Assert.NotNull(Models.GetPetModel(2).GetComponent<Animation>());
        Assert.Equal("PetEgg", Models.GetPetModelInLevel(2).name);
        Assert.Equal("PetEgg", Models.GetPetEggModel(2).name);
        Assert.Equal("PetEgg", Models.GetSuperPetEggModel(2).name);
        Assert.Equal("PetEgg", Models.GetPetEggShadowModel(2).name);
    }

    [Fact]
    public void DownloadingAllPetsCallsBackWhenDone()
    {
        Start();
        Assert.False(Models.IsAllPetLoaded());
        // Two models are still missing after Start, so the load index ends at 2 once the download
        // completes and the callback runs.
        Assert.Equal(2, Models.GetNullModelCount());
        bool called = false;
        Models.InitAllPetPrefabs(() => called = true);
        Run();
        Assert.True(called);
        Assert.True(Models.IsAllPetLoaded());
        Assert.Equal(0, Models.GetNullModelCount());
        Assert.Equal(2, Models.GetLoadIndex());
    }

    [Fact]
    public void CancellingTheDownloadStopsTheHatch()
    {
        Start();
        // The click is sent without Run, so the download is still in progress when its loading
        // panel is closed and the cancel is confirmed; the egg must stay and no model may be
        // stored.
        Panel(PetUI.Name).SendMessage("ClickPet", Node(PetUI.Name, "pets/Pet2/OpenEgg").gameObject);
        Send(LoadingPetAssetUI.Name, "OnClose");
        Send(CancelLoadPetWarningUI.Name, "OnConfirm");
        Run();
        Assert.Null(Panel(LoadingPetAssetUI.Name));
        Assert.Null(Panel(GetPetTipUI.Name));
        Assert.Null(Models.m_PetModels[1]);
        Assert.NotNull(Node(PetUI.Name, "pets/Pet2/PetEgg"));
    }

    [Fact]
    public void DefaultEggRewardPackFilesLoadBack()
    {
        Start();
        string dir = Path.Combine(Application.dataPath, "Resources", "data");
        string packs = File.ReadAllText(Path.Combine(dir, "petEggRewardPackConfig.xml"));
        string config = File.ReadAllText(Path.Combine(dir, "openEggConfig.xml"));
        // CreateDefaultEggRewardPack overwrites both XML files, so they are read first and written
        // back in finally to keep later tests on the shipped data.
        try
        {
            PetRewardManager.SharedPetRewardManager().CreateDefaultEggRewardPack();
            PetRewardManager.SharedPetRewardManager().Initialize();
            EggRewardPack pack = PetRewardManager.SharedPetRewardManager().GetOpenEggData().m_eggRewardPacks[0];
            Assert.Equal(10, pack.items.Length);
            Assert.Equal(20, pack.items[0].Count);
            // The default pack has 10 entries, and the third is empty.
            Assert.Null(pack.items[2]);
            Assert.Equal(1, PetRewardManager.SharedPetRewardManager().GetOpenEggData().mRole.configNormalId);
        }
        finally
        {
            File.WriteAllText(Path.Combine(dir, "petEggRewardPackConfig.xml"), packs);
            File.WriteAllText(Path.Combine(dir, "openEggConfig.xml"), config);
        }
    }

    [Fact]
    public void CollectionQueries()
    {
        Start();
        Assert.False(Pets.IsAllPetGot());
        Assert.True(Pets.IsAnyPetGot());
        // Item 31 gives the third and last pet, and all three must be fully evolved before
        // IsAllPetEvoleToMax turns true.
        Pets.AddItem(31);
        Assert.True(Pets.IsAllPetGot());
        Pets.PetEvolveToMax(0);
        Pets.PetEvolveToMax(1);
        Assert.False(Pets.IsAllPetEvoleToMax());
        Pets.PetEvolveToMax(2);
        Assert.True(Pets.IsAllPetEvoleToMax());
    }

    [Fact]
    public void FoodListShowsTheCountsHeldAndFollowsPurchases()
    {
        CheckHatchedPet();
        Send(CheckPetUI.Name, "ShowPetFood");
        // Item 71 shows here as 小鱼干, so after one food pack it reads x30 while 大鱼干 stays at x10.
        Assert.Equal("小鱼干 x20\n大鱼干 x10\n", Label(PetFoodUI.Name, "label"));
        Send(CheckPetUI.Name, "ShowPetFood1");
        Send(BuyPetFoodUI.Name, "BuyFood1");
        Send(BuyPetFoodUI.Name, "OnClose");
        Assert.Equal("小鱼干 x30\n大鱼干 x10\n", Label(PetFoodUI.Name, "label"));
    }

    [Fact]
    public void ARestartKeepsWhatWasSaved()
    {
        CheckHatchedPet();
        Send(CheckPetUI.Name, "OnFeed");
        Send(CheckPetUI.Name, "OnFeed");
        Send(CheckPetUI.Name, "OnBoat");
        Pets.PetEvolve(1, EvoMode.Advanced);
        // Start(false) keeps PlayerPrefs, so the level from two feeds, stage 2, the spent net, 10
        // remaining small fish and pet 1 on the boat must all come back; Run lets the pet model
        // download again.
        Start(false);
        Run();
        PetAttribute attr = Pets.GetPetAttribute(1);
        Assert.Equal(new[] { 5, 0, 2, 1 }, new[] { Pets.GetPetItem(1).Level, attr.m_Exp, attr.m_EvoLevel, attr.m_Age });
        Assert.Equal(new[] { 0, 10 }, new[] { Count(70), Count(71) });
        Assert.Equal(1, Pets.m_OnBoatPetId);
        Assert.Equal("Pet2", MarkerSlot());
        Assert.NotNull(Models.m_PetModels[1]);
    }
}
