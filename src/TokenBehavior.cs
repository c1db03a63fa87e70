/*
 * Moves a player token between the centres of an 8 by 8 grid of 5.5-unit cells through a string
 * state machine polled in Update. While the token is moveable, a click on the board in Idle picks
 * a snapped target, and EvaluateMove walks there. The MovingToken state instead picks a random
 * diagonal neighbour, and LerpPlayer2 walks to it. Both paths call the board's Saving and
 * ClearOccupancy before leaving a cell and UpdatingToken on arrival, and Lock and Unlock gate
 * every movement state.
 */
using UnityEngine;

public class TokenBehavior : MonoBehaviour {
	
	/// <summary>
	/// Only the four names handled in Update do anything; other scripts change it through SetState.
	/// </summary>
	private string _tokenState = "Idle";
	
	public GameObject GameBoard;
	private Rect BoardRect;
	
	private float	boardWidth = 563.2f;	//the board's 44 world units at pixPerDeg
	private float	boardHeight = 563.2f;
	[System.NonSerialized]	//does not show in editor
	public	bool moveable;
	
	private	float	xGridSize = 44.0f;
	private int		numRows = 8;
	
	private	float	xSize;
	
	public float	keyMoveSpeed = 0.05f;
	
	private Transform	myTransform;
	private Vector3		destinationPosition;
	private float		destinationDistance;
	
	public bool clickToMove;
	public float clickMoveSpeed;

	private	float	pixPerDeg; //(giving consideration to 4:3 aspect of Unity Editor's game window)
	
	/// <summary>
	/// Target of a random MovingToken step, kept for LerpPlayer2 to walk toward.
	/// </summary>
	private	Vector3	pos;
	
	void Start() {
	
		pixPerDeg = 12.8f;
		
		// Board rectangle is centred in screen pixels with a fixed 563.2 by 563.2 size; clicks outside
		// it are ignored.
		BoardRect = new Rect(Screen.width/2 - boardWidth/2, Screen.height/2 - boardHeight/2, boardWidth, boardHeight);
		
		xSize = xGridSize / numRows;
		
		myTransform = transform;
		destinationPosition = myTransform.position;
	}

	void Update () {
		
		switch (_tokenState) {
			case "Idle":
				Idle(); //State method - 
				break;
			case "EvaluateMove":
				EvaluateMove(); //State method - 
				break;
			case "MovingToken":
				MovingToken(); //State method - 
				break;
			case "LerpPlayer2":
				LerpPlayer2(); //State method -
				break;
		}
	}
	
	void Idle () {
		
		if (moveable) {
			if (Input.GetMouseButtonDown(0) && BoardRect.Contains(Input.mousePosition)) {
	
				GameObject.FindGameObjectWithTag ("GameBoard").GetComponent<GameBoardBehavior>().Saving();
				
				GameObject.FindGameObjectWithTag ("GameBoard").GetComponent<GameBoardBehavior>().ClearOccupancy(this.gameObject);
				
				destinationPosition = Input.mousePosition;
				
				// Converts the pixel offset from the screen centre into world units, with mouse y
				// becoming world z: on a 1024 by 768 screen a click at (700, 500) gives x = 188 /
				// 12.8 = 14.69 and z = 116 / 12.8 = 9.06.
				destinationPosition.x = (Input.mousePosition.x - Screen.width/2) / pixPerDeg;
				destinationPosition.y = 0;
				destinationPosition.z = (Input.mousePosition.y - Screen.height/2) / pixPerDeg;
				
				Vector3 newPosition = destinationPosition;
				
				// Cell-centre snap: 14.69 becomes Floor(2.67) * 5.5 + 2.75 = 13.75 and 9.06
				// becomes 8.25; an exact 0 is left as is.
				if (newPosition.x < 0) {
					newPosition.x = -Mathf.Abs(Mathf.Floor(newPosition.x / xSize) * xSize + xSize / 2);
				}
				else if (newPosition.x > 0) {
					newPosition.x = Mathf.Abs(Mathf.Floor(newPosition.x / xSize) * xSize + xSize / 2);			
				}
				if (newPosition.z < 0) {
					newPosition.z = -Mathf.Abs(Mathf.Floor(newPosition.z / xSize) * xSize + xSize / 2);
				}
				else if (newPosition.z > 0) {
					newPosition.z = Mathf.Abs(Mathf.Floor(newPosition.z / xSize) * xSize + xSize / 2);			
				}
					
				destinationPosition = newPosition;	

				_tokenState = "EvaluateMove";
			}
		}
				
		//Lerp token direction
		Quaternion idleRot = Quaternion.LookRotation(Vector3.back);
		// Runs on every Idle frame, even while locked, easing the token to face -z.
		myTransform.rotation = Quaternion.Lerp(transform.rotation, idleRot, Time.deltaTime * 4);
	}
	
	void EvaluateMove () {
		if (moveable) {
			// Distance is measured in 3D, and the target's y has been set to 0.
			destinationDistance = Vector3.Distance(destinationPosition, myTransform.position);
			
			//stop moving toward destination and snap to grid
			if (destinationDistance < 0.5f) {
				// Within 0.5 units the walk ends: the board snaps the token to its cell and
				// records it, and control returns to Idle.
				clickMoveSpeed = 0.0f;
				
				//Animation - force to Standing here to make sure animation loop is reset
				this.gameObject.GetComponentInChildren<AnimationState>().SetState("Standing");
				
				GameObject.FindGameObjectWithTag ("GameBoard").GetComponent<GameBoardBehavior>().SnapToGrid(this.gameObject);
				
				GameObject.FindGameObjectWithTag ("GameBoard").GetComponent<GameBoardBehavior>().UpdatingToken(this.gameObject);
				
				_tokenState = "Idle";
			}
			
			//else make sure distance is big enough and continue moving
			else if (destinationDistance > 0.5f) {
				// Walking speed in units per second; MoveTowards never overshoots the target.
				clickMoveSpeed = 8.0f;
				
				//Animation
				this.gameObject.GetComponentInChildren<AnimationState>().SetState("Walking");
			}
			
			//Lerp token direction
			if (destinationDistance > 0.5f) {
				Quaternion	newRot = Quaternion.LookRotation(destinationPosition - transform.position);
				
				// Rotation is set outright to face the target, not eased as in Idle.
				myTransform.rotation = newRot;
				myTransform.position = Vector3.MoveTowards(myTransform.position, destinationPosition, clickMoveSpeed*Time.deltaTime);
			}
		}
	}
	
	public void Unlock () {
		moveable = true;
	}
	
	public void Lock () {
		moveable = false;
	}
	
	/// <summary>
	/// Runs each frame the state is MovingToken, so the board is saved and the cell cleared again
	/// on every call, including retries.
	/// </summary>
	public void MovingToken () {
		if (moveable) {
				
			//Save old position and clear board
			GameObject.FindGameObjectWithTag ("GameBoard").GetComponent<GameBoardBehavior>().Saving();
	
			GameObject.FindGameObjectWithTag ("GameBoard").GetComponent<GameBoardBehavior>().ClearOccupancy(this.gameObject);
				
			Vector3 pos = transform.position;
			
			// Each axis moves one cell forward or back on its own, so the step is always diagonal;
			// a roll of 0.5 or more means +1.
			float coin = Random.Range(0.0f, 1.0f);
				
			if (coin >= 0.5f) {
				coin  = 1.0f;
			}
			else {
				coin = -1.0f;
			}
			
			pos.x = pos.x + (coin * xSize);		
			pos.y = 0;
			
			coin = Random.Range(0.0f, 1.0f);
				
			if (coin >= 0.5f) {
				coin  = 1.0f;
			}
			else {
				coin = -1.0f;
			}
			
			pos.z = pos.z + (coin * xSize);		
			
			Vector3 newPosition = pos;
			
			if (newPosition.x < 0) {
				newPosition.x = -Mathf.Abs(Mathf.Floor(newPosition.x / xSize) * xSize + xSize / 2);
			}
			else if (newPosition.x > 0) {
				newPosition.x = Mathf.Abs(Mathf.Floor(newPosition.x / xSize) * xSize + xSize / 2);			
			}
			if (newPosition.z < 0) {
				newPosition.z = -Mathf.Abs(Mathf.Floor(newPosition.z / xSize) * xSize + xSize / 2);
			}
			else if (newPosition.z > 0) {
				newPosition.z = Mathf.Abs(Mathf.Floor(newPosition.z / xSize) * xSize + xSize / 2);			
			}
				
			pos = newPosition;	
			
			// Board bounds of -22 to 22 on x and z; a token at z = -19.25 stepping -5.5 reaches
			// -24.75 and is rejected.
			Rect	testRect = new Rect(-xGridSize/2, -xGridSize/2, xGridSize, xGridSize);
			Vector2 testVec = new Vector2(pos[0], pos[2]);
			
			if (testRect.Contains(testVec)) {
				
				// Writes the field, which the local pos shadows.
				this.pos = pos;
				_tokenState = "LerpPlayer2";
			}
			else {
				// An off-board pick reports MovingPlayer2 to the game state and leaves this token
				// in MovingToken.
				GameObject.FindGameObjectWithTag ("StateMachine").GetComponent<GameState>().SetState("MovingPlayer2");
			}
		}
	}
	
	
	void LerpPlayer2 () {
		
		if (moveable) {
					
			// Mirrors EvaluateMove toward the stored random target but skips SnapToGrid, since
			// that target is already a cell centre.
			destinationDistance = Vector3.Distance(pos, myTransform.position);
			
			//stop moving toward destination and snap to grid
			if (destinationDistance < 0.5f) {
				clickMoveSpeed = 0.0f;
								
				//Animation - force to Standing here to make sure animation loop is reset
				this.gameObject.GetComponentInChildren<AnimationState>().SetState("Standing");
				
				GameObject.FindGameObjectWithTag ("GameBoard").GetComponent<GameBoardBehavior>().UpdatingToken(this.gameObject);
				
				_tokenState = "Idle";
			}
	
			//else make sure distance is big enough and continue moving
			else if (destinationDistance > 0.5f) {
				clickMoveSpeed = 8.0f;
				
				//Animation
				this.gameObject.GetComponentInChildren<AnimationState>().SetState("Walking");
			}
			
			//Lerp token direction
			if (destinationDistance > 0.5f) {
				Quaternion	newRot = Quaternion.LookRotation(pos - transform.position);
				
				myTransform.rotation = newRot;
				myTransform.position = Vector3.MoveTowards(myTransform.position, pos, clickMoveSpeed*Time.deltaTime);
			}
		}
	}
	
	
	/// <summary>
	/// Replaces the state with no check; an unknown name leaves Update doing nothing.
	/// </summary>
	public void SetState (string newState) {
		_tokenState = newState;
	}
}
