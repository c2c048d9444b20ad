using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class DataManagerSpawnPoint : MonoBehaviour
{
	// DEFINIE PAR LE NIVEAU
	public List<GameObject> m_pSpawnsPoints;
	
	public List<WelreNo.SpawnManager> m_pSpawnManagers;
	public List<DynamicSpawn> m_pDynamicSpawns;
	
	//Audio pour le lancement d'une vague
	public AudioSource AudioWaveStart;
		
	// LIEN VERS LES DATAS DES SPAWNS
	public List<GameObject> m_pUnits;
	public List<float> m_pDelayUnit;
	
	// DEFINIE COMBIEN de SPAWNER lance pour chaque VAGUE
	public List<string> m_pDataWavesKeys;
	public List<DataSpawn> m_pDataWaveValues;

	// LIEN SPAWNERS - DATA
	public List<string> m_pLinksKeys;
	public List<int> m_pLinksValues;
	
	public List<string> m_pIfSpawnFinishKeys; 
	public List<bool> m_pIfSpawnFinishValues;
	
	// LIEN SPAWNERS - PRIORITE
	public List<GameObject> m_pPriorityKey;
	public List<DataSpawnPriority> m_pPriorityValue;
	
	// TEMPS D'ATTENTE AVNT DECLENCHEMENT PROCHAINE VAGUE
	public float m_fWaitBetweenWave;
	
	private int m_iCountSpawnFinish;
	private int m_iIndexSlave;
	
	// CHECK SI UNE VAGUE ET EN COURS
	private bool m_bSpawnStart;
	// NOMBRE DE SPAWN
	private int m_iSpawnCount;
	private int m_iSpawnReady;

	// indicate if a level if completed
	private bool end_Level;
	
	private GUISpawnPath guiPath;
	private GUISpawnCount guiSpawn;

	//for text in guiwave
	public int CurrentWave;
	public int WaveCount;
	// START 
	private void Start()
	{
		// np check pour eviter erreur avec ancien template
		guiPath = WelreNo.GUIManager.Instance.GetComponent<GUISpawnPath>();
		guiSpawn = WelreNo.GUIManager.Instance.GetComponent<GUISpawnCount>();

		m_iCountSpawnFinish = 0;
		m_iIndexSlave = 0;
		CurrentWave = 0;
		
		end_Level = false;
		
		// WaveCount is about the first Spawner
		WaveCount = m_pDataWaveValues[0].m_pQuotas.Count;
		// initial value for spawn false 
		m_bSpawnStart = false;
		m_iSpawnCount = this.m_pSpawnsPoints.Count;

		m_pSpawnManagers = new List<WelreNo.SpawnManager>();
		m_pDynamicSpawns = new List<DynamicSpawn>();
		m_pIfSpawnFinishKeys = new List<string>();
		m_pIfSpawnFinishValues = new List<bool>();
		
		for(int i = 0; i < m_pSpawnsPoints.Count; i++)
		{
			m_pSpawnManagers.Add( m_pSpawnsPoints[i].GetComponent<WelreNo.SpawnManager>());
			m_pDynamicSpawns.Add( m_pSpawnsPoints[i].GetComponent<DynamicSpawn>());
			// Only the first salve of each spawner is driven by this manager.
			m_pSpawnManagers[i].salves[0].Reset();
		}
	
		
		// creation de link score instance  
		List<string> tTemp = new List<string>();
		for(int p=0; p<m_pPriorityKey.Count; p++)
		{
			List<string> lstPrio = m_pPriorityValue[p].m_pPriority;
			// Stops once every wave key has been linked to a spawner.
			if(tTemp.Count == m_pDataWavesKeys.Count)
			{
				break;
			}
			bool step = false;
		
			// Picks a random key from this spawner's priority list; keys already taken are
			// removed, so the loop ends when one is linked or the list is empty.
			while(!step && lstPrio.Count > 0)
			{
				int rdmIndex = UnityEngine.Random.Range(0, m_pPriorityValue[p].m_pPriority.Count);
				//element not check
				if(!tTemp.Contains(lstPrio[rdmIndex]))
				{
					tTemp.Add(lstPrio[rdmIndex]);
					m_pLinksKeys.Add(lstPrio[rdmIndex]);
					// The value is the spawner index p, which GetIndexSpawnWithKey returns for
					// that key.
					m_pLinksValues.Add(p);
					
					m_pIfSpawnFinishKeys.Add(lstPrio[rdmIndex]);
					// Finish flags are appended in link order and found again by their key.
					m_pIfSpawnFinishValues.Add(true);
					step = true;
					
				}
				else
				{
					lstPrio.RemoveAt(rdmIndex);
				}
			}
		}
		// remise a zero des variables 
		// inutiles c'est pour le dev
		m_bSpawnStart = false;
		m_iCountSpawnFinish = 0;
		
		// start wave with first slave
		if (guiSpawn != null)
			guiSpawn.StartSpawnTimer(m_fWaitBetweenWave);
		Invoke("ShowSpawnPath", 1.0f);
		// comme le systeme est pas en update y'a intérêt a avoir un deuxieme chiffre pour la suite
		this.Invoke("NextSlave", m_fWaitBetweenWave);
	}
	
	// UPDATE
	private void Update () 
	{
		if(!end_Level)
		{
			// detect the start of a wave
			if(!m_bSpawnStart)
			{
				// A wave counts as started as soon as any active spawner is spawning or has spawned
				// (a salve of one unit is done spawning within the frame it starts).
				for(int i=m_pSpawnManagers.Count-1 ; i>=0; i--)
				{
					if(m_pSpawnManagers[i].salves[0].active && (m_pSpawnManagers[i].salves[0].IsSpawning() || m_pSpawnManagers[i].salves[0].IsSpawned()))
					{
						Debug.Log("Wave Start !!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!");
						m_bSpawnStart = true;
						break;
					}
				}
			}
			
			// different instance can see if a spawner is in progress or not
			if(m_bSpawnStart)
			{
				for(int i=0 ; i<m_pSpawnManagers.Count; i++)
				{
					// check if the Spawner Is Active and not Spawning && all spawned units are dead
					if(m_pSpawnManagers[i].salves[0].active && !m_pSpawnManagers[i].salves[0].IsSpawning() && m_pSpawnManagers[i].salves[0].AreSpawnedUnitsDead())
					{
						Debug.Log("SPAWN FINISH " + i);
						Debug.Log(m_pSpawnManagers[i].salves[0].units.Count);
						
						// update count of spawn stop
						m_iCountSpawnFinish += 1;
						m_pSpawnManagers[i].salves[0].active = false;
						Debug.Log("countSpawnFinish" + m_iCountSpawnFinish);
						Debug.Log("spawnCount" + m_iSpawnCount);
					}
				}
					
				// if all spawner have stop their process one by one
				if(m_iCountSpawnFinish == m_iSpawnCount)
				{
					m_bSpawnStart = false;
					m_iCountSpawnFinish = 0;
					
					// c'est pour la comm entre plusieurs script on avertie du fin d'une vague 
					WelreNo.GlobalHooks.OnWaveEnd(CurrentWave);
					
					// hide path and start timer
					if (guiPath != null) 
					{
						for(int i=0; i<m_pSpawnsPoints.Count; i++)
						{
							guiPath.HidePath(m_pSpawnsPoints[i]);
						}
					}
					
					if (guiSpawn != null)
						guiSpawn.StartSpawnTimer(m_fWaitBetweenWave);
					
					//start the countdown for the next wave, which will call "Nextslave()" at the end.
					this.Invoke("ShowSpawnPath", 1.0f);
					// ShowSpawnPath only acts while no wave is running, which is true again from
					// here.
					this.Invoke("NextSlave", m_fWaitBetweenWave);
				}
			}
		}
	}
	
	// SET and SUM current slave
	public void NextSlave()
	{
		//c'est pour la comm entre plusieurs script on s'avertie du début de wave 
		WelreNo.GlobalHooks.OnWaveStart(CurrentWave);
		
		// comment on doit procéder
		// 1 connaitre vague en cours 
		// 2 connaitre la data "slave"
		// 3 lien vers la data de spawn 
		// 4 set la data en retour
		// 5 declenchement le systeme de spawn
		bool step = false;
		for(int i = 0; i < this.m_pDataWavesKeys.Count; i++)
		{
			int iIndexSpawnWithString = this.GetIndexSpawnWithKey(m_pDataWavesKeys[i]);
				
			// Keys with no linked spawner are skipped.
			if(iIndexSpawnWithString != -1) // index majeur que 0
			{
				//delete all old unit 
				m_pSpawnManagers[iIndexSpawnWithString].salves[0].Reset();
				if(m_iIndexSlave < m_pDataWaveValues[i].m_pQuotas.Count)
				{
					step = true;
					Debug.Log("Set Data slave"+ iIndexSpawnWithString + "QuotaSlaves" + m_pDataWaveValues[i].m_pQuotas[m_iIndexSlave]);
				
					
					// A zero quota counts the spawner as already finished for this wave, so the
					// end-of-wave check can still reach the spawn count.
					if(m_pDataWaveValues[i].m_pQuotas[m_iIndexSlave]==0)
					{
						m_pDynamicSpawns[iIndexSpawnWithString].quota = 0;
						m_pDynamicSpawns[iIndexSpawnWithString].threshold = 0;
						
						m_iCountSpawnFinish++;
						m_pSpawnManagers[iIndexSpawnWithString].salves[0].active = false;
						if (guiPath != null) 
						{
							guiPath.HidePath(m_pSpawnsPoints[iIndexSpawnWithString]);
						}
					
					}
					else
					{	
						Debug.Log("QuotaSlaves[indexSlave]" + m_pDataWaveValues[i].m_pQuotas[m_iIndexSlave]);
						//Quota and Thresholds
						m_pDynamicSpawns[iIndexSpawnWithString].quota = m_pDataWaveValues[i].m_pQuotas[m_iIndexSlave];
						m_pDynamicSpawns[iIndexSpawnWithString].threshold = m_pDataWaveValues[i].m_pThresholds[m_iIndexSlave];
						
						//Limits unitID
						if(m_iIndexSlave< m_pDataWaveValues[i].m_pLimits.Count )
						{
							var units = new GameObject[m_pDataWaveValues[i].m_pLimits[m_iIndexSlave].limits.Count];

							for(int j=0; j<m_pDataWaveValues[i].m_pLimits[m_iIndexSlave].limits.Count; j++)
							{
								// Limits hold indices into m_pUnits, each of which must be in
								// range.
								units[j]=m_pUnits[m_pDataWaveValues[i].m_pLimits[m_iIndexSlave].limits[j]];
							}
							m_pDynamicSpawns[iIndexSpawnWithString].gameObjects = units;
						}
						
						//Generation
						Debug.Log("GENERATE !!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!");
						m_pSpawnManagers[iIndexSpawnWithString].salves[0].active=true;
						// Zero delay between spawns for this salve.
						m_pSpawnManagers[iIndexSpawnWithString].salves[0].timeBetweenSpawn = 0.0f;
						if (guiPath != null) 
						{
							guiPath.ShowPath(m_pSpawnsPoints[iIndexSpawnWithString]);
						}
						
					}
					
				}
				else
				{
					// Once a spawner runs out of quotas it is retired once: removed from the spawn
					// count and flagged off.
					int iFinish = m_pIfSpawnFinishKeys.IndexOf(m_pDataWavesKeys[i]);
					if(m_pIfSpawnFinishValues[iFinish])
					{
						Debug.Log("SPAWN FINISH ALL WAVE !!!!!!!!!!!!!!!!!!!!!!!");
						m_pIfSpawnFinishValues[iFinish] = false;
						m_pSpawnManagers[iIndexSpawnWithString].salves[0].active = false;
						// Lowering the spawn count lets later waves end without this spawner.
						m_iSpawnCount--;
					}
				}
			}
		}
		// securité pour eviter plantage jeu
		// The wave advances while any spawner still has one.
		if(step)
		{
			m_iIndexSlave++;
			CurrentWave++;
			if(AudioWaveStart != null)
			{
				AudioWaveStart.Play();
			}
		}
		

	}
	
	// GET INDEX OF A SPAWNER WITH HIS KEYNAME
	private int GetIndexSpawnWithKey(string key)
	{
		if(m_pLinksKeys.Contains(key))
		{
			// Returns the spawner index linked to the key, or -1 when there is none.
			int iTemp = m_pLinksKeys.IndexOf(key);
			return m_pLinksValues[iTemp];
		}
		else
		{
			return -1;
		}
	}
	
	// SHOW SPAWN PATH
	private void ShowSpawnPath()
	{
		// Paths are only previewed between waves.
		if(!m_bSpawnStart)
		{
			// comment on doit procéder
			// 1 connaitre vague en cours 
			// 2 connaitre la data "slave"
			// 3 lien vers la data de spawn 
			if (guiPath != null) 
			{
				// set la data en retour
				for(int i = 0; i < this.m_pDataWavesKeys.Count; i++)
				{
					int iIndexSpawnWithString = this.GetIndexSpawnWithKey(m_pDataWavesKeys[i]);
					if(iIndexSpawnWithString != -1)
					{
						if(m_iIndexSlave < m_pDataWaveValues[i].m_pQuotas.Count)
						{
							if (m_pDataWaveValues[i].m_pQuotas[m_iIndexSlave] == 0 )
							{
								guiPath.HidePath(m_pSpawnsPoints[iIndexSpawnWithString]);
							}
							else
							{
								guiPath.ShowPath(m_pSpawnsPoints[iIndexSpawnWithString]);
							}
						}
						else
						{
							if(m_pIfSpawnFinishValues[m_pIfSpawnFinishKeys.IndexOf(m_pDataWavesKeys[i])] == true)
							{
								guiPath.HidePath(m_pSpawnsPoints[iIndexSpawnWithString]);
							}
						}
					}
				}
			}
		}
	}
}
