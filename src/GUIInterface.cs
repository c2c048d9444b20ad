/*
 * Draws the interface background texture across the whole screen on each GUI pass. In the editor,
 * it also draws the texture as a gizmo when one is set.
 */
using UnityEngine;
using WelreNo;

	public class GUIInterface : GUIComponent 
	{
		public GUIInterface()
		{
			
		}
		
		public override void OnNGNGUI ()
		{
			//ensure it's render behind
			GUI.BringWindowToBack(1);
			GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), Singleton<GameManager>.Instance.graphics.backgroundInterface);
			GUI.BringWindowToBack(0);
		}
		
		void OnDrawGizmos()
		{
			if(Singleton<GameManager>.Instance.graphics.backgroundInterface != null)
			{
				Gizmos.DrawGUITexture(new Rect(0,0,Screen.width,-Screen.height), Singleton<GameManager>.Instance.graphics.backgroundInterface);
			}
		}
	}
