/*
 * Takes one screen-sized snapshot with this camera drawn last and the GUI hidden, stores it in
 * texture, then restores the GUI and deactivates itself.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(Camera))]
public class MinimapTextureGenerator : MonoBehaviour 
{
	public Texture2D texture{ get; private set; }

	// Use this for initialization
	IEnumerator Start () {
		camera.depth = int.MaxValue;
		Singleton<WelreNo.GUIManager>.Instance.gameObject.SetActive(false);
		// Reading waits for the finished frame.
		yield return new WaitForEndOfFrame();
		
		int width = Screen.width;
		int height = Screen.height;
		texture = new Texture2D(width, height, TextureFormat.RGB24, false);
		texture.ReadPixels(new Rect(0, 0, width, height), 0, 0);
		texture.Apply();
		
		gameObject.SetActive(false);
		Singleton<WelreNo.GUIManager>.Instance.gameObject.SetActive(true);
	}
}
