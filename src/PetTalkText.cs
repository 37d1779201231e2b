using System;
/// <summary>
/// 宠物说话文本
/// </summary>
[Serializable]
public class PetTalkText
{
    /// <summary>
    /// 饥饿
    /// </summary>
    public string[] hungry = { "1", "2" };

    /// <summary>
    /// 点击
    /// </summary>
    public string[] idle = { };

    /// <summary>
    /// 喂食
    /// </summary>
    public string[] feed = { };

    /// <summary>
    /// 升级
    /// </summary>
    public string[] levelup = { };

    /// <summary>
    /// 进化
    /// </summary>
    public string[] growup = { };

    /// <summary>
    /// 出战
    /// </summary>
    public string[] getOnBoat = { };

    /// <summary>
    /// 停战
    /// </summary>
    public string[] getOutBoat = { };

    /// <summary>
    /// 喂食用的90的行为（stage2）
    /// </summary>
    public string[] feed2 = { };
    /// <summary>
    /// stage2宠物点击时的行为集合
    /// </summary>
    public string[] tap2 = { };
    /// <summary>
    /// stage2宠物饥饿时的行为集合
    /// </summary>
    public string[] hungry2 = { };
    /// <summary>
    /// stage2宠物隔一段beidian
    /// </summary>
    public string[] idle2 = { };
}
