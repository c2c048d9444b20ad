using System;
using UnityEngine;

namespace WelreNo
{
	/**
	 * \class GridTool 
	 * \brief GridTool : Outil TB_BG. Permet de rendre une grille en backGround
	 */
	public class GridTool : AbsTool
	{
		// \var float width Largeur du step
		[Range(0.1f,100)]
		public float width;
		// \var float height Hauteur du step
		[Range(0.1f,100)]
		public float height;
		// \var border Bordure maximale de la grille
		public float border;
		// \var Color couleur de la grille
		public Color color;
	
		/**
		 * Constructor 
		 * Constructeur, requis pour la sérialisation
		 */
		public GridTool () : base("GridTool", TOOL_BEHAVIOUR.TB_BG)
		{
			color = Color.white;
			width = 1;
			height = 0.5f;
		}
	
		/**
		 * OnDestroy. 
		 * Désinscrit l'outil du manager.
		 */
		void OnDestroy()
		{
			Uninit();
		}
	
		/**
		 * OnDrawGizmos 
		 * Rendu d'objets visuels 
		 */
		void OnDrawGizmos()
		{
			if(isEnable && Camera.current != null)
			{    
				// Draws only while the camera looks downward, because the grid lies in the y = 0
				// plane.
				if(Camera.current.transform.forward.y < 0)
				{
					Vector3 origin = Camera.current.transform.position;
					float b = border;
					float t0;  
					float dist = width;
					// Doubles step and border until the camera is under 20 steps high. For
					// example, height 50 with width 1 gives step 4 and border times 4.
					while(Camera.current.transform.position.y/dist >= 20)
					{ 
						b *= 2;
						dist *= 2;
					}
					// Snaps the origin down to a multiple of the step, so lines stay fixed in the
					// world while the camera moves.
					origin.x = Mathf.Floor(origin.x/dist)*dist;
					origin.y = 0;
					origin.z = Mathf.Floor(origin.z/dist)*dist;
					
					Gizmos.color = color; 
					for(float j = -(b);j <= b;j += dist)
					{
						if(dist != 1) {    t0 = Mathf.Floor(j/dist)*dist; }
						else {             t0 = j;                        }
						Gizmos.DrawLine(new Vector3(origin.x+-b,0,origin.z + t0), new Vector3(origin.x+b, 0, origin.z + t0));
						Gizmos.DrawLine(new Vector3(origin.x + t0,0,origin.z+-b), new Vector3(origin.x + t0, 0, origin.z+b));
					} 
				}
			}	
		}
	}
}
