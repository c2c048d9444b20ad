/*
 * Starts turret placement for the turret at index turretId when the player can afford it, and
 * plays a selection sound first.
 */
using WelreNo;
using UnityEngine;

public class CreateTurretCommand : ShortcutCommand
{

	public int turretId;
	private GameManager gm;
	private GUIManager guim;

	public CreateTurretCommand() : base()
	{
	}

	void Awake()
	{
		gm = Singleton<GameManager>.Instance;
		guim = Singleton<GUIManager>.Instance;
	}

	public override void OnCommand()
	{
		if (turretId < gm.turrets.Length)
		{
			float money = gm.resourceManagers[gm.playerResourceManagerConnector].resources[0];
			GameManager.Turret turret = gm.turrets[turretId];
			// This only compares resources[0] with the cost; nothing is spent here.
			if (money >= turret.cost)
			{
				gm.audioSources.selectionTurret.Play();
				guim.AddInputContext(new CreateTurretContext { turret = turret });
			}

		}

	}

}
