using UnityEngine;
using System.Collections.Generic;

using WelreNo;

public class GUIMinimap : GUIComponent
{
	//*******************************************************************
	//Variables Editables 
	
	public Rect					rect;						// Size & Position of the minimap
	public Material				minimapMaterial;

	public float				camWidth = 20;				// Apparent width of the camera
	public float				camHeight = 20;				// Apparent height of the camera
	public float				camYOffset = 10;			// As the camera is a cone, camera and apparent camera are two different things, this param represents the offset between both camera

	public List<Icon>			icons;						// Add here all units that have to appear on the minimap

	//*******************************************************************
	//Var Privées

	private Transform			transformCamera;			// Transform of the main camera
	/* Minimap convention :
	 * - minimapCamera is the camera that records the minimap (it's a child of the main camera and travel along with)
	 * - minimapTexture = texture captured by minimapCamera, you don't need to do anything
	 * - minimapMaterial = a new material that will be placed on the terrain to hide it (the terrain has to be bigger than the minimap field of vision)
	 */

	private Camera				targetMinimapCamera;		// Minimap Camera
	private Texture2D			minimapTexture;				// Texture captured by the minimap camera
	private Material			material;

	private bool				moving;						// used to know if moving the minimap is activated

	private Texture2D			whiteTexture;				// Texture used to draw the camera frame

	//*******************************************************************
	//Var Publiques

	[System.Serializable]
	public class Icon
	{
		public GameObject		gameObject;
		public Texture2D		icon;
	};

	//*******************************************************************
	//Feedbacks
	[System.Serializable]
	public class Feedback
	{
		public float			timeRemaining	{get;set;}

		public Vector2			position		{get;set;}

		//Constructors

		public Feedback() {}

		//Functions

		public virtual void		OnEnter()
		{
		}

		public virtual void		OnLeave()
		{
		}

		public virtual void		Update(Rect r)
		{
		}
	};

	/// <summary>
	/// Feedback of a Spawn
	/// </summary>
	[System.Serializable]
	public class WarnSpawn : Feedback
	{
		//Variables

		public Texture2D		texture;
		public Texture2D		circle;
		public int				maxRepeat;

		public float			speedScale;

		[Tooltip("Max size on the minimap in pixel.")]
		public byte				maxSizeTooltip;
		public float			maxSize;

		[Tooltip("Initial value when starting, set it to 0.01.")]
		public byte				scaleTooltip;
		public float			scale;

		//Constructors

		public WarnSpawn() : base() {}

		public WarnSpawn Copy() { return (WarnSpawn)MemberwiseClone(); }

		//Functions

		public override void	Update(Rect r)
		{
			// Draws circle centred on position (a 0..1 fraction of r) at scale * maxSize pixels,
			// e.g. scale 0.5 and maxSize 40 gives a 20px square.
			GUI.DrawTexture(new Rect(r.x + position.x * r.width - scale * maxSize * 0.5f,
			                         r.y + position.y * r.height - scale * maxSize * 0.5f,
			                         scale * maxSize,
			                         scale * maxSize),
			                circle);

			// Scale grows linearly each call; on reaching 1 it restarts at 0.01 until maxRepeat
			// runs out, then timeRemaining < 0 makes the minimap drop it.
			scale += GameManager.deltaTime * speedScale;
			if (scale >= 1.0f)
			{
				maxRepeat--;

				if (maxRepeat > 0)
					scale = 0.01f;
				else
					timeRemaining = -1.0f;
			}
		}
	};

	public List<Feedback>		feedbacks		{get;private set;}


	//*******************************************************************
	//Fonctions Monobehaviours 

	void Reset()
	{
		icons = new List<Icon>();
	}

	void Awake()
	{
		// Inspector values are fractions of the screen; Awake converts them to pixels once, so a
		// later resolution change is not picked up.
		rect.x *= Screen.width;
		rect.y *= Screen.height;
		rect.width *= Screen.width;
		rect.height *= Screen.height;
		
		feedbacks = new List<Feedback>();

		transformCamera = Camera.mainCamera.transform;
		// Requires an object tagged "Mini-Map" that carries a Camera, or Awake fails here.
		targetMinimapCamera = GameObject.FindGameObjectWithTag("Mini-Map").camera;

		// A 1x1 white texture stretched by DrawTexture draws each one-pixel edge of the camera
		// frame.
		whiteTexture = new Texture2D(1, 1);
		Utility.DrawSquare(whiteTexture, 0, 0, 1, 1, Color.white);
	}
	
	//*******************************************************************
	//Fonctions Publiques 
	
	public override void OnNGNGUI()
	{
		if (Event.current.type == EventType.Repaint)
		{
			// The first repaint only fetches the generated texture and binds it to the material;
			// nothing is drawn until the next repaint.
			if (minimapTexture == null)
			{				//look for the texture and add it to the material (only one time)
				minimapTexture = targetMinimapCamera.GetComponent<MinimapTextureGenerator>().texture;	//recovery of the texture generated by the MinimapTextureGenerator on the minimap camera
				minimapMaterial.mainTexture = minimapTexture;
				return;
			}
			else
			{
				GUI.DrawTexture(rect, minimapTexture);		//show the minimap texture in rect

				foreach (Icon icon in icons)
				{
					// Viewport y grows upwards while GUI y grows downwards, hence the (1 - v.y)
					// flips here and in the frame below. Icons are centred on the unit, e.g. a
					// 16px icon is offset by 8px.
					Vector3 v = targetMinimapCamera.WorldToViewportPoint(icon.gameObject.transform.position);
					Rect r = new Rect(rect.x + v.x * rect.width - icon.icon.width * 0.5f, rect.y + (1.0f - v.y) * rect.height - icon.icon.height * 0.5f, icon.icon.width, icon.icon.height);

					GUI.DrawTexture(r, icon.icon);
				}

				//Drawing camera
				Vector3 v2 = targetMinimapCamera.WorldToViewportPoint(Camera.main.transform.position);

				//Area
				Rect r2 = new Rect(rect.x + v2.x * rect.width - camWidth * 0.5f, rect.y + (1.0f - v2.y) * rect.height - camHeight * 0.5f - camYOffset, 1, camHeight);
				// The four strips form the frame outline: left edge, right edge, top edge, bottom
				// edge, each camWidth by camHeight centred on the camera and raised by camYOffset.
				GUI.DrawTexture(r2, whiteTexture);
				r2 = new Rect(rect.x + v2.x * rect.width + camWidth * 0.5f, rect.y + (1.0f - v2.y) * rect.height - camHeight * 0.5f - camYOffset, 1, camHeight);
				GUI.DrawTexture(r2, whiteTexture);
				
				r2 = new Rect(rect.x + v2.x * rect.width - camWidth * 0.5f, rect.y + (1.0f - v2.y) * rect.height - camHeight * 0.5f - camYOffset, camWidth, 1);
				GUI.DrawTexture(r2, whiteTexture);

				r2 = new Rect(rect.x + v2.x * rect.width - camWidth * 0.5f, rect.y + (1.0f - v2.y) * rect.height + camHeight * 0.5f - camYOffset, camWidth, 1);
				GUI.DrawTexture(r2, whiteTexture);
			}
		}
		else if (Event.current.type == EventType.mouseDrag && rect.Contains(Event.current.mousePosition))
		{
			// Dragging is consumed inside the minimap even when no drag was started there, so it
			// never reaches the world view.
			Event.current.Use();
			
			if (moving)
			{
				// Converts the mouse to viewport coordinates with y flipped, e.g. a click at the
				// bottom-left of rect gives (0, 1 - 1) = (0, 0).
				MoveCamera((Event.current.mousePosition.x - rect.x) / rect.width, 1.0f - (Event.current.mousePosition.y - rect.y) / rect.height);
			}
		}
		else if (Event.current.type == EventType.mouseDown && rect.Contains(Event.current.mousePosition))
		{
			Event.current.Use();
			
			// Right button issues a move order to the first selection group; holding LeftShift
			// queues it instead of replacing current orders.
			if (Event.current.button == 1)
			{
				Vector3 target = targetMinimapCamera.ViewportToWorldPoint(new Vector2((Event.current.mousePosition.x - rect.x) / rect.width, 1.0f - (Event.current.mousePosition.y - rect.y) / rect.height));
				// The point is at the minimap camera's height: the order goes to the ground under it.
				RaycastHit hit;
				if (Physics.Raycast(target, Vector3.down, out hit, Mathf.Infinity, Singleton<GameManager>.Instance.groundLayer))
					target = hit.point;
				Order o = new Order(Order.Type.Move, target, null);

				foreach (var unit in Singleton<GameManager>.Instance.selectionsUnits[0])
				{
					if (!Input.GetKey(KeyCode.LeftShift))
					{
						unit.SetOrder(o, true);
					}
					else
						unit.AddOrder(o, true);
				}
			}
			else
			{
				// Any other button jumps the camera and starts a drag, which lasts until the next
				// mouseUp anywhere.
				MoveCamera((Event.current.mousePosition.x - rect.x) / rect.width, 1.0f - (Event.current.mousePosition.y - rect.y) / rect.height);
				
				moving = true;
			}
		}
		else if (moving && Event.current.type == EventType.mouseUp)
		{
			moving = false;
		}


		if (Event.current.type != EventType.Repaint)
			return;
		// Feedbacks are updated on repaints only, once a frame. Iterating a copy lets removals
		// happen on the live list; remain counts removals so i - remain stays the matching live
		// index, e.g. removing items 1 and 3 of 4 removes live indices 1 then 2.
		List<Feedback> feedbacksCopy = new List<Feedback>(feedbacks);
		for (int i = 0, remain = 0; i < feedbacksCopy.Count; ++i)
		{
			feedbacksCopy[i].Update(rect);
			if (feedbacksCopy[i].timeRemaining <= 0.0f)
			{
				feedbacks.RemoveAt(i - remain);
				++remain;
			}
		}
	}

	/// <summary>
	/// Keeps the camera's current height and moves only its x and z to the point under the minimap
	/// coordinate.
	/// </summary>
	void MoveCamera(float x, float y)
	{
		Vector3 target = targetMinimapCamera.ViewportToWorldPoint(new Vector2(x, y));
		target.y = transformCamera.position.y;
		transformCamera.position = target;
	}
}
