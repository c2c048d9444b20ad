/*
 * Draws texture rotated by angle about its centre, placed at the transform's local x and y as GUI
 * coordinates, plus an optional 16-pixel icon. ExecuteInEditMode makes it draw in the editor as
 * well.
 */
using UnityEngine;

[ExecuteInEditMode]
public class RotatableGUIItem : MonoBehaviour {
	public Texture2D icon;
	
	public Texture2D texture;
	public Vector2 size = new Vector2 (128, 128);
	public Vector2 pos = new Vector2 (0, 0);
	public float angle;
	
	private Rect rect;
	private Vector2 pivot;
	
	private Vector2 tmpSize;
	
	void Start () {
		// Both axes scale by screen width, so size 0.1 on a 1920-wide screen gives 192 by 192.
		size.x *= Screen.width;
		size.y *= Screen.width;
		tmpSize = size;
		UpdateSettings ();
	}
	
	void UpdateSettings () {
		pos = new Vector2 (transform.localPosition.x, transform.localPosition.y);
		
		rect = new Rect (pos.x - tmpSize.x * .5f, pos.y - tmpSize.y * .5f, tmpSize.x, tmpSize.y);
		pivot = new Vector2 (rect.xMin + rect.width * .5f, rect.yMin + rect.height * .5f);
	}
	
	void OnGUI () {
		if (icon != null) {
			// The icon uses a 16 by 16 rect centred on the same point.
			tmpSize.x = 16;
			tmpSize.y = 16;
			
			UpdateSettings ();
			
			rect.width = 16;
			rect.height = 16;
			
			GUI.DrawTexture (rect, icon);
		}

		tmpSize.x = size.x;
		tmpSize.y = size.y;
			
		UpdateSettings ();

		// Saving and restoring the matrix keeps the rotation to this texture only.
		Matrix4x4 matrix = GUI.matrix;
		GUIUtility.RotateAroundPivot (angle, pivot);
		
		GUI.DrawTexture (rect, texture);
		
		GUI.matrix = matrix;
	}
}
