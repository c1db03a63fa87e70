using UnityEngine;
using System.Collections;

/// <summary>
/// Checkbox on a food card: one click while the card is on the table marks it checked and hands the
/// card's nutrition values to the player hand.
/// </summary>
public class CheckBoxBehavior : MonoBehaviour {

	public Texture checkedBox;
	public Texture uncheckedBox;
	
	private string boxState = "Unchecked";
	private bool checkable = false;

	private string cardState;
	
	//the carddata for the particular foodcard
	private string _foodID;
	//CARDDATA FOR THIS FOODCARD
	#region CARDDATA VARIABLES
	
	private float _totalFat;
	private float _satFat;
	private float _monoFat;
	private float _polyFat;
	private float _cholesterol;
	private float _fiber;
	private float _sugars;
	private float _sodium;
	private float _protein;
	#endregion


	// Use this for initialization
	void Start ()
	{
	}
	

	// Update is called once per frame
	void Update ()
	{
		//get the card state from the FoodCardBehavior script
		cardState = transform.parent.gameObject.GetComponentInChildren<FoodCardBehavior>().GetState();
		
		//only check if food card is on the table and actually interactive
		if (cardState == "OnTable" ) checkable = true;
		else checkable = false;
	
		switch( boxState )
		{
		
		case "Unchecked":
				break;
		
		case "Checked":
				break;
		
		} //end of check box states
	
	} //end of update
	
	
	/// <summary>
	/// Runs as a coroutine so the half-second wait lets the selection particles play before the
	/// hand gets the card.
	/// </summary>
	IEnumerator OnMouseDown()
	{
		
		// The box never returns to Unchecked in this class, so each card can be submitted only
		// once.
		if (checkable == true && boxState == "Unchecked")
		{
		
			boxState = "Checked";
		
			Transform thisCard = this.gameObject.transform.root;
			thisCard.Find("SelectionPlane").GetComponent<ParticleSystem>().Play();
		
			gameObject.GetComponent<Renderer>().material.SetTexture("_MainTex",checkedBox);
		
			//wait until animation stopped
			yield return new WaitForSeconds (0.5f);
		
		
			//pass in food data
			GameObject.FindGameObjectWithTag("PlayerHand").GetComponentInChildren<HandBehavior>().CardSelected(	_foodID, 
																												_totalFat, 
																												_satFat, 
																												_monoFat, 
																												_polyFat, 
																												_cholesterol, 
																												_fiber, 
																												_sugars, 
																												_sodium, 
																												_protein		);
																												
			//tell the food card it was selected
			transform.parent.gameObject.GetComponentInChildren<FoodCardBehavior>().SetState("CardSelected");
			

		} //end of if
		
	}//end of OnMouseDown
	
	#region PUBLIC METHODS FOR BUG CHECKING
	
	public string GetState()
	{
		return boxState;
	} //end of GetState

	public void SetFoodID(	string foodID,
							float totalFat,
							float satFat,
							float monoFat,
							float polyFat,
							float cholesterol,
							float fiber,
							float sugars,
							float sodium,
							float protein )
	{	
		_foodID = foodID;
		
		_totalFat = totalFat;
		
		_satFat = satFat;
		
		_monoFat = monoFat;
		
		_polyFat = polyFat;
		
		_cholesterol = cholesterol;
		
		_fiber = fiber;
		
		_sugars = sugars;
		
		_sodium = sodium;
		
		_protein = protein;
		
	} //end of food data
	#endregion
} //end of CheckBoxBehavior
