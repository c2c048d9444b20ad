/*
 * Video options page with a resolution grid, a full-screen toggle and an anti-aliasing grid over
 * an optional opaque background. Awake builds the resolution labels from the supported
 * resolutions, keeping only 1024x768, 1600x1200 and 1920x1440, and selects the current one.
 * Nothing takes effect until Apply. Apply sets the resolution and maps the anti-aliasing choice to
 * 0, 2, 4 or 8 samples.
 */
using UnityEngine;
using System.Collections.Generic;

public class GUIMenuOptionsVideo : WelreNo.GUIComponent {
	public WelreNo.GUIPlacer position;
	public WelreNo.GUIPlacer positionReturn;

	public WelreNo.GUIComponent parent;

	public bool drawBackground;

	private Rect rect;

	private string[] screenSizeLabels;
	private int screenSize;

	private bool fullScreen;
	private int antiAliasing;
	
	private string[] antiAliasingLabels = new string[] {"x0" ,"x2" ,"x4" ,"x8"};
	
	void Reset () {
		position = new WelreNo.GUIPlacer ("Options Video");
		positionReturn = new WelreNo.GUIPlacer ("Retour");
	}

	void Awake () {
		List<string> li = new List<string> ();

		for (int i = 0; i < Screen.resolutions.Length; i++) {
			if (Screen.resolutions [i].width == Screen.currentResolution.width) {
				if (Screen.resolutions [i].height == Screen.currentResolution.height) {
					// screenSize indexes the filtered labels the grid shows: the label of this
					// resolution, if offered, is added next.
					screenSize = li.Count;
				}
			}

			// Labels are written as width "x" height so Apply can split them back on 'x'.
			if ((Screen.resolutions [i].width == 1024 && Screen.resolutions [i].height == 768) ||
				(Screen.resolutions [i].width == 1600 && Screen.resolutions [i].height == 1200) ||
				(Screen.resolutions [i].width == 1920 && Screen.resolutions [i].height == 1440)) {

				li.Add (Screen.resolutions [i].width + "x" + Screen.resolutions [i].height);
			}
		}



		screenSizeLabels = li.ToArray ();

		// The toggle starts from the current mode; antiAliasing starts at index 0.
		fullScreen = Screen.fullScreen;
	}

	public override void OnNGNGUI () {
		
		positionReturn.ProcessLoopData (1, ref rect);
		if (GUI.Button (rect, "Retour")) {
			GUIMainMenu.ChangeMenu (parent , true);
		}
		
		if (drawBackground) {
			position.ProcessLoopData (5, ref rect);
			
			// Covers five rows plus four gaps, (h + s) * 5 - s, then pads 25 pixels on the left
			// and top.
			rect.height += position.spacing;
			rect.height *= 5;
			rect.height -= position.spacing;
			
			float add = 25;
			
			rect.x -= add;
			rect.y -= add;
			rect.width += add;
			rect.height += add;
			
			GUI.DrawTexture (rect, WelreNo.GameManager.Instance.graphics.backgroundOpaquePopup);
		}
		
		position.ProcessLoopData (5, ref rect);
		
		GUI.Label (rect , "Screen Resolution");
		
		// Keeps one row's height so rect can be restored after the taller resolution grid.
		float height = rect.height;
		
		rect.y += position.yLoop * 0.5f;
		
		// The grid gets one row per four labels, rounded up: 3 labels make 1 row, 5 would make 2.
		rect.height *= Mathf.CeilToInt(screenSizeLabels.Length / 4f);
		screenSize = GUI.SelectionGrid (rect, screenSize, screenSizeLabels , 4);

		rect.y += rect.height;

		rect.height = height;

		rect.y += position.yLoop;

		fullScreen = GUI.Toggle (rect, fullScreen, "Full Screen");
		
		rect.y += position.yLoop;
		
		GUI.Label (rect , "Anti Aliasing");
		rect.y += position.yLoop * 0.5f;
		
		antiAliasing = GUI.SelectionGrid (rect, antiAliasing , antiAliasingLabels , 4);

		rect.height = 50;
		rect.y += position.yLoop;
		if(GUI.Button (rect, "Apply")) {
			
			// Runs only when the index is in range and both width and height differ from the
			// current resolution. A label sharing either dimension is not applied, and since
			// fullScreen reaches the screen only through SetResolution, it changes only with the
			// size.
			if (screenSize < screenSizeLabels.Length &&
					Screen.currentResolution.width != int.Parse (screenSizeLabels [screenSize].Split ('x') [0]) &&
					Screen.currentResolution.height != int.Parse (screenSizeLabels [screenSize].Split ('x') [1])) {
				
				string res = screenSizeLabels [screenSize];
				
				string[] x = res.Split('x');
				
				Screen.SetResolution (int.Parse (x [0]), int.Parse (x [1]), fullScreen);
			}
			
			// Indices 0 to 3 give 0, 2, 4 and 8 samples, matching antiAliasingLabels.
			if (antiAliasing == 0) {
				QualitySettings.antiAliasing = 0;
			} else if (antiAliasing == 1) {
				QualitySettings.antiAliasing = 2;
			} else if (antiAliasing == 2) {
				QualitySettings.antiAliasing = 4;
			} else if (antiAliasing == 3) {
				QualitySettings.antiAliasing = 8;
			}
		}
	}
}
