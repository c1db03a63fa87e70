using UnityEngine;

/// <summary>
/// Moves, turns and scales the bank between its start pose and a smaller offset pose whenever any
/// collider enters or leaves its trigger.
/// </summary>
public class BankBehavior : MonoBehaviour {

	private bool resized = false;	
	
	private string tokenName;
	private float xGridSize = 44f;
	private int numRows = 8;
	private float pixPerDeg = 10;
	private float xSize;
	
	//positions of the bank
	private Vector3 origPos;
	private Quaternion origRot;
	private Vector3 origScale;
	private Vector3 newPos;
	private Quaternion newRot;
	private Vector3 newScale;
	
	private string _bankState = "Idle";
	private int speed = 10;

	
	// Use this for initialization
	void Start ()
	{
		//center location findings
		xSize = xGridSize/numRows;

		//easy casting variables
		origPos = gameObject.transform.position;
		origRot = Quaternion.identity;
		origScale = new Vector3(1,1,1);
		
		newPos = origPos;
		//Move bank over in x and z
		newPos.x = newPos.x + xGridSize/(3*pixPerDeg);
		newPos.z = newPos.z - xGridSize/(3*pixPerDeg);
		
		newRot = origRot;
		
		// Half size while a token is over the bank; Grow returns it to 1,1,1, not to the scale it
		// had in the scene.
		newScale = new Vector3(0.5f, 0.5f, 0.5f);
		
	} //end of Start
	
	// Update is called once per frame
	void Update ()
	{
		// States change only from the trigger callbacks, and after the first trigger the bank
		// never goes back to Idle, so it keeps lerping every frame.
		switch( _bankState )
		{
			case "Idle":
				
				Idle();
			
				break; // end of Idle
			
			case "Shrink":
				
				Shrink();
				
				break; //end of Shrink
			
			case "Grow":

				Grow();
				
				break;
		} //end of switch for bank states
		
	} //end of update
	
	void Idle()
	{
		
	} //end of idle
	
	void OnTriggerEnter ( Collider other )
	{
		_bankState = "Shrink";		
	} //end of OnTriggerEnter
	
	void Shrink()
	{
		// Lerping from the current transform by deltaTime * speed eases toward the target without
		// ever landing on it exactly; at 60 fps each frame closes about a sixth of the gap.
		transform.position = Vector3.Lerp(transform.position, newPos, Time.deltaTime * speed);
		transform.rotation = Quaternion.Lerp(transform.rotation, newRot, Time.deltaTime * speed);
		transform.localScale = Vector3.Lerp(transform.localScale, newScale, Time.deltaTime * speed);
	} //end of Shrink
	
	void OnTriggerExit ( Collider other )
	{
		_bankState = "Grow";
	} //end of OnTriggerExit
	
	void Grow()
	{
		transform.position = Vector3.Lerp(transform.position, origPos, Time.deltaTime * speed);
		transform.rotation = Quaternion.Lerp(transform.rotation, origRot, Time.deltaTime * speed);
		transform.localScale = Vector3.Lerp(transform.localScale, origScale, Time.deltaTime * speed);
	} //end of Grow
	

	
} //end of BankBehavior Script
