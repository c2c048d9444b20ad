using UnityEngine;
using WelreNo;

/// <summary>
/// GUI Component: In Game
/// <para>Display menus during the game.</para>
/// <para>[WelreNo specific (since v1.1)]</para>
/// </summary>
public class GUIInGame : GUIComponent
{
    /// <summary>
    /// Set up the common placement parameters for the GUI Components
    /// </summary>
    public GUIPlacer position;
    /// <summary>
    /// Options GUI component: Child
    /// </summary>
    public GUIComponent options;

    private Rect rect;

    /// <summary>
    /// Undocumented function
    /// </summary>
    private void Reset()
    {
        position = new GUIPlacer("In Game");
    }

    /// <summary>
    /// Undocumented function derived from MonoBehaviour
    /// </summary>
    public override void OnNGNGUI()
    {
        position.ProcessLoopData(3, ref rect);

        // The menu pauses both game time and Unity time every call while it is displayed.
        Singleton<GameManager>.Instance.timeScale = 0;
        Time.timeScale = 0;

        if (GUI.Button(rect, "Resume") ||
            (Event.current.keyCode == KeyCode.Escape && Event.current.type == EventType.KeyUp))
        {
            //Sometimes, KeyUp and KeyDown is triggered the same time
            //I need to recheck for enabled here, because of the early unrequested
            //I tryed all the combinations, but it seems like this is working.
            if (enabled)
            {
                Time.timeScale = 1;
                Singleton<GameManager>.Instance.timeScale = 1;
                GUIMainMenu.ChangeMenu(null, false);
                Event.current.Use();
            }
        }

        rect.x += position.xLoop;
        rect.y += position.yLoop;

        if (GUI.Button(rect, "Options"))
        {
            GUIMainMenu.ChangeMenu(options, false);
            Event.current.Use();
        }

        rect.x += position.xLoop;
        rect.y += position.yLoop;

        if (GUI.Button(rect, "Main Menu"))
        {
            // Time is restored before loading so the main menu does not start paused.
            Singleton<GameManager>.Instance.timeScale = 1;
            Time.timeScale = 1;
            enabled = false;
            Application.LoadLevel("MainMenu");
        }
    }
}
