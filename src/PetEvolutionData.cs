/*
 * Record of one evolution step: target evolution level, pet level required and fragment count
 * required.
 */
using UnityEngine;

public class PetEvolutionData
{
	public int m_EvolutionLevel ;
	public int m_RequiredLevel ;
	public int m_RequiredCount;
	
	public PetEvolutionData(int evoLevel, int requiredLevel, int requiredCount)
	{
		this.m_EvolutionLevel = evoLevel;
		this.m_RequiredLevel = requiredLevel; 
		this.m_RequiredCount = requiredCount;
	}
}
