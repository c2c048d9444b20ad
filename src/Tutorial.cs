/*
 * Draws the game's immediate-mode GUI screens: in-game defeat and victory panels, a headquarters
 * health display, shortcut key labels, credits, a mission loading screen, the main menu with its
 * animated background, and encyclopedia pages. Each class is a GUIComponent whose OnNGNGUI
 * override redraws its widgets on every GUI pass. Layout comes from GUIPlacer fields:
 * ProcessLoopData fills a per-component Rect, and xLoop/yLoop give the step between repeated
 * items. Because each component reuses one Rect field, the order of assignments within a pass
 * matters. Menus switch through GUIMainMenu.ChangeMenu, and the enemy detail page reads the entry
 * its list page stored in a static field.
 */
using UnityEngine;
using System.Collections.Generic;
using WelreNo;

/// <summary>
/// Full-screen defeat panel with a black backdrop, a title, an image, then restart and main-menu
/// buttons; the game's time stays frozen while it is drawn.
/// </summary>
public class GUIInGameDefeat : GUIComponent
{
	/// <summary>
	/// Placement of the two buttons; the second is offset from the first by xLoop/yLoop.
	/// </summary>
	public GUIPlacer position;
	public GUIPlacer defeatPosition;
	
	/// <summary>
	/// Scratch rectangle shared by every widget; each step overwrites only the fields it needs, so
	/// y can carry over from an earlier step.
	/// </summary>
	private Rect rect;
	private Texture2D blackBackground;
	
	/// <summary>
	/// Unity calls Reset in the editor when the component is added or reset; it gives the placers
	/// their default labels.
	/// </summary>
	private void Reset()
	{
		this.position = new GUIPlacer("In Game Defeat");
		this.defeatPosition = new GUIPlacer("Image");
	}
	
	private void Awake()
	{
		// A 1x1 black texture that DrawTexture stretches over the whole screen.
		blackBackground = new Texture2D(1, 1);
        Utility.DrawSquare(blackBackground, 0, 0, 1, 1, Color.black);
	}

    public override void OnNGNGUI()
    {
		// black screen
		rect.x = 0;
		rect.y = 0;
		rect.width = Screen.width;
		rect.height = Screen.height;
		GUI.DrawTexture(rect, blackBackground);

		// defeat
		rect.width = 0.4f * Screen.width;
		rect.height = 80;
		rect.x = (Screen.width - rect.width) * 0.5f;
		GUI.Label(rect, "Défaite", GUI.skin.FindStyle("H1"));
		
		// ProcessLoopData replaces rect with the image placement.
		defeatPosition.ProcessLoopData(1, ref rect);
		GUI.DrawTexture(rect, GameManager.Instance.graphics.defeatImage);
		
		// Laid out for two items, the two buttons below.
		position.ProcessLoopData(2, ref rect);
        // Both time scales are set to zero on every pass, so play stays paused for as long as this
        // panel is enabled; each button restores 1 before leaving.
        GameManager.Instance.timeScale = 0;
        Time.timeScale = 0;
        if (GUI.Button(rect, "Recommencer"))
        {
            // Time.timeScale is global and loading a scene does not reset it, so it must be
            // restored before the reload.
            GameManager.Instance.timeScale = 1f;
            Time.timeScale = 1f;
            this.enabled = false;
            Application.LoadLevel(Application.loadedLevel);
            // Marks the click as consumed, so later controls in the same pass do not react to it.
            Event.current.Use();
        }

        // Steps to the second button's position.
        rect.x += position.xLoop;
        rect.y += position.yLoop;
        if (GUI.Button(rect, "Main Menu"))
        {
            GameManager.Instance.timeScale = 1f;
            Time.timeScale = 1f;
            this.enabled = false;
            Application.LoadLevel("MainMenu");
        }
    }
}

/// <summary>
/// Works the same way as the defeat panel, but shows the victory image and its first button loads
/// the scene named by nextLevel.
/// </summary>
public class GUIInGameVictory : GUIComponent
{
	public GUIPlacer position;
	public GUIPlacer victoryPosition;
	/// <summary>
	/// Scene name passed to Application.LoadLevel by the first button; it is set in the inspector.
	/// </summary>
	public string nextLevel;
	
	private Rect rect;
	private Texture2D blackBackground;
	
	private void Reset()
	{
		this.position = new GUIPlacer("In Game Victory");
		this.victoryPosition = new GUIPlacer("Image");
	}
	
	private void Awake()
	{
		blackBackground = new Texture2D(1, 1);
        Utility.DrawSquare(blackBackground, 0, 0, 1, 1, Color.black);
	}

    public override void OnNGNGUI()
    {
		// black screen
		rect.x = 0;
		rect.y = 0;
		rect.width = Screen.width;
		rect.height = Screen.height;
		GUI.DrawTexture(rect, blackBackground);

		// victory
		rect.width = 0.4f * Screen.width;
		rect.height = 80;
		rect.x = (Screen.width - rect.width) * 0.5f;
		GUI.Label(rect, "Victoire", GUI.skin.FindStyle("H1"));
		
		victoryPosition.ProcessLoopData(1, ref rect);
		GUI.DrawTexture(rect, GameManager.Instance.graphics.victoryImage);

		position.ProcessLoopData(2, ref rect);
        GameManager.Instance.timeScale = 0;
        Time.timeScale = 0;
        if (GUI.Button(rect, "Niveau Suivant"))
        {
            GameManager.Instance.timeScale = 1f;
            Time.timeScale = 1f;
            this.enabled = false;
            Application.LoadLevel(nextLevel);
            Event.current.Use();
        }

        rect.x += position.xLoop;
        rect.y += position.yLoop;
        if (GUI.Button(rect, "Main Menu"))
        {
            GameManager.Instance.timeScale = 1f;
            Time.timeScale = 1f;
            this.enabled = false;
            Application.LoadLevel("MainMenu");
        }
    }
}

/// <summary>
/// Shows the headquarters' health as a wireframe tinted by damage, plus a bar whose width and
/// colour follow the first points quantifier of the headquarters unit. The bar flashes when the
/// unit defends.
/// </summary>
public class GUIQG : GUIComponent
{
    public GUIPlacer hqPosition;
    public GUIPlacer pqPosition;
    /// <summary>
    /// from is the tint at full health. Awake turns to into the difference between the two colours.
    /// </summary>
    public Color from;
    public Color to;
    
    private GameManager gm;
    private Rect rect;
    private Unit u;
    private PointsQuantifier pqHQ;
    private Texture2D PQBackground;

    /// <summary>
    /// This value is added to the bar colour: white while a flash is on, black (which adds nothing)
    /// otherwise.
    /// </summary>
    private Color blinkColor;
    /// <summary>
    /// Blink cycles left; 0 means no blink coroutine is running.
    /// </summary>
    private int i;
	
	private void Reset()
	{
		this.hqPosition = new GUIPlacer("QG");
		this.pqPosition = new GUIPlacer("PQ");
	}
	
	private void Awake()
	{
        gm = GameManager.Instance;
        // The bar placement is computed once here so the bar texture can match the placer's
        // absolute pixel size.
        pqPosition.ProcessLoopData(1, ref rect);
        PQBackground = new Texture2D((int)pqPosition.absoluteWidth, (int)pqPosition.absoluteHeight);
		
		this.u = GameManager.Instance.headQuarter;
		// OnDefend runs whenever the headquarters unit's defend hook fires.
		this.u.hooks.onDefendDelegate += OnDefend;
		
		// After this, to holds to - from, so from + to * t blends from the full-health colour (t =
		// 0) to the original to colour (t = 1).
		this.to -= from;

        // Only the first quantifier is used; the break stops after one.
        foreach (PointsQuantifier pq in u.defendHandler.pointsQuantifiers)
        {
            this.pqHQ = pq;
            break;
        }
    }

    public override void OnNGNGUI()
    {
        float quantity;
        // quantity is the health fraction, capped at 1. The cast forces floating division: a value
        // of 30 out of 120 gives 0.25.
        if (pqHQ.value >= pqHQ.maxValue)
        {
            quantity = 1;
        }
        else
        {
            quantity = pqHQ.value / (float)pqHQ.maxValue;
        }
        hqPosition.ProcessLoopData(1, ref rect);
        Color bkc = GUI.color;
        // Tint blends by the damage taken; with quantity 0.25 the colour is from plus 0.75 of the
        // difference.
        GUI.color = from + to * (1 - quantity);
        GUI.DrawTexture(rect, gm.graphics.headQuarterHalfWireframe);
        GUI.color = bkc;

        pqPosition.ProcessLoopData(1, ref rect);
        // The bar shrinks with health; at full health it uses the absolute width directly.
        if (quantity != 1)
        {
            rect.width = quantity * rect.width;
        }
        else
        {
            rect.width = pqPosition.absoluteWidth;
        }

        Color color;
        // Up to 0.2 the bar is red, up to 0.8 yellow, and green above that, each scaled by
        // quantity. At 0.5 the colour is yellow (1, 0.92, 0.016) times 0.5, giving (0.5, 0.46,
        // 0.008). A negative quantity fails the first test and falls into the yellow band.
        if (0 <= quantity && quantity <= 0.2f)
            color = Color.red * quantity;
        else if (quantity <= 0.8f)
            color = Color.yellow * quantity;
        else
            color = Color.green * quantity;

        // The blink colour is added on top. Alpha is then forced back to 1 because the
        // multiplication above also scaled it.
        color += blinkColor;
        color.a = 1;

        // The texture is refilled only when its first pixel differs from the wanted colour, so a
        // steady colour is not repainted on every pass.
        if (PQBackground.GetPixel(0, 0) != color)
        {
            Utility.DrawSquare(PQBackground, 0, 0, PQBackground.width, PQBackground.height, color);
        }

        GUI.DrawTexture(rect, PQBackground);
        // The frame image is drawn at full width over the partial bar.
        rect.width = pqPosition.absoluteWidth;
        GUI.DrawTexture(rect, gm.graphics.backgroundPQ);
    }
    
    /// <summary>
    /// Each hit resets the count to 10. A coroutine is started only when none is running, so
    /// repeated hits extend the flashing instead of stacking coroutines.
    /// </summary>
    private void OnDefend(Unit u)
    {
        if (i == 0)
        {
            i = 10;
            StartCoroutine(BlinkColored());
        }
        else
        {
            i = 10;
        }
    }

    /// <summary>
    /// Each cycle takes 0.4 s, so 10 cycles flash for 4 s. WaitForSeconds follows Time.timeScale,
    /// so blinking stalls while an end panel holds it at zero.
    /// </summary>
    private System.Collections.IEnumerator BlinkColored()
    {
        while (i > 0)
        {
            blinkColor = Color.white;
            yield return new WaitForSeconds(0.2f);
            blinkColor = Color.black;
            yield return new WaitForSeconds(0.2f);
            i--;
        }
        // Ends on black so the bar returns to its plain colour.
        blinkColor = Color.black;
    }
}

/// <summary>
/// Draws each shortcut command's key name in a small box at a fixed screen spot.
/// </summary>
public class GUISelectionHeroes : GUIComponent
{
    [System.Serializable]
    public class GUIShortcut
    {
        public ShortcutCommand command;
        public Vector2 position;
        /// <summary>
        /// When null, the label is always shown; otherwise it is shown only while that component is
        /// enabled.
        /// </summary>
        public GUIComponent require;
    }

    public GUIShortcut[] shortcuts;
    
    private Rect rect;
	
	private void Awake()
	{
        // Positions are given as screen fractions and converted to pixels once; (0.5, 0.1) on a
        // 1280x720 screen becomes (640, 72).
        foreach (GUIShortcut s in shortcuts)
        {
            s.position.x *= Screen.width;
            s.position.y *= Screen.height;
        }

        rect.width = 18;
        rect.height = 18;
    }

    public override void OnNGNGUI()
    {
        // The shared skin's box font is shrunk to 9 for the labels and restored after the loop, so
        // other components keep their size.
        int bkfs = GUI.skin.box.fontSize;
        GUI.skin.box.fontSize = 9;
        foreach (GUIShortcut s in shortcuts)
        {
            if (s.require == null || s.require.enabled == true)
            {
                rect.x = s.position.x;
                rect.y = s.position.y;
                GUI.Label(rect, s.command.keycode.ToString(), GUI.skin.box);
            }
        }
        GUI.skin.box.fontSize = bkfs;
    }
}

/// <summary>
/// Same as GUISelectionHeroes, except the labels are drawn with the skin's "Shortcut" style.
/// </summary>
public class GUIShortcutsOnScreen : GUIComponent
{
    [System.Serializable]
    public class GUIShortcut
    {
        public ShortcutCommand command;
        public Vector2 position;
        public GUIComponent require;
    }

    public GUIShortcut[] shortcuts;
    
    private Rect rect;
	
	private void Awake()
	{
        foreach (GUIShortcut s in shortcuts)
        {
            s.position.x *= Screen.width;
            s.position.y *= Screen.height;
        }

        rect.width = 18;
        rect.height = 18;
    }

    public override void OnNGNGUI()
    {
        int bkfs = GUI.skin.box.fontSize;
        GUI.skin.box.fontSize = 9;
        foreach (GUIShortcut s in shortcuts)
        {
            if (s.require == null || s.require.enabled == true)
            {
                rect.x = s.position.x;
                rect.y = s.position.y;
                GUI.Label(rect, s.command.keycode.ToString(), GUI.skin.FindStyle("Shortcut"));
            }
        }
        GUI.skin.box.fontSize = bkfs;
    }
}

/// <summary>
/// Lays out students in a grid of pitch columns, each showing a name strip above the artwork.
/// </summary>
public class GUICredits : GUIComponent
{
    [System.Serializable]
    public class Student
    {
        public string name;
        public Texture2D artwork;
        public TextAsset description;
    }

    public GUIPlacer position;
    public GUIComponent parent;
    public GUIComponent studentDetails;

    public Student[] students;
    public int pitch;
    public static Student selectedStudent;
    private Rect rect;

    private void Reset()
    {
        this.position = new GUIPlacer("Crédits");
    }

    public override void OnNGNGUI()
    {
        // The placer's height becomes the artwork height and row step, and its x is where each row
        // starts.
        position.ProcessLoopData(pitch, ref rect);
        float buttonHeight = rect.height;
        float loopStartBackgroundX = rect.x;
        int i = 0;
        rect.height = rect.width;
        foreach(Student s in students)
        {
            TextAnchor ba = GUI.skin.label.alignment;
            GUI.skin.label.alignment = TextAnchor.MiddleCenter;
            // The name takes a 20 px strip; the artwork goes below it, then y moves back up so the
            // next cell shares the row's top.
            rect.height = 20;
            GUI.Label(rect, s.name);
            GUI.skin.label.alignment = ba;

            rect.y += rect.height;
            rect.height = buttonHeight;

            GUI.DrawTexture(rect, s.artwork);
            rect.y -= 20;
            rect.x += position.xLoop;
            ++i;
            // After pitch entries, x returns to the row start and y drops by the artwork height
            // plus the strip; with pitch 3, the fourth student starts the second row.
            if (i == pitch)
            {
                rect.x = loopStartBackgroundX;
                rect.y += buttonHeight + 20;
                i = 0;
            }
        }
    }
}

/// <summary>
/// Quits the application on its first GUI pass once enabled; in the editor Application.Quit has no
/// effect.
/// </summary>
public class GUIExit : GUIComponent
{
	public override void OnNGNGUI()
	{
		Application.Quit();
	}
}

/// <summary>
/// Mission briefing screen. LoadLevel starts loading the scene in the background but keeps it
/// inactive. The Start button appears once loading reaches 90%; pressing it plays a clip and then
/// lets the scene activate.
/// </summary>
public class GUILoadLevel : GUIComponent
{
	[System.Serializable]
	public class Level
	{
		public Texture2D artwork;
		public int buildSceneIndex;
		public int level;
		public string nameLevel;
		public string briefing;
		public bool enable;
		public bool visible;
	}
	
	private Texture2D blackBackground;
	private Rect rect;
	
	public GUIPlacer levelPosition;
	public GUIPlacer startButtonPosition;
	public GUIPlacer contentPosition;
	
	public Level[] levels;

	public AudioSource startSource;

	/// <summary>
	/// Index into levels, not a build index; until LoadLevel runs it is 0, so the first entry's
	/// content is shown.
	/// </summary>
	public int levelToLoad
	{
		get;
		private set;
	}
	private AsyncOperation async;

	private void Reset()
	{
		this.levelPosition = new GUIPlacer("Level");
		this.startButtonPosition = new GUIPlacer("Start Button");
		this.contentPosition = new GUIPlacer("Content");
	}
	
	private void Awake()
	{
		blackBackground = new Texture2D(1, 1);
		WelreNo.Utility.DrawSquare(blackBackground, 0, 0, 1, 1, Color.black);
	}
	
	/// <summary>
	/// Must be started as a coroutine. Until then async is null and the button reads
	/// "Initializing".
	/// </summary>
	public System.Collections.IEnumerator LoadLevel(int level)
	{
		this.levelToLoad = level;
		async = Application.LoadLevelAsync(levels[level].buildSceneIndex);
		// With activation held back, Unity stops progress at 0.9 and isDone stays false, which is
		// why the ready test also accepts progress >= 0.9.
		async.allowSceneActivation = false;
		// This does not finish until activation is allowed.
		yield return async;
	}
	
	public override void OnNGNGUI()
	{
		// black screen
		rect.x = 0;
		rect.y = 0;
		rect.width = Screen.width;
		rect.height = Screen.height;
		GUI.DrawTexture(rect, blackBackground);
		
		levelPosition.ProcessLoopData(1, ref rect);
		GUI.Label(rect, "Mission " + levelToLoad, GUI.skin.FindStyle("TitleEncyclopedia"));

		startButtonPosition.ProcessLoopData(1, ref rect);
		if (async == null)
		{
			GUI.Button(rect, "Initializing");
		}
		else if (async.isDone || async.progress >= 0.9f)
		{
			// While the start clip plays, "GO" is drawn in place of the Start button.
			if (this.IsInvoking("PlayClipThenLoad"))
			{
				GUI.Button(rect, "GO");
			}
			else if (GUI.Button(rect, "Start"))
			{
				startSource.Play();
				// Invoke calls PlayClipThenLoad after the clip's length. Meanwhile IsInvoking is
				// true, so "GO" replaces the button and it cannot be pressed again.
				this.Invoke("PlayClipThenLoad", startSource.clip.length);
			}
		}
		else
		{
            // Shows whole percent; a progress of 0.45 reads "Loading... 45%".
            GUI.Button(rect, "Loading... " + (int)(async.progress * 100) + "%");
		}
		
		// The name gets 50 px, then the artwork starts 15 px lower at a 16:9 height (640 wide
		// gives 360). The briefing starts 15 px above the artwork's bottom edge.
		contentPosition.ProcessLoopData(1, ref rect);
		rect.height = 50;
		GUI.Label(rect, levels[levelToLoad].nameLevel);
		rect.y += rect.height + 15;
		rect.height = rect.width * 9f / 16f;
		GUI.DrawTexture(rect, levels[levelToLoad].artwork);
		rect.y += rect.height - 15;
		GUI.Label(rect, levels[levelToLoad].briefing);
	}
	
	/// <summary>
	/// Letting the scene activate completes the background load and switches scenes.
	/// </summary>
	private void PlayClipThenLoad()
	{
		async.allowSceneActivation = true;
	}
}

/// <summary>
/// Main menu: one button per Menu entry in a column. Clicking an entry enables its component;
/// hovering draws a highlight and plays a sound once per hover.
/// </summary>
public class GUIMainMenu : GUIComponent
{
	[System.Serializable]
	public class Menu
	{
		public Texture2D backgroundLeftMenu;
		public string name;
		public GUIComponent menu;
	}

	/// <summary>
	/// The component enabled by the last _ChangeMenu call.
	/// </summary>
	public GUIComponent currentMenu
	{
		get;
		private set;
	}

	public GUIPlacer position;
	public Menu[] menus;
	public Vector2 offsetHoverButton;
	private GameManager gm;
	private Rect rect;
	/// <summary>
	/// Remembers that the hover sound already played, so it plays once per hover rather than on
	/// every pass.
	/// </summary>
	private bool playingHover;
	public static AudioSource hoverSource;

	private void Reset()
	{
		position = new GUIPlacer("Main Menu");
	}
	
	private void Awake()
	{
		gm = GameManager.Instance;

        hoverSource = gm.audioSources.hoverMenu;

        // Deletes the stored "nextLevel" preference whenever the menu wakes.
        PlayerPrefs.DeleteKey("nextLevel");
        PlayerPrefs.Save();
    }
	
	public override void OnNGNGUI()
	{
		bool inside = false;
		position.ProcessLoopData(menus.Length, ref rect);
		foreach (Menu m in menus)
		{
			// The "0" tooltip serves as a hover marker: GUI.tooltip turns non-empty right after a
			// hovered button with a tooltip. Clearing it below lets the next button be tested on
			// its own.
			if (GUI.Button(rect, new GUIContent(m.name, "0")))
			{
				_ChangeMenu(m.menu, true);
			}
			if (GUI.tooltip != string.Empty)
			{
				// The sound plays only when no button was hovered in this pass or before.
				if (!inside && !playingHover)
					gm.audioSources.hoverMenu.Play();
				inside = true;
				playingHover = true;
				GUI.tooltip = string.Empty;
				// The highlight is drawn at an offset, and the offset is undone so the loop step
				// stays aligned.
				rect.x += offsetHoverButton.x;
				rect.y += offsetHoverButton.y;
				GUI.DrawTexture(rect, gm.graphics.backgroundHoverButton);
				rect.x -= offsetHoverButton.x;
				rect.y -= offsetHoverButton.y;
			}
			rect.x += position.xLoop;
			rect.y += position.yLoop;
		}
		
		// Layout and consumed events return early, so only other event passes can clear
		// playingHover when no button reported a hover.
		if (Event.current.type == EventType.Layout || Event.current.type == EventType.Used)
			return;
		if(!inside)
			playingHover = false;
	}

	/// <summary>
	/// Editor preview of each entry's background. Height and y are negated and yLoop is subtracted,
	/// flipping the GUI layout vertically for gizmo drawing.
	/// </summary>
	void OnDrawGizmos()
	{
		position.ProcessLoopData(menus.Length, ref rect);
		rect.height = -rect.height;
		rect.y = -rect.y;
		foreach(Menu m in menus)
		{
			Gizmos.DrawGUITexture(rect, m.backgroundLeftMenu);
			rect.x += position.xLoop;
			rect.y -= position.yLoop;
		}
	}
	
	/// <summary>
	/// Disables the previous component and enables the new one, and showMenu sets whether this
	/// column stays visible. A null component only disables the current one and leaves this column
	/// as it was; the click sound always plays.
	/// </summary>
	public void _ChangeMenu(GUIComponent component, bool showMenu)
	{
		if (currentMenu != null)
		{
			currentMenu.enabled = false;
		}
		currentMenu = component;
		if (currentMenu != null)
		{
			currentMenu.enabled = true;
			this.enabled = showMenu;
		}
		gm.audioSources.clickMenu.Play();
	}
	
	/// <summary>
	/// Looks up the scene's GUIMainMenu on every call; the default false hides the main column.
	/// </summary>
	public static void ChangeMenu(GUIComponent component, bool showMenu = false)
	{
		GUIMainMenu mm = FindObjectOfType(typeof(GUIMainMenu)) as GUIMainMenu;
		mm._ChangeMenu(component, showMenu);
	}
}

/// <summary>
/// Animated menu background: mouse movement spins two rotating items, a bar follows the mouse
/// height, the grill shifts with the mouse, and hovering the title plays a sound once.
/// </summary>
public class GUIMenuBackground : GUIComponent
{
	[System.Serializable]
	public class RotatePoint
	{
		public RotatableGUIItem rotatingPoint;
		public float acceleratorFactor;

		public float angularAccelerator
		{
			get;
			set;
		}
		
		/// <summary>
		/// add is a mouse delta that builds up the accumulator by acceleratorFactor. The
		/// accumulator decays 1% per call and snaps to 0 inside (-1, 1); from 100 it takes 459
		/// calls to reach zero.
		/// </summary>
		public void Update(float add)
		{
			// user input
			if (add != 0)
			{
				angularAccelerator += add * acceleratorFactor;
			}
			
			// process
			if (angularAccelerator != 0)
			{
				// The angle is set to the accumulator itself, so the item eases back to angle 0 as
				// it decays.
				rotatingPoint.angle = angularAccelerator;
				angularAccelerator *= 0.99f;
				
				if (-1 < angularAccelerator && angularAccelerator < 1)
					angularAccelerator = 0;
			}
		}
	}
	
	public RotatePoint rotatePoint1;
	public RotatePoint rotatePoint2;
	
	public Texture2D separator;
	public Texture2D horizontalBar;
	public GUIPlacer positionGrill;
	public Texture2D grill;
	public GUIPlacer positionBottom;
	public Texture2D bottom;

	public GUIPlacer positionTitle;
	public Texture2D title;
	public AudioSource easterEggSource;

	private Rect rect;
	private float angularSpeed1;
	private float angularSpeed2;
	private Vector2 lastMousePosition;
	private bool easterEggLogo;
	
	private void Reset()
	{		
		this.positionGrill = new GUIPlacer("Grill");
		this.positionBottom = new GUIPlacer("Bottom");
		this.positionTitle = new GUIPlacer("Title");
	}
	
	public override void OnNGNGUI()
	{
		// Horizontal mouse motion drives the first item and vertical motion the second; moving
		// right or down gives a negative delta.
		this.rotatePoint1.Update(lastMousePosition.x - Event.current.mousePosition.x);
		this.rotatePoint2.Update(lastMousePosition.y - Event.current.mousePosition.y);
		
		lastMousePosition = Event.current.mousePosition;

		// The bar width is scaled by the screen-to-separator width ratio; a 1920 px screen over a
		// 960 px separator doubles it. The bar is drawn at the mouse's height.
		float factor = Screen.width / (float)separator.width;
		rect.x = 0;
		rect.y = Event.current.mousePosition.y;
		rect.width = horizontalBar.width * factor;
		rect.height = horizontalBar.height;
		GUI.DrawTexture(rect, horizontalBar);

		rect.x = 0;
		rect.y = 0;
		rect.width = Screen.width;
		rect.height = Screen.height;
		GUI.DrawTexture(rect, separator);
		
		// The grill placer's x and y become 1% of the mouse coordinates and are recomputed through
		// ProcessCachedVariables before the layout call reads them.
		positionGrill.x.value = Mathf.Abs(Event.current.mousePosition.x * 0.01f);
		positionGrill.y.value = Mathf.Abs(Event.current.mousePosition.y * 0.01f);

		positionGrill.ProcessCachedVariables();
		positionGrill.ProcessLoopData(1, ref rect);
		// Negating the position moves the grill against the mouse, and the 10% enlargement makes
		// it slightly larger than its placement.
		rect.x = -rect.x;
		rect.y = -rect.y;
		rect.width *= 1.1f;
		rect.height *= 1.1f;
		GUI.DrawTexture(rect, grill);
		
		positionBottom.ProcessLoopData(1, ref rect);
		GUI.DrawTexture(rect, bottom);
		positionTitle.ProcessLoopData(1, ref rect);
        GUI.DrawTexture(rect, title);
        // The flag latches after the first hover, so the sound plays once per component lifetime.
        if (!easterEggLogo && rect.Contains(Event.current.mousePosition))
        {
            easterEggLogo = true;
            easterEggSource.Play();
        }
    }
}

/// <summary>
/// Three buttons that open the character, turret and enemy pages, each hiding the main menu column.
/// </summary>
public class GUIMenuEncyclopedie : GUIComponent
{
	public GUIPlacer position;
	public GUIComponent parent;
	public GUIComponent encyclopediePersonnages;
	public GUIComponent encyclopedieTourelles;
	public GUIComponent encyclopedieEnnemis;

	private Rect rect;

	private void Reset()
	{
		this.position = new GUIPlacer("Menu Encyclopedie");
	}

	public override void OnNGNGUI()
	{
		position.ProcessLoopData(3, ref rect);
		if (GUI.Button(rect, "Personnages"))
		{
			GUIMainMenu.ChangeMenu(encyclopediePersonnages, false);
		}

		rect.x += position.xLoop;
		rect.y += position.yLoop;
		if (GUI.Button(rect, "Tourelles"))
		{
			GUIMainMenu.ChangeMenu(encyclopedieTourelles, false);
		}

		rect.x += position.xLoop;
		rect.y += position.yLoop;
		if (GUI.Button(rect, "Ennemis"))
		{
			GUIMainMenu.ChangeMenu(encyclopedieEnnemis, false);
		}
	}
}

/// <summary>
/// Grid of enemies with pitch columns. Clicking a cell opens the detail page and stores the chosen
/// entry in selectedEnnemy.
/// </summary>
public class GUIMenuEncyclopedieEnnemis : GUIComponent
{
    [System.Serializable]
    public class Ennemy
    {
        public string name;
        public Texture2D artwork;
        public TextAsset description;
    }

    public GUIPlacer position;
    public GUIPlacer positionReturn;
    public GUIComponent parent;
    public GUIComponent ennemyDetails;

    public Ennemy[] ennemies;
    public int pitch;
    public static Ennemy selectedEnnemy;
    private Rect rect;

    private void Reset()
    {
        this.position = new GUIPlacer("Encyclopedie Ennemis");
        this.positionReturn = new GUIPlacer("Retour");
    }

    public override void OnNGNGUI()
    {
        positionReturn.ProcessLoopData(1, ref rect);
        if (GUI.Button(rect, "Retour"))
        {
            // Returns to the parent page with the main column shown again.
            GUIMainMenu.ChangeMenu(parent, true);
        }

        position.ProcessLoopData(pitch, ref rect);
        float buttonHeight = rect.height;
        float loopStartBackgroundX = rect.x;
        int i = 0;
        rect.height = rect.width;
        foreach (Ennemy e in ennemies)
        {
            // An empty-label button covers the cell as its click area; the name and artwork are
            // drawn over it.
            if (GUI.Button(rect, string.Empty))
            {
                GUIMainMenu.ChangeMenu(ennemyDetails, false);
                // Set within the same click, so the detail page finds it on its first pass.
                selectedEnnemy = e;
            }

            TextAnchor ba = GUI.skin.label.alignment;
            GUI.skin.label.alignment = TextAnchor.MiddleCenter;
            rect.height = 25;
            GUI.Label(rect, e.name);
            GUI.skin.label.alignment = ba;
            rect.y += rect.height;
            rect.height = rect.width;

            GUI.DrawTexture(rect, e.artwork);
            // Moves back up by the 25 px strip so every cell in a row starts at the same y.
            rect.y -= 25;
            rect.x += position.xLoop;
            ++i;
            // Wraps after pitch cells; y drops by the placer height only, without the strip.
            if (i == pitch)
            {
                rect.x = loopStartBackgroundX;
                rect.y += buttonHeight;
                i = 0;
            }
        }
    }
}

public class GUIMenuEncyclopedieEnnemisDetails : GUIComponent
{
    public GUIPlacer position;
    public GUIPlacer positionReturn;
    public GUIPlacer nameHero;
    public GUIComponent parent;

    private Rect rect;

    private void Reset()
    {
        this.position = new GUIPlacer("Ennemis Détails");
        this.positionReturn = new GUIPlacer("Retour");
        this.nameHero = new GUIPlacer("Name Hero");
    }

    /// <summary>
    /// Expects selectedEnnemy to have been set by the list page before this page is enabled.
    /// </summary>
    public override void OnNGNGUI()
    {
        positionReturn.ProcessLoopData(1, ref rect);
        if (GUI.Button(rect, "Retour"))
        {
            // Returns to the list with the main column still hidden.
            GUIMainMenu.ChangeMenu(parent, false);
        }

        nameHero.ProcessLoopData(1, ref rect);
        GUIMenuEncyclopedieEnnemis.Ennemy e = GUIMenuEncyclopedieEnnemis.selectedEnnemy;
        GUI.Label(rect, e.name, GUI.skin.FindStyle("TitleEncyclopedia"));

        position.ProcessLoopData(1, ref rect);

        // bc keeps the placer's rectangle. The artwork is a 128 px square at 5% of the screen
        // width, and the text sits 128 px right of bc.x with its height reduced by 128; a 300 px
        // height leaves 172. The text is skipped when no height remains.
        Rect bc = rect;
        rect.x = 0.05f * Screen.width;
        rect.height = 128;
        rect.width = 128;
        GUI.DrawTexture(rect, e.artwork);
        rect.x = bc.x;
        rect.x += 128;
        rect.width = bc.width;
        rect.height = bc.height - rect.height;
        if (rect.height > 0)
        {
            GUI.Label(rect, e.description.text, GUI.skin.FindStyle("TextEncyclopedia"));
        }
    }
}

/// <summary>
/// Single row of heroes, one cell per entry and never wrapping. Clicking a cell opens the hero
/// detail page and stores the choice in selectedHero.
/// </summary>
public class GUIMenuEncyclopediePersonnages : GUIComponent
{
    [System.Serializable]
    public class Hero
    {
        public string name;
        public Texture2D artwork;
        public TextAsset description;
        public GameObject gameObject;
    }

    public GUIPlacer position;
    public GUIPlacer positionReturn;
    public GUIComponent parent;
    public GUIComponent heroDetails;

    public Hero[] heroes;
    public static Hero selectedHero;
    private Rect rect;

    private void Reset()
    {
        this.position = new GUIPlacer("Encyclopedie Personnages");
        this.positionReturn = new GUIPlacer("Retour");
    }

    public override void OnNGNGUI()
    {
        positionReturn.ProcessLoopData(1, ref rect);
        if (GUI.Button(rect, "Retour"))
        {
            GUIMainMenu.ChangeMenu(parent, true);
        }

        position.ProcessLoopData(heroes.Length, ref rect);
        float buttonHeight = rect.height;
        rect.height = rect.width;
        foreach (Hero h in heroes)
        {
            if (GUI.Button(rect, string.Empty))
            {
                GUIMainMenu.ChangeMenu(heroDetails, false);
                selectedHero = h;
            }

            // The shared label alignment and font size are saved and restored around the 9 pt
            // centred name.
            TextAnchor ba = GUI.skin.label.alignment;
            int bfs = GUI.skin.label.fontSize;
            GUI.skin.label.alignment = TextAnchor.MiddleCenter;
            rect.height = 25;
            GUI.skin.label.fontSize = 9;
            GUI.Label(rect, h.name);
            GUI.skin.label.alignment = ba;
            GUI.skin.label.fontSize = bfs;

            buttonHeight -= rect.height;
            rect.y += rect.height;
            rect.height = rect.width;

            GUI.DrawTexture(rect, h.artwork);
            // Moves back up by the name strip; only x steps between cells.
            rect.y -= 25;
            rect.x += position.xLoop;
        }
    }
}
