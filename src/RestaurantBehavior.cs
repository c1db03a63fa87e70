/*
 * Places a restaurant at the board cell under its owner's token and animates it with a string
 * state machine that Update polls. Start queues FindingLocation, which snaps the token position to
 * a cell centre, waits a second, then switches to Moving. Trigger contact toggles Shrink and Grow,
 * and in BeingSold a click hands the object to the board and game state before destroying it.
 */
using UnityEngine;
using System.Collections;

public class RestaurantBehavior : MonoBehaviour {
	
	/// <summary>
	/// Update runs the method matching this name; any unmatched string makes Update do nothing.
	/// </summary>
	private string _restaurantState;

	private bool	resized;
	
	private int speed = 10;
	private Vector3	newPos;
	private Quaternion newRot;
	
	private Vector3	origPos;
	private Quaternion origRot;
	
	private string tokenName;
	
	private float	xGridSize = 44.0f;
	private int		numRows = 8;
	/// <summary>
	/// Width of one cell in world units, set in Start: 44 / 8 = 5.5.
	/// </summary>
	private	float	xSize;

	private float	pixPerDeg = 12.8f; //(giving consideration to 4:3 aspect of Unity Editor's game window)

	
	void Start () {

		xSize = xGridSize / numRows;
		
		newRot = Quaternion.identity;

		_restaurantState = "FindingLocation"; //Start for restaurants instantiated after game start
	}

	void Update () {
		switch (_restaurantState) {
		case "Idle":
			Idle (); //State method - 
			break;
		case "FindingLocation":
			// FindingLocation leaves this state before its first yield, so only one coroutine runs.
			StartCoroutine(FindingLocation());
			break;
		case "Moving":
			Moving (); //State method - 
			break;
		case "Shrink":
			Shrink (); //State method - 
			break;
		case "Grow":
			Grow (); //State method - 
			break;
		case "UpdatingBoard":
			UpdatingBoard (); //State method -
			break;
		case "BeingSold":
			BeingSold (); //State method -
			break;
		}
	}
		
	void Idle () {}
	
	//This state finds the designating token and plans the position accordingly
	IEnumerator FindingLocation () {
		_restaurantState = "Idle";
			
		//Find token position
		if (this.gameObject.tag == "Restaurant1") {
			origPos = GameObject.FindGameObjectWithTag("Player1Token").GetComponent<Transform>().position;
			origRot = Quaternion.identity;
		}
		else {
			origPos = GameObject.FindGameObjectWithTag("Player2Token").GetComponent<Transform>().position;
			origRot = Quaternion.identity;	
		}
		
		Vector3	newPosition = origPos; //intermediate, final is newPos
		
		//prepare and set position
		if (newPosition.x < 0) {
			// Snaps to the centre of the cell holding the coordinate, e.g. x = -3: Floor(-0.545) =
			// -1, so -5.5 + 2.75 = -2.75. A coordinate of exactly 0 matches neither branch and is
			// left as is.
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
	
		origPos = newPosition;
		
		//set final position
		newPos.x = origPos.x + (xGridSize / (3.0f * pixPerDeg));
		newPos.y = origPos.y;
		newPos.z = origPos.z - (xGridSize / (3.0f * pixPerDeg));
		
		newRot = origRot;
		
		// Until this wait ends, the state stays "Idle".
		yield return new WaitForSeconds(1.0f);
		
		_restaurantState = "Moving";
	}
	
	void Moving () {
		// Lerp by deltaTime*10 closes a fixed share of the remaining gap each frame, so the
		// restaurant eases in and stays in Moving with no arrival check.
		transform.position = Vector3.Lerp (transform.position, newPos, Time.deltaTime * speed);
		transform.rotation = Quaternion.Lerp (transform.rotation, newRot, Time.deltaTime * speed);			
	}
	
	void UpdatingBoard () {
		// One-shot state: the board is told once, then the state drops back to Idle.
		GameObject.FindGameObjectWithTag ("GameBoard").GetComponent<GameBoardBehavior>().UpdatingRestaurant(this.gameObject);
		_restaurantState = "Idle";
	}
	
	void SetState (string newState) {
		_restaurantState = newState;
	}
	
	void OnTriggerStay (Collider other){
		// Unity calls this on every physics step while a collider overlaps, so the state is held
		// at Shrink.
		_restaurantState = "Shrink";
	}
	
	void Shrink () {
		Vector3	newScale = new Vector3 (0.5f, 0.5f, 0.5f);
		
		transform.position = Vector3.Lerp (transform.position, newPos, Time.deltaTime * speed);
		transform.rotation = Quaternion.Lerp (transform.rotation, newRot, Time.deltaTime * speed);
		transform.localScale = Vector3.Lerp (transform.localScale, newScale, Time.deltaTime * speed);
	
	}
	
	void OnTriggerExit (Collider other){
		_restaurantState = "Grow";
	}
	
	void Grow () {
		Vector3	newScale = new Vector3 (1.0f, 1.0f, 1.0f);
		
		// Heads back to the plain cell centre at full scale, unlike Shrink, which uses the offset
		// spot at half scale.
		transform.position = Vector3.Lerp (transform.position, origPos, Time.deltaTime * speed);
		transform.rotation = Quaternion.Lerp (transform.rotation, origRot, Time.deltaTime * speed);
		transform.localScale = Vector3.Lerp (transform.localScale, newScale, Time.deltaTime * speed);	
	}
	
	void BeingSold () {
	}
	
	public void OnMouseDown() {
		// Clicks act only in BeingSold; the board and game state are updated before Destroy, which
		// takes effect at the end of the frame.
		if (_restaurantState == "BeingSold") {
			GameObject.FindGameObjectWithTag ("GameBoard").GetComponent<GameBoardBehavior>().RemovingRestaurant(this.gameObject);
			GameObject.FindGameObjectWithTag ("StateMachine").GetComponent<GameState>().SetState("PropertySold");
			Destroy (this.gameObject);
		}
	}
}
