/*
 * Subscribes to the global wave-end hook while alive. When the ended wave equals spawnCount, it
 * raises the win hook after delay seconds and leaves only victoryComponent enabled.
 */
using WelreNo;
using UnityEngine;

public class WinHook : MonoBehaviour
{
	public GUIComponent victoryComponent;
	[Tooltip("Win game if this wave is ended.")]public byte spawnCountTooltip;
	public int spawnCount;
	public float delay;

	void Awake()
	{
		GlobalHooks.onWaveEndDelegate += OnWaveEnd;
	}

	void OnDestroy()
	{
		GlobalHooks.onWaveEndDelegate -= OnWaveEnd;
	}

	void OnWaveEnd(int i)
	{
		if (i == spawnCount)
			Invoke("Win", delay);
	}

	void Win()
	{
		GlobalHooks.OnWin();
		Debug.Log("END GAME !!!!!!");
		Singleton<GUIManager>.Instance.DisableComponentsExcept(victoryComponent);
	}
}
