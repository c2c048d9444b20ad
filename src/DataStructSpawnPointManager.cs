/*
 * Serializable data holders for wave spawning: per-spawner priority key lists, per-wave quota,
 * threshold and unit-limit lists indexed by wave number, and limit lists of indices into the unit
 * prefab list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


[Serializable]
public class DataSpawnPriority
{
	public List<string> m_pPriority;
	public DataSpawnPriority()
	{
		m_pPriority = new List<string>();
	}
	
}

[Serializable]
public class DataSpawn
{
	public List<int> m_pQuotas;
	public List<int> m_pThresholds;
	public List<DataLimit> m_pLimits;
	public DataSpawn()
	{
		m_pQuotas = new List<int>();
		m_pThresholds = new List<int>();
		m_pLimits = new List<DataLimit>();
	}

}
[Serializable]
public class DataLimit
{
	public List<int> limits;
	private void Start()
	{
		limits = new List<int>();
	}
	private void Update()
	{
	}
	public DataLimit()
	{
	}
	
}
