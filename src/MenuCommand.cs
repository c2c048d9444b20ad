/*
 * Opens the assigned menu only while the scene's main menu shows no current menu.
 */
using WelreNo;
using UnityEngine;

public class MenuCommand : ShortcutCommand
{
	public GUIComponent menu;

	public override void OnCommand()
	{
		GUIMainMenu mainMenu = FindObjectOfType(typeof(GUIMainMenu)) as GUIMainMenu;
		if (mainMenu.currentMenu == null)
		{
			GUIMainMenu.ChangeMenu(menu, false);
		}
	}
}
