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
		minimapWarn.timeRemaining = 1.0f;
		minimapWarn.position = new Vector2(pos.x, 1.0f - pos.y);
		// The same minimapWarn instance is added on every spawn, so each spawn resets its timer
		// and position.
		minimap.feedbacks.Add(minimapWarn);
		AudioPool.Instance.Play(Camera.mainCamera.transform, audioWarn);
	}
}
