using UnityEngine;
using WelreNo;

[RequireComponent(typeof(SpawnManager))]
public class MinimapWarnOnSpawn : MonoBehaviour 
{
	public GUIMinimap minimap;
	public Camera cameraMinimap;
	public AudioClipModel audioWarn;
	public GUIMinimap.WarnSpawn minimapWarn;

	private SpawnManager sm;

	private void Start() 
	{
		this.sm = GetComponent<SpawnManager>();
		sm.hooks.onSpawnDelegate += OnStartSpawn;
	}

	private void OnStartSpawn(SpawnManager u) 
	{
		// Flip y to match minimap coordinates, as in the defend warning.
		Vector3 pos = cameraMinimap.WorldToViewportPoint(transform.position);
		// A fresh copy per spawn, so several warnings can run at once without sharing a countdown.
		GUIMinimap.WarnSpawn warnSpawn = minimapWarn.Copy();
		warnSpawn.timeRemaining = 1.0f;
		warnSpawn.position = new Vector2(pos.x, 1.0f - pos.y);
		minimap.feedbacks.Add(warnSpawn);
		AudioPool.Instance.Play(Camera.mainCamera.transform, audioWarn);
	}
}
