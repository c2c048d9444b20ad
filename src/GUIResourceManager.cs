/*
 * Draws the first resource amount of one resource manager, picked by index in Awake, as a
 * horizontally centred label with that resource's icon, sized to its content at an 11-point font
 * before the skin's size is restored.
 */
using UnityEngine;

using WelreNo;

public class GUIResourceManager : GUIComponent
{
	[ResourceManagerConnector]
	public int			resourceManager;

	public GUIPlacer	position;

	GameManager			gm;

	Rect				rect;
	GUIContent			content;

	ResourceManager		rm;

	void Reset()
	{
		position = new GUIPlacer("Resource Manager");
	}

	void Awake()
	{
		gm = Singleton<GameManager>.Instance;
		content = new GUIContent();

		rm = gm.resourceManagers[resourceManager];
	}

	public override void OnNGNGUI()
	{
		position.ProcessLoopData(rm.resources.Length, ref rect);
		
		int base_font = GUI.skin.label.fontSize;
		GUI.skin.label.fontSize = 11;

		// The cast drops fractions, e.g. 12.9 shows as 12.
		content.text = ((int)rm.resources[0]).ToString();
		content.image = gm.resources[0].icon;

		float mini = 0.0f;
		float maxi = 0.0f;
		GUI.skin.label.CalcMinMaxWidth(content, out mini, out maxi);
		rect.width = maxi;

		rect.x = (Screen.width - rect.width) * 0.5f;

		GUI.Label(rect, content);
		
		GUI.skin.label.fontSize = base_font;
	}
}
