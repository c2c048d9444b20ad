/*
 * Each time the unit defends, a one-second pulse styled from the template is added to the minimap
 * at the unit's viewport position, with y flipped. Two warning sounds play only after a quiet
 * spell.
 */
using UnityEngine;
using WelreNo;

[RequireComponent(typeof(Unit))]
public class MinimapWarnOnDefend : MonoBehaviour 
{
	public GUIMinimap minimap;
	public Camera cameraMinimap;
	public AudioClipModel audioWarn;
	public AudioClipModel audioWarn2;
	public float idleTimeBeforeNextWarn;

	public GUIMinimap.WarnSpawn minimapWarn;
	private Unit unit;
	private float lastAttack;
		
	private void Start() 
	{
		this.unit = GetComponent<Unit>();
		unit.hooks.onDefendDelegate += OnDefend;
	}
	
	private void OnDefend(Unit u) 
	{
		GUIMinimap.WarnSpawn warnSpawn = new GUIMinimap.WarnSpawn();
		Vector3 pos = cameraMinimap.WorldToViewportPoint(transform.position);
		warnSpawn.timeRemaining = 1.0f;
		warnSpawn.position = new Vector2(pos.x, 1.0f - pos.y);
		warnSpawn.scale = minimapWarn.scale;
		warnSpawn.speedScale = minimapWarn.speedScale;
		warnSpawn.maxSize = minimapWarn.maxSize;
		warnSpawn.texture = minimapWarn.texture;
		warnSpawn.circle = minimapWarn.circle;
		warnSpawn.maxRepeat = minimapWarn.maxRepeat;
		warnSpawn.maxSize = minimapWarn.maxSize;
		minimap.feedbacks.Add(warnSpawn);
		
		// lastAttack is refreshed on every hit, so steady attacks stay silent: with idle 5 and
		// hits at 10, 13 and 20, sounds play at 10 and 20 only.
		if (GameManager.time - lastAttack > idleTimeBeforeNextWarn)
		{
			AudioPool.Instance.Play(Camera.main.transform, audioWarn);
			AudioPool.Instance.Play(Camera.main.transform, audioWarn2);
		}
			
		lastAttack = GameManager.time;
	}
}
