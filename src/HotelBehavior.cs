/*
 * Shrinks and shifts this object when a collider enters its trigger, and restores it when a
 * collider leaves. The trigger callbacks only set the state; Update then eases position, rotation
 * and scale toward the target every frame, with no end condition.
 */
using UnityEngine;

public class HotelBehavior : MonoBehaviour {
	private float xGridSize = 44f;
	private int numRows = 8, speed = 10;
	private float pixPerDeg = 10f;
	private string _hotelState = "Idle";
	private float xSize;
	private bool resized = false;
	private string tokenName;

	//relocation
	private Vector3 origPos, newPos, origScale, newScale;
	private Quaternion origRot, newRot;
	
	void Start () {
		xSize = xGridSize/numRows;
		origPos = gameObject.transform.position;
		// The restore targets are identity rotation and unit scale, not the object's starting
		// rotation and scale.
		origRot = Quaternion.identity;
		origScale = new Vector3 (1,1,1);
		
		newPos = origPos;
		// 44 / (3 * 10) is about 1.47 units, so the hotel slides that far in +x and in -z while
		// shrinking.
		newPos.x += xGridSize / (3 * pixPerDeg);
		newPos.z -= xGridSize / (3 * pixPerDeg);
		
		newRot = origRot;
		newScale = new Vector3(0.5f,0.5f,0.5f);
	}
	
	void Update () {
		
		switch (_hotelState) {
		case "Idle":
			Idle();
			break;
			
		case "Shrink":
			Shrink();
			break;

		case "Grow":
			Grow();
			break;
		}
	}
	
	void Idle () {
		
	}
	
	void OnTriggerEnter (Collider other) {
		_hotelState = "Shrink";
	}
	
	void Shrink () {
		// With speed 10 at 60 fps, t is about 0.17, so each frame covers a sixth of the remaining
		// gap; Lerp clamps t at 1.
		transform.position = Vector3.Lerp(gameObject.transform.position, newPos, Time.deltaTime * speed);
		transform.rotation = Quaternion.Lerp(gameObject.transform.rotation, newRot, Time.deltaTime * speed);
		transform.localScale = Vector3.Lerp(gameObject.transform.localScale, newScale, Time.deltaTime * speed);
	}
	
	void OnTriggerExit (Collider other) {
		_hotelState = "Grow";
	}
	
	void Grow () {
		transform.position = Vector3.Lerp(gameObject.transform.position, origPos, Time.deltaTime * speed);
		transform.rotation = Quaternion.Lerp(gameObject.transform.rotation, origRot, Time.deltaTime * speed);
		transform.localScale = Vector3.Lerp(gameObject.transform.localScale, origScale, Time.deltaTime * speed);
	}
}
