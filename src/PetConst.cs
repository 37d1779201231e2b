/// <summary>
/// 宠物动画状态
/// </summary>
public enum AnimatorState
{
    /// <summary>
    /// 闲置
    /// </summary>
    Idle = 0,
    /// <summary>
    /// 点击
    /// </summary>
    Tap,
    /// <summary>
    /// 喂食
    /// </summary>
    Feed,
    /// <summary>
    /// 登船
    /// </summary>
    Boat,
    /// <summary>
    /// 出生
    /// </summary>
    Born,
    /// <summary>
    /// 饥饿
    /// </summary>
    Hungry,
    /// <summary>
    /// 升级
    /// </summary>
    Upgrade,
}

public enum PetState
{
    /// <summary>
    /// Where a pet appears: on an interface, in a story scene or during exploration.
    /// </summary>
    UI = 0,//界面上
    CG = 1,//剧情中
    Game = 2///探险中
}

/// <summary>
/// Model variants start at 1, so the default value 0 is not a named member.
/// </summary>
public enum ModelType
{
	UI=1,
	GAME=2
}

public interface PetInf
{
    void AddCoin();

    void AddDiamond();

    void StartPay(PetPayReason reason, int itemId, int num, CallBack_Void callBack);
    /**若itemId为-1，表示用钻石弹框，其他的是Item弹框*/
    void ShowNoticeUI(string message, int itemId, int depth);

    string GetSkillName(int petId);

    float GetSkillCDTime(int petid, int evoLevel);

    void PlayTenChouStart();
    void PlayDanChouEnd();

    void PlaySelectPet(int petId);
}

public enum FeedResult
{
    /// <summary>
    /// 背包中没有足够的食物
    /// </summary>
    InsufficientFood,
    /// <summary>
    /// 宠物已达最大进化
    /// </summary>
    ReachToMaxLevel,
    /// <summary>
    /// 达到进化上限
    /// </summary>
    EvoLimited,
    /// <summary>
    /// 喂食成功
    /// </summary>
    Success
}



public enum EvoleType
{
    Evolue_Normal = 1,
    Evolue_Suipian = 2,
    Evolue_Level = 3
}

public enum EvoResult 
{
    InsufficientPet,
    NonQualified,
    Success
}

public enum EvoMode {
    Normal = 0,
    Advanced = 1,
}

public enum EggType {
    Normal = 0,
    Advanced = 1,
}

/// <summary>
/// These values are fixed item ids; Fish2 to Fish6 continue from 71, so inserting a member between
/// them shifts every later id.
/// </summary>
public enum PetItemID 
{
    PetXiaobai = 30,
    Pet1 = 31,
    Pet2 = 32,
    Pet3 = 33,
    PetMax = 49,
    PetNet = 70,
    Fish1 = 71,
    Fish2,
    Fish3,
    Fish4,
    Fish5,
    Fish6
}

/// <summary>
/// The declaration order sets the integer values, so inserting a member renumbers every later
/// state.
/// </summary>
public enum PetAnimState
{
    /// <summary>
    /// 界面上的闲置
    /// </summary>
    UIIdle,
    UIIdle1,
    UIIdle2,
    /// <summary>
    /// 探索时的闲置
    /// </summary>
    Idle1,
    Idle2,
    /// <summary>
    /// 受到点击
    /// </summary>
    BeTap1,
    BeTap2,
    /// <summary>
    /// 喂食
    /// </summary>
    Feed1,
    Feed2,
    /// <summary>
    /// 出生
    /// </summary>
    Born,
    /// <summary>
    /// 登船
    /// </summary>
    OnBoat,
    /// <summary>
    /// 离开船载玩家
    /// </summary>
    OutBoat,
    /// <summary>
    /// 等级提升
    /// </summary>
    LevelUp,
    /// <summary>
    /// 饥饿
    /// </summary>
    Hungry,
    /// <summary>
    /// 宠物在探险时的跳跃
    /// </summary>
    Jump,
    /// <summary>
    /// 宠物在探险时的被攻击及死亡
    /// </summary>
    Down,
    Die
}

/// <summary>
/// Values follow declaration order starting at None = 0; adding a member in the middle shifts the
/// values of those after it.
/// </summary>
public enum PetPayReason {
    None,
    Buy_Food_1,
    Buy_Food_2,
    Buy_Pet_Net,
    Evolue_Pet,
    Evolue_Pet_Super,
    Buy_Egg_Normal,
    Buy_Egg_Super
}
