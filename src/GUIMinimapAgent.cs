/*
 * Shows a unit on the minimap through one Icon entry. The entry is added to the minimap's icon
 * list when the unit comes alive and removed before it dies. While the unit is in the first
 * selection group, the entry shows the selected texture.
 */
using UnityEngine;

using WelreNo;

[RequireComponent(typeof(Unit))]
public class GUIMinimapAgent : MonoBehaviour
{	
	public Texture2D			normalIcon;
	public Texture2D			selectedIcon;

	GameManager					gm;

	Unit						u;

	GUIMinimap					minimap;

	public GUIMinimap.Icon		element			{get; private set;}
	
	void Awake()
	{
		// Without a normal icon, the unit gets no entry and registers no unit hooks.
		if (normalIcon == null)
			return;

		u = GetComponent<Unit>();
		gm = Singleton<GameManager>.Instance;

		u.hooks.onAliveDelegate += OnUnitAlive;
		u.hooks.onPreDeathDelegate += OnUnitDeath;

		minimap = Singleton<GUIManager>.Instance.GetComponent<GUIMinimap>();

		element = new GUIMinimap.Icon();
		element.gameObject = gameObject;
		element.icon = normalIcon;

		if (selectedIcon != null)
			GlobalHooks.onSelectionDelegate += OnSelection;
	}

	void OnDestroy()
	{
		GlobalHooks.onSelectionDelegate -= OnSelection;
	}

	void OnUnitAlive(Unit u)
	{
		minimap.icons.Add(element);
	}

	void OnUnitDeath(Unit u)
	{
		for (int i = 0; i < minimap.icons.Count; ++i)
		{
			if (minimap.icons[i].gameObject == u.gameObject)
			{
				minimap.icons.RemoveAt(i);
				break;
			}
		}
	}

	void OnSelection()
	{
		// The icon is reset first, so a unit dropped from the selection goes back to the normal
		// texture.
		element.icon = normalIcon;

		foreach (var unit in gm.selectionsUnits[0])
		{
			if (unit == u)
			{
				element.icon = selectedIcon;
				break;
			}
		}
	}
}
