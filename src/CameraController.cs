using UnityEngine;

/// <summary>
/// Eases the camera between the pose it starts in and a fixed tilted pose, chosen by the string
/// state set from outside.
/// </summary>
public class CameraController : MonoBehaviour {

	private Vector3 originalPosition;
	private Quaternion originalRotation;
	private Vector3 tiltPosition;
	private Quaternion tiltRotation;
	
	private string cameraState = "PointingDown";
	private int speed = 5;

	// Use this for initialization
	void Start ()
	{
		//child object accessor
		originalPosition = gameObject.GetComponentInChildren<Transform>().position;
		originalRotation = gameObject.GetComponentInChildren<Transform>().rotation;
		
		// World-space tilt target: 30 up, 30 back and pitched 45 degrees, which aims the view at
		// the board centre.
		tiltPosition = new Vector3(0,30,-30);
		tiltRotation = Quaternion.Euler( new Vector3(45, 0, 0) );
	} //end of Start
	
	// Update is called once per frame
	void Update ()
	{
	
		switch( cameraState )
		{
		case "PointingDown":

			PointingDown();

			break; // end of PointingDown
		
		case "Tilting":

			Tilting();
			
			break; //end of Tilting
		} //end of switch for camera states
	
	} //end of update
	
	void PointingDown()
	{
		transform.position = Vector3.Lerp( transform.position, originalPosition, Time.deltaTime * speed );
		transform.rotation = Quaternion.Lerp( transform.rotation, originalRotation, Time.deltaTime * speed );
	} //end of PointingDown
	
	void Tilting()
	{
		transform.position = Vector3.Lerp( transform.position, tiltPosition, Time.deltaTime * speed );
		transform.rotation = Quaternion.Lerp( transform.rotation, tiltRotation, Time.deltaTime * speed );
	} //end of Tilting
	
	//sets new state for the camera state machine
	public void SetState(string newState)
	{
		cameraState = newState;
	} //end of SetState
	
} //end of CameraController
