/*
 * Holds egg-opening data: three lists of reward packs plus OpenEggInfo entries, each with two
 * config ids, an item array and an int rate array.
 */
using System;
using System.Collections.Generic;

public class OpenEggData
{
	public List<EggRewardPack> m_eggRewardPacks;
	public List<EggRewardPack> m_roleEggRewardPacks;
	public List<EggRewardPack> m_evolveEggRewardPacks;
	public OpenEggInfo mRole;
	public OpenEggInfo mPet;
	public OpenEggInfo mEvolveInfo;//进化灵兽需要的东西
}
	
[Serializable]
public class OpenEggInfo
{
	public int configNormalId;
	public int configSuperId;
	public Item[] EggItems;
    public int[] EggRate;
}
