/*
 * Audio options page with a volume slider bound to AudioListener.volume and a grid for
 * AudioSettings.speakerMode. Both take effect as soon as they change, and an opaque background can
 * be drawn behind them.
 */
using UnityEngine;

public class GUIMenuOptionsAudio : WelreNo.GUIComponent {
	public WelreNo.GUIPlacer position;
	public WelreNo.GUIPlacer positionReturn;
	
	public WelreNo.GUIComponent parent;
	
	public bool drawBackground;
	
	private Rect rect;
	
	/// <summary>
	/// Listed in the order of the AudioSpeakerMode values, so the grid index casts straight to the
	/// mode.
	/// </summary>
	private string[] audioSpeakerModeLabels = new string[] {"Raw", "Mono", "Stereo", "Quad", "Surround", "Mode5point1", "Mode7point1"};
	
	void Reset () {
		position = new WelreNo.GUIPlacer ("Options Audio");
		positionReturn = new WelreNo.GUIPlacer ("Retour");
	}
	
	public override void OnNGNGUI () {
		positionReturn.ProcessLoopData (1, ref rect);
		if (GUI.Button (rect, "Retour")) {
			GUIMainMenu.ChangeMenu (parent , true);
		}
		
		if (drawBackground) {
			position.ProcessLoopData (3, ref rect);
			
			// Grows one row to three rows plus two gaps, (h + s) * 3 - s, so h 30 and s 10 give
			// 110. It then pads 25 pixels on the left and top.
			rect.height += position.spacing;
			rect.height *= 3;
			rect.height -= position.spacing;
			
			float add = 25;
			
			rect.x -= add;
			rect.y -= add;
			rect.width += add;
			rect.height += add;
			
			GUI.DrawTexture (rect, WelreNo.GameManager.Instance.graphics.backgroundOpaquePopup);
		}
		
		// Running the placer again resets rect after the background enlarged it.
		position.ProcessLoopData (3, ref rect);
		
		GUI.Label (rect , "Volume");
		// Each control sits half a loop step below its label.
		rect.y += position.yLoop * 0.5f;
		
		AudioListener.volume = GUI.HorizontalSlider (rect, AudioListener.volume , 0 , 1);
		
		rect.y += position.yLoop;
		
		GUI.Label (rect , "Mode");
		rect.y += position.yLoop * 0.5f;
		
		AudioSettings.speakerMode = (AudioSpeakerMode) GUI.SelectionGrid (rect, (int)AudioSettings.speakerMode , audioSpeakerModeLabels , 4);
	}
}
