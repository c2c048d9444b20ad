/*
 * Runs a scripted tutorial as a numbered phase counter. NextPhase advances m_iPhase and runs that
 * phase's setup: freezing or releasing units, moving the camera, starting spawn waves, or arming a
 * wait flag. Update polls the armed flags and calls NextPhase when a condition is met. OnNGNGUI
 * draws the text and Suite buttons for the same phase number, plus a flashing highlight. Each
 * phase moves on through one of four routes: a flag Update polls, the FocusFinish tween callback,
 * a timed Wait, or a Suite button click.
 */
using UnityEngine;
using System.Collections.Generic;
using WelreNo;

public class TutorialScript : GUIComponent
{
	public GUIPlacer position;
	GameObject m_pCheckTuret;
	public GameObject m_pBuildingHQ;
	public GameObject m_pBuildingStart;
	public GameObject m_pPlayer;
	public GameObject m_pGUIManager;
	public GameObject m_pSpawnPoint;
	public GameObject m_pSpawnPoint2;
	public GameObject m_pEnemy;
	public GameObject m_pMainCamera;
	public GameObject m_pZone1;
	public GameObject m_pZone2;
	public GUIStyle m_pTextureHighLight;
	public Texture m_pHightLight;
	/// <summary>
	/// Current step, 0 before Start. The setup switch in NextPhase and the text switch in OnNGNGUI
	/// both read it, so a phase's setup and its on-screen text share one number.
	/// </summary>
	int m_iPhase;
	/// <summary>
	/// Ceiling on m_iPhase. Once the next phase would exceed it, NextPhase turns the tutorial off
	/// instead of advancing.
	/// </summary>
	int m_iPhaseCount;
	bool m_bEnableTuto;
	bool m_bChangingTuto;
	bool m_bCheckDeath;
	/// <summary>
	/// Player NavMeshAgent speed saved in phase 1, while the hero is frozen, and written back in
	/// phase 8.
	/// </summary>
	float m_iSpeedPlayer;
	GameObject m_pIinstance;
	bool m_bFocusFinish;
	bool m_bWait;
	bool m_bWaitSpawn;
	GameObject m_pEnemyToCheck;
	GameObject m_pSpawnManager;
	bool m_bCheckBuildingCapture;
	GameObject m_pBuildingCapture;
	float m_iDelay;
	float m_iDelayTmp;
	/// <summary>
	/// CameraMover enabled state, saved by Focus and by Wait before they disable it. FocusFinish
	/// and the end of a Wait write it back. Both share this one field, and each phase starts at
	/// most one of them.
	/// </summary>
	bool m_bTmp;
	bool m_bCheckTuretCreate;
	/// <summary>
	/// Groups collected by WaitEnemyKill. Update advances only when all of them report their units
	/// dead, then clears the list.
	/// </summary>
	List<SpawnManager.GroupUnits> m_pSalves;
	bool m_bEndWave;
	bool m_bcheckPower;
	bool m_bWaitUpgradeBuilding;
	bool m_bhlGui;
	/// <summary>
	/// Origin of the highlight rectangle in GUI coordinates; xS and yS hold its size. All four are
	/// set by HightLightGUI.
	/// </summary>
	float xHl, yHl;
	float xS, yS;
	/// <summary>
	/// Camera height captured before focusing on a spawn point or building. It is reused as the y
	/// value when focusing back on the player, so the view returns to the height it had before.
	/// </summary>
	float zoom;
	public float timeFlash;
	float timeTmpFlash;
	/// <summary>
	/// Toggled by the flash timer in Update. The highlight texture is drawn only while this is
	/// false.
	/// </summary>
	bool invert;
	bool m_bWaitSelect;
	bool m_bWaitTuretShopClick;
	bool m_bWaitPowerClick;
	GameObject unitToCheck;
	/// <summary>
	/// Amount of the first resource of the first resource manager at the moment
	/// CheckUpgradeBuilding is called.
	/// </summary>
	float money;

	/// <summary>
	/// Clears the "save" PlayerPrefs entry and writes it to storage before Start runs, so this
	/// scene begins with an empty save string.
	/// </summary>
	void Awake(){
		PlayerPrefs.SetString("save", string.Empty);
		PlayerPrefs.Save();
	}

	// Use this for initialization
	void Start ()
	{
		// Starts at 0 so that the NextPhase call below moves straight to phase 1 and runs its
		// setup.
		m_iPhase = 0;
		m_iPhaseCount = 200;
		m_bEnableTuto = true;
		m_bFocusFinish = false;
		m_bCheckDeath = false;
		m_bWaitSpawn = false;
		m_bCheckBuildingCapture = false;
		m_bCheckTuretCreate = false;
		m_bWaitUpgradeBuilding = false;
		m_pSalves = new List<SpawnManager.GroupUnits>();
		timeTmpFlash = 0;
		NextPhase();
	}
	
	public void StartTuto()
	{
		m_bEnableTuto = true;
		m_bChangingTuto = false;
		m_bWait = false;
	}
	
	/// <summary>
	/// Advances one step and runs that step's setup. Calling it while the tutorial is disabled does
	/// nothing.
	/// </summary>
	public void NextPhase()
	{
		if (m_bEnableTuto)
		{
			
			// Phase 43 loads "Level1" long before the limit of 200 is reached. A phase number with
			// no case runs no setup.
			if (m_iPhase + 1 > m_iPhaseCount)
			{
				m_bEnableTuto = false;
			}
			else
			{
				// Cleared here, so the !m_bChangingTuto guard in every case below passes on this
				// call.
				m_bChangingTuto = false;
				// Dropping the highlight here means it lasts only for the phase that set it. Any
				// phase that wants one calls HightLightGUI again.
				m_bhlGui = false;

				m_iPhase++;
				if (m_bEnableTuto)
				{
					switch(m_iPhase)
					{
					case 1:
						if (!m_bChangingTuto)
						{
							m_bChangingTuto = true;
							m_pMainCamera.GetComponent<CameraMover>().enabled = false;
							// Speed is saved before being zeroed so phase 8 can hand it back.
							// Until then the hero cannot walk.
							m_iSpeedPlayer = m_pPlayer.GetComponent<NavMeshAgent>().speed;
							m_pPlayer.GetComponent<NavMeshAgent>().speed = 0;

                            //Desactivation des menus
                            m_pGUIManager.GetComponent<GUIToggleScripts>().enabled = false;
                            m_pGUIManager.GetComponent<GUIUnitSkills>().enabled = false;
                            m_pGUIManager.GetComponent<GUITalentTree>().enabled = false;
                            m_pGUIManager.GetComponent<GUITurretsShop>().enabled = false;
							// Same rectangle as the Suite button OnNGNGUI draws in phases 1, 2 and
							// 9, so the flashing texture frames that button.
							HightLightGUI(120, 320, 70, 30);
						}
						break;
					case 2:
						if (!m_bChangingTuto)
						{							
							m_bChangingTuto = true;
							HightLightGUI(120, 320, 70, 30);
						}
						break;
					case 3:
						if (!m_bChangingTuto)
						{
							
							m_bChangingTuto = true;
							Vector3 posi = m_pSpawnPoint.transform.position;
							zoom = m_pMainCamera.transform.position.y;
							// The camera target is the spawn point shifted 5 back on x and z, at
							// height 8. For example, a spawn at (20, 0, 30) gives (15, 8, 25).
							// zoom is read first so phase 6 can return to the current height.
							posi.y = 8;
							posi.x -= 5;
							posi.z -= 5;
							Focus(posi);
						}
						break;
					case 4:
						if (!m_bChangingTuto)
						{
							m_bChangingTuto = true;
							m_pSpawnPoint.GetComponent<SpawnManager>().salves[0].active = true;
							// WaitUnitSpawn makes Update advance as soon as salve 0 of this spawn
							// point has at least one spawned unit.
							m_pSpawnPoint.GetComponent<SpawnManager>().salves[0].StartSpawn();
							WaitUnitSpawn(m_pSpawnPoint);
						}
						break;
					case 5:
						if (!m_bChangingTuto)
						{
							m_bChangingTuto = true;
							// Index 0 exists here because phase 5 is only reached once Update saw
							// __spawnedUnits.Count > 0. The unit stays frozen until phase 8.
							m_pSpawnPoint.GetComponent<SpawnManager>().salves[0].__spawnedUnits[0].GetComponent<NavMeshAgent>().speed = 0;
							Wait (1.5f);
						}
						break;
					case 6:
						if (!m_bChangingTuto)
						{
							m_bChangingTuto = true;
							Vector3 posi = m_pPlayer.transform.position;
							posi.y = zoom;
							posi.x -= 8;
							posi.z -= 8;
							Focus (posi);

						}
						break;
					case 7:
						if (!m_bChangingTuto)
						{
							m_bChangingTuto = true;
							// The hero flashes, and WaitSelectUnit advances once the player object
							// appears in the GameManager's first selection list.
							m_pPlayer.GetComponent<LightHeroesSystem>().Flashing();
							WaitSelectUnit(m_pPlayer);
						}
						break;
					case 8:
						if (!m_bChangingTuto)
						{
							m_bChangingTuto = true;
							// Restores the hero's speed and camera control, lets the frozen enemy
							// move at speed 2, and waits for that enemy to be destroyed.
							m_pPlayer.GetComponent<NavMeshAgent>().speed = m_iSpeedPlayer;
							m_pMainCamera.GetComponent<CameraMover>().enabled = true;
							m_pSpawnPoint.GetComponent<SpawnManager>().salves[0].__spawnedUnits[0].GetComponent<NavMeshAgent>().speed = 2;
							CheckDeath(m_pSpawnPoint.GetComponent<SpawnManager>().salves[0].__spawnedUnits[0]);

						}
						break;
					case 9:
						if (!m_bChangingTuto)
						{
							m_bChangingTuto = true;
							HightLightGUI(120, 320, 70, 30);
						}
						break;
					case 10:
						if(!m_bChangingTuto)
						{
							m_bChangingTuto = true;
							// Zone 1 is completed here without player action, and its capture
							// conditions are emptied. Phase 15 then checks its turret slots.
							m_pZone1.GetComponent<BuildingsSystem>().captureFinish();
							m_pZone1.GetComponent<BuildingsSystem>().conditionToCapture = new GameObject[0];
							m_bChangingTuto = true;
							Vector3 posi = m_pBuildingStart.transform.position;
							zoom = m_pMainCamera.transform.position.y;
							posi.y = 15;
							posi.x -= 5;
							posi.z -= 5;
							Focus(posi);

						}
						break;
					case 11:
						if (!m_bChangingTuto)
						{
							m_bChangingTuto = true;
							Wait (1.5f);
						}
						break;
					case 12:
						if (!m_bChangingTuto)
						{
							m_bChangingTuto = true;
							Vector3 posi = m_pPlayer.transform.position;
							posi.y = zoom;
							posi.x -= 5;
							posi.z -= 5;
							Focus (posi);
						}
						break;
					case 13:
						if (!m_bChangingTuto)
						{
							m_bChangingTuto = true;
							Vector3 posi = m_pPlayer.transform.position;
							posi.y = zoom;
							posi.x -= 5;
							posi.z -= 5;
							Focus (posi);
						}
						break;
					case 14:
						if (!m_bChangingTuto)
						{
							m_bChangingTuto = true;
							m_pGUIManager.GetComponent<GUIToggleScripts>().enabled = true;
							// Anchored to the bottom-right corner. On a 1920×1080 screen the
							// highlight sits at (1760, 865) with size 100×30.
							HightLightGUI(Screen.width -160,Screen.height - 215, 100, 30);
							// Advances when GUITurretsShop on the GUI manager becomes enabled,
							// whatever enabled it.
							WaitGUITuretClic();
						}
						break;
					case 15:
						if (!m_bChangingTuto)
						{
							m_bChangingTuto = true;
							// Update advances once every non-null turret slot of every child of
							// zone 1 holds a turret.
							CheckTuretCreate(m_pZone1);
						}
						break;
					case 16:
						if (!m_bChangingTuto)
						{
							m_bChangingTuto = true;
							HightLightGUI(120, 360, 70, 30);
						}
						break;
					case 17:
						if (!m_bChangingTuto)
						{
							m_bChangingTuto = true;
							Vector3 posi = m_pSpawnPoint.transform.position;
							zoom = m_pMainCamera.transform.position.y;
							posi.y = 15;
							posi.x -= 5;
							posi.z -= 5;
							Focus (posi);
						}
						break;
					case 18:
						if (!m_bChangingTuto)
						{
							m_bChangingTuto = true;			
							// Salve 0 is switched off before salve 1 starts. Phases 28 and 39
							// repeat this hand-over for salves 1 to 2 and 2 to 3.
							m_pSpawnPoint.GetComponent<SpawnManager>().salves[0].active = false;
							m_pSpawnPoint.GetComponent<SpawnManager>().salves[1].active = true;
							m_pSpawnPoint.GetComponent<SpawnManager>().salves[1].StartSpawn();
							Wait (0.8f);


						}
						break;
					case 19:
						if (!m_bChangingTuto)
						{
							m_bChangingTuto = true;
							Vector3 posi = m_pPlayer.transform.position;
							posi.y = zoom;
							posi.x -= 5;
							posi.z -= 5;
							Focus (posi);
						}
						break;
					case 20:
						if (!m_bChangingTuto)
						{
							m_bChangingTuto = true;
							// Advances when every spawned unit of salve 1 is dead.
							WaitEnemyKill(m_pSpawnPoint.GetComponent<SpawnManager>().salves[1]);
						}
						break;
					case 21:
						if (!m_bChangingTuto)
						{
							m_bChangingTuto = true;
							HightLightGUI(120, 360, 70, 30);
						}
						break;
					case 22:
						if (!m_bChangingTuto)
						{
							m_bChangingTuto = true;
							// Zone 2's capture conditions are emptied, and its first building
							// flashes while the camera looks at it.
							m_pZone2.GetComponent<BuildingsSystem>().conditionToCapture = new GameObject[0];
							Vector3 posi = m_pZone2.GetComponent<BuildingsSystem>().buildings[0].transform.position;
							zoom = m_pMainCamera.transform.position.y;
							m_pZone2.GetComponent<BuildingsSystem>().buildings[0].GetComponent<BuildingSystem>().Flasing();
							posi.y = 15;
							posi.x -= 5;
							posi.z -= 5;
							Focus (posi);

						}
						break;
					case 23:
						if (!m_bChangingTuto)
						{
							m_bChangingTuto = true;
							Wait (0.8f);
						}
						break;
					case 24:
						if (!m_bChangingTuto)
						{
							m_bChangingTuto = true;
							Vector3 posi = m_pPlayer.transform.position;
							posi.y = zoom;
							posi.x -= 5;
							posi.z -= 5;
							Focus (posi);
						}
						break;
					case 25:
						if (!m_bChangingTuto)
						{
							m_bChangingTuto = true;
							// Advances when zone 2's BuildingsSystem reports captured. Phase 26
							// then waits for turrets on zone 2's slots.
							CheckCapture(m_pZone2);
						}
						break;
					case 26:
						if (!m_bChangingTuto)
						{
							m_bChangingTuto = true;
							CheckTuretCreate(m_pZone2);
						}
						break;
					case 27:
						if (!m_bChangingTuto)
						{
							
							m_bChangingTuto = true;
							Vector3 posi = m_pSpawnPoint.transform.position;
							zoom = m_pMainCamera.transform.position.y;
							posi.y = 15;
							posi.x -= 5;
							posi.z -= 5;
							Focus (posi);
						}
						break;
					case 28:
						if (!m_bChangingTuto)
						{
							m_bChangingTuto = true;
							m_pSpawnPoint.GetComponent<SpawnManager>().salves[1].active = false;
							m_pSpawnPoint.GetComponent<SpawnManager>().salves[2].active = true;
							m_pSpawnPoint.GetComponent<SpawnManager>().salves[2].StartSpawn();
							Wait (0.8f);
						}
						break;
					case 29:
						if (!m_bChangingTuto)
						{
							m_bChangingTuto = true;
							// zoom is not updated here, so phase 31 returns to the height recorded
							// in phase 27.
							Vector3 posi = m_pSpawnPoint2.transform.position;

							posi.y = 15;
							posi.x -= 5;
							posi.z -= 5;
							Focus (posi);
						}
						break;
					case 30:
						if (!m_bChangingTuto)
						{
							m_bChangingTuto = true;
							m_pSpawnPoint2.GetComponent<SpawnManager>().salves[0].active = true;
							m_pSpawnPoint2.GetComponent<SpawnManager>().salves[0].StartSpawn();
							Wait (0.8f);
						}
						break;
					case 31:
						if (!m_bChangingTuto)
						{
							m_bChangingTuto = true;
							m_bChangingTuto = true;
							Vector3 posi = m_pPlayer.transform.position;
							posi.y = zoom;
							posi.x -= 5;
							posi.z -= 5;
							Focus (posi);
						}
						break;
					case 32:
						if (!m_bChangingTuto)
						{
							m_bChangingTuto = true;
							// Both groups go into m_pSalves; the phase only ends when every listed
							// group reports its spawned units dead.
							WaitEnemyKill(m_pSpawnPoint.GetComponent<SpawnManager>().salves[2]);
							WaitEnemyKill(m_pSpawnPoint2.GetComponent<SpawnManager>().salves[0]);
						}
						break;	
					case 33:
						if (!m_bChangingTuto)
						{
							m_bChangingTuto = true;
							// Enables the building-upgrade GUI and snapshots the first resource.
							// Update moves on at any drop below that snapshot, so spending the
							// resource on anything counts.
							Singleton<GUIManager>.Instance.GetComponent<GUIBuildingUpgrade>().enabled = true;
							CheckUpgradeBuilding();
						}
						break;
					case 34:
						if (!m_bChangingTuto)
						{
							m_bChangingTuto = true;
							HightLightGUI(120, 360, 70, 30);
						}
						break;
					case 35:
						if (!m_bChangingTuto)
						{
							m_bChangingTuto = true;
							// x is width minus 80 with a width of 85, so the rectangle runs 5
							// pixels past the right edge. On a 1920-wide screen it spans 1840 to
							// 1925.
							HightLightGUI(Screen.width - 80, Screen.height - 215, 85, 30);
							// Advances once GUITalentTree on the GUI manager becomes enabled.
							WaitGUIPowerClic();
						}
						break;
					case 36:
						if (!m_bChangingTuto)
						{
							m_bChangingTuto = true;
							m_pGUIManager.GetComponent<GUIUnitSkills>().enabled = true;
							// characteristics[1] is raised by 1000 before Leveling.Check is
							// called. CheckSkill then waits for any skill slot to hold a skill.
							m_pPlayer.GetComponent<MetaData>().characteristics[1] += 1000;
							m_pPlayer.GetComponent<Leveling>().Check();
							CheckSkill();
						}
						break;
					case 37:
						if (!m_bChangingTuto)
						{
							m_bChangingTuto = true;
							HightLightGUI(120, 360, 70, 30);
						}
						break;
					case 38:
						if (!m_bChangingTuto)
						{
							m_bChangingTuto = true;
							Vector3 posi = m_pSpawnPoint.transform.position;
							zoom = m_pMainCamera.transform.position.y;
							posi.y = 15;
							posi.x -= 5;
							posi.z -= 5;
							Focus (posi);
						}
						break;
					case 39:
						if (!m_bChangingTuto)
						{
							m_bChangingTuto = true;			
							m_pSpawnPoint.GetComponent<SpawnManager>().salves[2].active = false;
							m_pSpawnPoint.GetComponent<SpawnManager>().salves[3].active = true;
							m_pSpawnPoint.GetComponent<SpawnManager>().salves[3].StartSpawn();
							Wait (0.8f);
						}
						break;
					case 40:
						if (!m_bChangingTuto)
						{
							m_bChangingTuto = true;
							Vector3 posi = m_pPlayer.transform.position;
							posi.y = zoom;
							posi.x -= 5;
							posi.z -= 5;
							Focus (posi);
						}
						break;
					case 41:
						if (!m_bChangingTuto)
						{
							m_bChangingTuto = true;
							WaitEnemyKill(m_pSpawnPoint.GetComponent<SpawnManager>().salves[3]);
						}
						break;
					case 42:
						if (!m_bChangingTuto)
						{
							m_bChangingTuto = true;
							HightLightGUI(120, 360, 70, 30);
						}
						break;
					case 43:
						if (!m_bChangingTuto)
						{
							m_bChangingTuto = true;
							// Last scripted step. No later phase has setup.
							Application.LoadLevel("Level1");
						}
						break;
						
					}
				}
			}
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Each block polls one armed wait. When its condition holds, it clears its own flag before
		// calling NextPhase, so the next phase's setup can arm a flag again in the same frame.
		if (m_bFocusFinish)
		{
			m_bFocusFinish = false;
			// Focus completion reaches NextPhase through this flag, on the first Update after
			// iTween calls FocusFinish.
			NextPhase();
		}
		if (m_bWait)
		{
			// For example, Wait(0.8) at 60 fps reaches the delay after about 48 frames.
			// CameraMover then gets back the state Wait saved.
			m_iDelayTmp += Time.deltaTime;
			if (m_iDelayTmp >= m_iDelay)
			{
				m_bWait = false;
				m_pMainCamera.GetComponent<CameraMover>().enabled = m_bTmp;
				NextPhase();
			}
				
		}
		if (m_bCheckDeath)
		{
			// Unity's overloaded == makes a destroyed GameObject compare equal to null, so this
			// fires once the enemy has been destroyed.
			if (m_pEnemyToCheck == null)
			{
				m_bCheckDeath =  false;
				NextPhase();
			}
		}
		if (m_bWaitSpawn)
		{
			// Only salve 0 of the stored spawn point is watched.
			if (m_pSpawnManager.GetComponent<SpawnManager>().salves[0].__spawnedUnits.Count > 0)
			{
				m_bWaitSpawn =  false;
				NextPhase();
			}
		}
		if (m_bCheckBuildingCapture)
		{
			if (m_pBuildingCapture.GetComponent<BuildingsSystem>().captured)
			{
				m_bCheckBuildingCapture =  false;
				NextPhase();
			}
		}
		if (m_bCheckTuretCreate)
		{
			
			bool condition = true;
			
			// A zone with no children passes at once. Each child is expected to carry a
			// BuildingSystem. Null entries in m_pTuretPosition are skipped, and the first slot
			// without a turret ends both loops.
			for(int i = 0; i < m_pCheckTuret.transform.childCount; i++)
			{
				GameObject zone = m_pCheckTuret.transform.GetChild(i).gameObject;
				for(int j = 0; j < zone.GetComponent<BuildingSystem>().m_pTuretPosition.Length; j++)
				{
					GameObject tmp = zone.GetComponent<BuildingSystem>().m_pTuretPosition[j];
					if (tmp != null)
					{
						
						if (!tmp.GetComponent<BuildingPosition>().m_pTuret)
						{
							condition = false;
							break;
						}
					}	
				}
				if (!condition)	
					break;		
			}
			
			if (condition)
			{
				m_bCheckTuretCreate = false;
				NextPhase();
			}
		}
		if (m_bEndWave)
		{
			bool isEnd = true;
			// Every collected group must report AreSpawnedUnitsDead. The list is cleared
			// afterwards so the next WaitEnemyKill starts from an empty list.
			for(int i = 0; i < m_pSalves.Count; i++)
			{
				if(!m_pSalves[i].AreSpawnedUnitsDead())
				{
					isEnd = false;
					break;
				}

			}
			if (isEnd)
			{
				m_bEndWave = false;
				m_pSalves.Clear();
				NextPhase();
			}
		}
		if (m_bcheckPower)
		{
			bool isLvlPower = false;
			// Any slot holding a skill counts, including one filled before this phase began.
			for(int i = 0; i < m_pPlayer.GetComponent<Skills>().slots.Count; i++)
			{
				if (m_pPlayer.GetComponent<Skills>().slots[i].skill != null)
				{
					isLvlPower = true;
					break;
				}
			}
			if (isLvlPower)
			{
				m_bcheckPower = false;
				NextPhase();
			}

		}
		if (m_bWaitUpgradeBuilding)
		{		
			// The resource must be strictly lower than the snapshot; gaining resources keeps the
			// wait going.
			if (money > Singleton<GameManager>.Instance.resourceManagers[0].resources[0])
			{
				m_bWaitUpgradeBuilding = false;
				NextPhase();
			}
			
		}
		
		if (m_bhlGui)
		{		

			// With timeFlash at 0.5, the highlight shows for 0.5 s, hides for 0.5 s, and repeats.
			// The timer resets on each toggle.
			timeTmpFlash += (1 * Time.deltaTime);
			if (timeTmpFlash >= timeFlash)
			{
				if (invert)
				{
					invert = false;
				}
				else
				{
					invert = true;
				}
				timeTmpFlash = 0;
			} 

		}
		if (m_bWaitSelect)
		{
			// Scans the first selection list for the object passed to WaitSelectUnit.
			for(int i = 0; i < Singleton<GameManager>.Instance.selectionsUnits[0].Count; i++)
			{
				if (Singleton<GameManager>.Instance.selectionsUnits[0][i].gameObject == unitToCheck)
				{
					m_bWaitSelect = false;
					NextPhase();
				}
			}
		}
		if (m_bWaitTuretShopClick)
		{
			// Polls the component's enabled state on every frame rather than reacting to a click
			// event.
			if (Singleton<GUIManager>.Instance.GetComponent<GUITurretsShop>().enabled)
			{
				m_bWaitTuretShopClick = false;
				NextPhase();
			}
		}
		if (m_bWaitPowerClick)
		{
			if (Singleton<GUIManager>.Instance.GetComponent<GUITalentTree>().enabled)
			{
				m_bWaitPowerClick = false;
				NextPhase();
			}
		}
	}
	
	/// <summary>
	/// Immediate-mode GUI, called on each GUI event. It draws the current phase's label and, in
	/// phases that wait for the player to read, a Suite button whose click calls NextPhase. Phases
	/// with an empty case show nothing while a camera move, wait or check runs.
	/// </summary>
	public override void OnNGNGUI()
	{	
		// Font and size are written into the shared skin on every call.
		GUI.skin.textArea.fontSize = 18;
		GUI.skin.textArea.font = m_pTextureHighLight.font;

		if (m_bEnableTuto)
		{
	
			switch(m_iPhase)
			{
			case 1:
				GUI.Label(new Rect(0f, 80, 300f, 250f), "Bienvenu dans D.R.O.N.E. Nous allons vous apprendre rapidement à jouer.",
				          m_pTextureHighLight);
				if (GUI.Button(new Rect(120, 320, 70, 30), "Suite"))
				{
					NextPhase();
				}
				break;
			case 2:
				GUI.Label(new Rect(0f, 80, 300f, 250f), "Tout d’abord, le contrôle du héros.",
					m_pTextureHighLight);
				if (GUI.Button(new Rect(120, 320, 70, 30), "Suite"))
				{
					NextPhase();
				}
				break;
			case 3:

				break;
			case 4:

				break;
			case 5:
				
				break;
			case 6:

				break;
			case 7:
				GUI.Label(new Rect(0f, 80, 300f, 250f), "Sélectionnez votre héros (clic gauche / F1).",
				          m_pTextureHighLight);
        		break;
			case 8:
				GUI.Label(new Rect(0f, 80, 300f, 250f), "Cliquez (clic droit) sur l’ennemi pour vous en occuper vous-même.",
				          m_pTextureHighLight);
				break;
			case 9:
				GUI.Label(new Rect(0f, 80, 300f, 250f), "Passons maintenant à la pose des tourelles.",
				          m_pTextureHighLight);
				if (GUI.Button(new Rect(120, 320, 70, 30), "Suite"))
				{
					NextPhase();
				}
				break;
			case 10:

				break;
			case 11:
				break;
			case 12:

				break;
			case 13:

				break;
			case 14:
				GUI.Label(new Rect(0f, 80, 300f, 250f), "Ouvrez le Menu Tourelles en bas a droite.",
				          m_pTextureHighLight);
				break;
			case 15:

				
				GUI.Label(new Rect(0f, 120, 300f, 250f), "Construisez une tourelle dans l’emplacement libre.",
				          m_pTextureHighLight);
				break;
			case 16:
				GUI.Label(new Rect(0f, 120, 300f, 250f), "Appliquons ce que vous venez d’apprendre.",
				          m_pTextureHighLight);
				if (GUI.Button(new Rect(120, 360, 70, 30), "Suite"))
				{
					NextPhase();
				}
				break;
			case 17:
				break;
			case 18:


				break;
			case 19:

				break;
			case 20:

				break;
			case 21:

				GUI.Label(new Rect(0f, 120, 300f, 250f), "Les ennemis peuvent arriver de toutes les routes autour du quartier général.",
				          m_pTextureHighLight);
				if (GUI.Button(new Rect(120, 360, 70, 30), "Suite"))
				{
					NextPhase();
				}
				break;
			case 22:

				break;
			case 23:

				break;
			case 24:

				break;
			case 25:
				GUI.Label(new Rect(0f, 120, 300f, 250f), "Capturez le bâtiment auréolé de jaune pour étendre votre base (clic droit sur le bâtiment).",
				          m_pTextureHighLight);
				break;
			case 26:
				GUI.Label(new Rect(0f, 120, 300f, 250f), "Construisez des tourelles sur les nouveaux emplacements disponibles.",
				          m_pTextureHighLight);
				break;
			case 27:
				break;
			case 28:
				break;
			case 29:

				break;
			case 30:

				break;
			case 31:

				break;
			case 32:
				GUI.Label(new Rect(0f, 120, 300f, 250f), "Maintenant, repoussez l’attaque ennemie.",
				          m_pTextureHighLight);
				break;
			case 33:
				GUI.Label(new Rect(0f, 120, 300f, 250f), "Il est possible d’augmenter la puissance d’une tourelle en lui achetant des améliorations. (Clic gauche sur une tourelle deja existante)",
					m_pTextureHighLight);
				break;
			case 34:
				GUI.Label(new Rect(0f, 120, 300f, 250f), "Passons aux capacités spéciales du héros.",
					m_pTextureHighLight);
				if (GUI.Button(new Rect(120, 360, 70, 30), "Suite"))
				{
					NextPhase();
				}
				break;
			case 35:
				GUI.Label(new Rect(0f, 120, 300f, 250f), "Sélectionnez votre heros et ouvrez l'arbre de talent en cliquant en bas a droite.",
					m_pTextureHighLight);
				break;
			case 36:
				GUI.Label(new Rect(0f, 120, 300f, 250f), "Choisissez un pouvoir.",
					m_pTextureHighLight);
				break;
			case 37:
				GUI.Label(new Rect(0f, 120, 300f, 250f), "Clic gauche sur le pouvoir pour l'enclencher.",
					m_pTextureHighLight);
				if (GUI.Button(new Rect(120, 360, 70, 30), "Suite"))
				{
					NextPhase();
				}
				break;
			case 38:

				break;
			case 39:
				
				break;
			case 40:

				break;
			case 41:
				GUI.Label(new Rect(0f, 120, 300f, 250f), "Utilisez votre nouveau pouvoir sur l’ennemi qui arrive.",
					m_pTextureHighLight);
				break;
			case 42:
				GUI.Label(new Rect(0f, 120, 300f, 250f), "Voilà, vous connaissez maintenant les bases de D.R.O.N.E. Passons aux choses sérieuses.",
					m_pTextureHighLight);
				if (GUI.Button(new Rect(120, 360, 70, 30), "Suite"))
				{
					NextPhase();
				}
				break;
			case 43:

				break;
			}
		}
		// Drawn after the phase UI so it lies on top. invert hides it for every other flash
		// period.
		if (m_bhlGui && !invert)
			GUI.DrawTexture(new Rect(xHl, yHl, xS, yS), m_pHightLight);
	}
	
	/// <summary>
	/// Moves the main camera to vec over 1 second with linear easing via iTween, with CameraMover
	/// disabled meanwhile. iTween calls FocusFinish on this GameObject when the move completes.
	/// </summary>
	public void Focus(Vector3 vec)
	{
		m_bFocusFinish = false;
		
		m_bTmp = m_pMainCamera.GetComponent<CameraMover>().enabled;
		m_pMainCamera.GetComponent<CameraMover>().enabled = false;
		iTween.MoveTo(Camera.mainCamera.gameObject, iTween.Hash("position", vec, "time", 1f, "oncomplete", "FocusFinish",
		                                                        "onCompleteTarget", gameObject, "easetype", "linear"));
	}
	
	/// <summary>
	/// Restores camera control and raises the flag that Update turns into a NextPhase call.
	/// </summary>
	public void FocusFinish()
	{
		m_bFocusFinish = true;
		m_pMainCamera.GetComponent<CameraMover>().enabled = m_bTmp;
	}
	
	/// <summary>
	/// Starts a timer that Update advances by Time.deltaTime. Camera control stays off until the
	/// timer expires.
	/// </summary>
	public void Wait(float sec)
	{
		m_iDelay = sec;
		m_iDelayTmp = 0;
		m_bWait = true;
		m_bTmp = m_pMainCamera.GetComponent<CameraMover>().enabled;
		m_pMainCamera.GetComponent<CameraMover>().enabled = false;
	}
	
	/// <summary>
	/// Update advances once this object compares equal to null.
	/// </summary>
	public void CheckDeath(GameObject unit)
	{
		m_pEnemyToCheck = unit;
		m_bCheckDeath = true;
	}
	
	public void WaitUnitSpawn(GameObject spawnManager)
	{
		m_pSpawnManager = spawnManager;
		m_bWaitSpawn = true;

	}
	
	public void CheckCapture(GameObject zone)
	{
		m_pBuildingCapture = zone;
		m_bCheckBuildingCapture = true;
	}
	
	public void CheckTuretCreate(GameObject zone)
	{
		m_pCheckTuret = zone;
		m_bCheckTuretCreate = true;
	}
	
	/// <summary>
	/// Adds to the list rather than replacing it, so one phase can wait on several groups.
	/// </summary>
	public void WaitEnemyKill(SpawnManager.GroupUnits salve)
	{
		m_pSalves.Add(salve);
		m_bEndWave = true;
	}
	
	public void CheckSkill()
	{
		m_bcheckPower = true;
	}
	
	public void CheckUpgradeBuilding()
	{
		m_bWaitUpgradeBuilding = true;
		// Snapshot that Update compares against. Only a later drop below it advances the phase.
		money = Singleton<GameManager>.Instance.resourceManagers[0].resources[0];
	}
	
	public void WaitSelectUnit(GameObject unit)
	{
		unitToCheck = unit;
		m_bWaitSelect = true;
	}
	
	/// <summary>
	/// Stores the rectangle in GUI coordinates, restarts the flash cycle in its visible state, and
	/// turns the highlight on until the next NextPhase clears it.
	/// </summary>
	public void HightLightGUI(float x, float y, float sizeX, float SizeY)
	{
		xHl = x;
		yHl = y;
		xS = sizeX;
		yS = SizeY;
		m_bhlGui = true;
		timeTmpFlash = 0;
		invert = false;
	}

	public void WaitGUITuretClic()
	{
		m_bWaitTuretShopClick = true;
	}

	public void WaitGUIPowerClic()
	{
		m_bWaitPowerClick = true;
	}
}
