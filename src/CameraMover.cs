/*
 * Moves an RTS-style camera from mouse and keyboard input. Middle-button dragging pans it and ends
 * the frame early. Otherwise, screen-edge bands and arrow keys add up a ground direction, vertical
 * keys raise or lower it, and the scroll wheel zooms along the view. Pan and vertical speed come
 * from speedAcceleration, evaluated at the time spent moving without a break. All moves clamp to
 * the GameManager map bounds plus a margin and to the floor and ceiling heights.
 */
using UnityEngine;

using WelreNo;

public class CameraMover : MonoBehaviour {

	/// <summary>
	/// Width in pixels of the screen-edge band where the cursor pans the camera.
	/// </summary>
	public float borderAreaMove = 5f;

	public float mouseMove = 5f;

	public float angularSpeed = 4f;

	public float zoomSpeed = 1f;

	/// <summary>
	/// Maps the seconds of unbroken movement (timeMoving) to pan speed for edge, key and vertical
	/// moves.
	/// </summary>
	public AnimationCurve speedAcceleration;

	public float floorBorder;

	public float ceilingBorder = 5;

	private float timeMoving;
	
	
	public KeyCode forward = KeyCode.UpArrow;
	public KeyCode backward = KeyCode.DownArrow;
	public KeyCode left = KeyCode.LeftArrow;
	public KeyCode right = KeyCode.RightArrow;
	public KeyCode rotateLeft = KeyCode.Delete;
	public KeyCode rotateRight = KeyCode.PageDown;
	public KeyCode verticalUp = KeyCode.Home;
	public KeyCode verticalDown = KeyCode.End;
	
	/// <summary>
	/// How far past the map's x and z bounds the camera may go.
	/// </summary>
	public float thresholdOutOfBorder = 3f;

	/// <summary>
	/// Set by the horizontal and vertical moves during a frame; it decides whether timeMoving grows
	/// or resets.
	/// </summary>
	private bool moving = false;

	private GameManager gameManager;


	/// <summary>
	/// Zero means no drag is in progress, so the first drag frame only records the cursor.
	/// </summary>
	Vector3 lastMousePosition = Vector3.zero;

	// Use this for initialization
	void Start () {
		gameManager = Singleton<GameManager>.Instance;

	}

	/// <summary>
	/// Flattens the direction onto the ground plane, normalizes it, moves val units along it, then
	/// clamps x and z to the padded map bounds.
	/// </summary>
	void MoveCameraHorizontal( Vector3 direction , float val) {
		if (direction.y > 0.9999f && direction.y < -0.9999f)
			direction = transform.up;

		direction.y = 0;
		direction.Normalize ();
		direction = transform.position +  direction * val;
		direction.x = Mathf.Clamp (direction.x , gameManager.xyzMin[0] - thresholdOutOfBorder ,gameManager.xyzMax[0] + thresholdOutOfBorder);
		direction.z = Mathf.Clamp (direction.z , gameManager.xyzMin[2] - thresholdOutOfBorder ,gameManager.xyzMax[2] + thresholdOutOfBorder);
		transform.position = direction;
		moving = true;
	}

	/// <summary>
	/// Moves val units along the normalized direction and clamps only the height, between
	/// floorBorder and ceilingBorder.
	/// </summary>
	void MoveCameraVertical( Vector3 direction , float val) {
		direction.Normalize();
		direction = transform.position + direction * val;
		direction.y =  Mathf.Clamp(direction.y, floorBorder, ceilingBorder);
		transform.position = direction;
		moving = true;
	}
	
	/// <summary>
	/// Zoom step: vectAdd is taken before Normalize, so the move length is val times the input
	/// length. If it would cross the floor or ceiling, vectAdd is scaled so its y lands on that
	/// border. Example: at y 10 with floor 2 and vectAdd.y -16, vectAdd is divided by 2, giving a y
	/// change of -8.
	/// </summary>
	void MoveCameraDirectionnal( Vector3 direction, float val) {
		Vector3 vectAdd = (direction  * val);
		direction.Normalize ();
		if (transform.position.y + vectAdd.y < floorBorder)
			vectAdd /= vectAdd.y / (floorBorder - transform.position.y);
		else if( transform.position.y + vectAdd.y > ceilingBorder )
			vectAdd /= vectAdd.y / (ceilingBorder - transform.position.y); 

		direction = transform.position + vectAdd;
		direction.x = Mathf.Clamp (direction.x , gameManager.xyzMin[0] - thresholdOutOfBorder ,gameManager.xyzMax[0] + thresholdOutOfBorder);
		direction.y = Mathf.Clamp (direction.y, floorBorder, ceilingBorder);
		direction.z = Mathf.Clamp (direction.z , gameManager.xyzMin[2] - thresholdOutOfBorder ,gameManager.xyzMax[2] + thresholdOutOfBorder);

		transform.position = direction;
	}

	
	
	// Update is called once per frame
    
	void Update () {


		Vector3 direction = Vector3.zero;
		moving = false;
		

		if (Input.GetMouseButton (2)) {

			if(lastMousePosition != Vector3.zero)
			{
				// Dragging right gives a negative x, so the camera moves along -right, opposite to
				// the cursor.
				Vector3 mouseMoving = lastMousePosition - Input.mousePosition;
				
				
				direction +=  transform.right * mouseMoving.x;
				direction +=  transform.forward * mouseMoving.y;
				
				if(direction != Vector3.zero)
					MoveCameraHorizontal(direction, mouseMove* GameManager.deltaTime * mouseMoving.magnitude);
			}
			lastMousePosition = Input.mousePosition;
			// Dragging excludes edge, key and zoom input for the frame, and timeMoving is not
			// updated.
			return;
		}else if (lastMousePosition != Vector3.zero) {
			
			lastMousePosition = Vector3.zero;

		}
			if (Input.mousePosition.x >= 0 && Input.mousePosition.y >= 0 //Disable if the mouse is in bad screen dimension out from touch device
				&& Input.mousePosition.x < Screen.width && Input.mousePosition.y < Screen.height){	
				// Edge and key inputs sum into one vector, but MoveCameraHorizontal normalizes it,
				// so only its heading matters: edge plus key forward is not faster.
				if (Input.mousePosition.y > Screen.height - borderAreaMove) {
					direction +=  transform.forward;
				}else if (Input.mousePosition.y < borderAreaMove) {
					direction -=  transform.forward;
				}
				
				if (Input.mousePosition.x >  Screen.width - borderAreaMove) {
					direction +=  transform.right;
				}else if (Input.mousePosition.x < borderAreaMove) {
					direction -=  transform.right;
				}
			}
		
		
		//handle the keybord
		if (Input.GetKey (forward) ^ Input.GetKey (backward)) {
			// The XOR above leaves an axis still when both of its keys are held.
			if (Input.GetKey (forward))
				direction +=  transform.forward;
			else 
				direction -=  transform.forward;
		}
		
		if (Input.GetKey (left) ^ Input.GetKey (right)) {
			if (Input.GetKey (left))
				direction -=  transform.right;
			else 
				direction +=  transform.right;
		}
		
		// Vertical keys move at once, apart from the pan direction, and also set moving.
		if (Input.GetKey (verticalUp) ^ Input.GetKey (verticalDown)) {
			if (Input.GetKey (verticalUp))
				MoveCameraVertical( Vector3.up, speedAcceleration.Evaluate(timeMoving) * GameManager.deltaTime);
			else 
				MoveCameraVertical(  Vector3.up,- speedAcceleration.Evaluate(timeMoving) * GameManager.deltaTime);
		}


		if (direction != Vector3.zero) {
			MoveCameraHorizontal(direction, speedAcceleration.Evaluate(timeMoving) * GameManager.deltaTime);
		}

		// timeMoving grows while any move happened this frame and returns to 0 otherwise, so
		// speedAcceleration restarts from its curve start.
		if (moving) {			
			timeMoving += GameManager.deltaTime;
		}else {
			timeMoving = 0;
		}




		// Handle zoom
		float mouseDeltaY = Input.GetAxis("Mouse ScrollWheel");
		// Zoom does not set moving, so it neither uses nor extends the acceleration time.
		if (mouseDeltaY != 0)
			MoveCameraDirectionnal(transform.forward, mouseDeltaY * zoomSpeed);
		
	}
}
