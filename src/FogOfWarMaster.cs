/*
 * Paints a fog texture, which is the first shared material's main texture, filled with hiddenColor
 * at Awake. In LateUpdate, for each registered slave unit, a ray is cast from the main camera
 * toward the unit. Where it hits the fog layer, a filled visibleColor circle the size of the
 * unit's sight range is drawn. Slaves add themselves to slaves and set update when they move. A
 * frame is skipped only when update is false and the camera has not moved. OnSightOnly clears the
 * texture back to hiddenColor before each redraw, while Exploration keeps earlier circles.
 */
using UnityEngine;
using System.Collections.Generic;
using WelreNo;

public class FogOfWarMaster : MonoBehaviour {
	public enum Mode { OnSightOnly, Exploration }
	public Mode mode;
	[CustomSettingFlags(CustomSetting.Team)]
	public int team;
	public Color visibleColor;
	public Color visibleColor2;
	public Color hiddenColor;
	public bool useInEditor;
	public LayerMask fogLayer;
	public LayerMask groundLayer;
	public Material material;
	private Vector3 lastCamPos;
	public float targetAlpha=0.75f;
	public float alphaAnimationSpeed=0.5f;
	public float gridSize=3;
	public int xLength=128;
	public int yLength=128;
	public bool update=true;
	public GameManager gm { get; private set; }
	public List<FogOfWarSlave> slaves { get; private set; }
	
	void Awake()
	{
			
		gm = Singleton<GameManager>.Instance;
		// The list is created in Awake so slaves have it to register into from their Start.
		slaves = new List<FogOfWarSlave>();
		Texture2D t = (renderer.sharedMaterials[0].mainTexture as Texture2D);
	    Utility.DrawSquare(t, 0, 0, t.width, t.height, hiddenColor);
	}
	
	Vector3 AddVert(Vector3 pos, float x, float z)
	{
		RaycastHit hit;
		if (Physics.Raycast(new Vector3(x + pos.x, 40, z + pos.z), Vector3.down, out hit, Mathf.Infinity, groundLayer))
		{
		    return new Vector3(x, (hit.point.y),z);
		} else {
			return new Vector3(x,0,z);
		}
	}
	
	void LateUpdate()
	{
		// The texture is redrawn when any slave has moved since the last redraw or the camera
		// position changed.
		if (!update && Camera.main.transform.position == lastCamPos)
			return;
		lastCamPos = Camera.main.transform.position;
		Texture2D t = (renderer.sharedMaterials[0].mainTexture as Texture2D);
		if (mode==Mode.OnSightOnly)
		{
		    Utility.DrawSquare(t, 0, 0, t.width, t.height, hiddenColor);
		}
		// Cleared here. A slave sets it again in its own LateUpdate when it moves.
		update = false;
		foreach(FogOfWarSlave s in slaves)
		{
			Vector3 dir = s.transform.position - Camera.main.transform.position;
			RaycastHit hit;
			int x,y;
			// Adds 62.5 to the truncated sight range, then squares it to compare with
			// sqrMagnitude. For example, sight 10 skips units 72.5 or more from the camera.
			float range=62.5f + (int)s.unit.sightRange;
			range*=range;
			if (dir.sqrMagnitude >= range)
				continue;
			if (Physics.Raycast(Camera.main.transform.position, dir.normalized, out hit, Mathf.Infinity, fogLayer))
			{
				// Maps the hit's world x and z to pixels mirrored about the texture centre. On a
				// 128-wide texture, hit x of 10 gives pixel 54.
				x = (t.width >> 1) - (int)hit.point.x;
				y = (t.height >> 1) - (int)hit.point.z;
		        Utility.DrawCircle(t, visibleColor, x, y, (int)s.unit.sightRange, true);
				
			}
		}
	}
	
	public void DrawCircle(Mesh mesh, Color color, int x, int y, int radius, bool fill)
	{
	    // Bresenham's circle algorithm
	    int xx, d, dxx;
	    int f = (fill ? -radius : radius);
	    for (; f <= radius; f++)
	    {
	      xx = 0;
	      d = f;
	      dxx = f - 1;
	      while (d >= xx)
	      {
	        if (xx == 0)
	        {
	          SetColor(d + x, y, 0);
	          SetColor(x, -d + y, 0);
	          SetColor(x, d + y, 0);
	          SetColor(-d + x, y, 0);
	        }
	        else if (d == 0)
	        {
	          SetColor(xx + x, y, 0);
	          SetColor(-xx + x, y, 0);
	          SetColor(x, xx + y, 0);
	          SetColor(x, -xx + y, 0);
	        }
	        else if (xx != d)
	        {
	          SetColor(d + x, xx + y, 0);
	          SetColor(d + x, -xx + y, 0);
	          SetColor(xx + x, -d + y, 0);
	          SetColor(xx + x, d + y, 0);
	          SetColor(-xx + x, d + y, 0);
	          SetColor(-xx + x, -d + y, 0);
	          SetColor(-d + x, xx + y, 0);
	          SetColor(-d + x, -xx + y, 0);
	        } else if (xx == d)
	        {
	          SetColor(d + x, xx + y, 0);
	          SetColor(xx + x, -d + y, 0);
	          SetColor(-xx + x, d + y, 0);
	          SetColor(-xx + x, -d + y, 0);
	        }
	
	        if (dxx >= xx + xx)
			{
			  dxx = dxx - (xx + xx) - 1;
			  xx++;
			}
	        else if (dxx <= f - d + (f - d))
			{
			  dxx = dxx + (d + d) - 1;
			  d--;
			}
	
	        else
			{
			  dxx += d - xx + d - xx - 2;
			  d--;
			  xx++;
			}
	      }
	    }
	}
	
	void SetColor(float x, float y, float val)
	{
	}
}
