/*
 * Deals five food cards from one spawn point, records the nutrient data of the cards the player
 * picks, and removes the hand, all driven by a string state read in Update. Outside code moves the
 * hand on through SetState; Dealing then moves itself to Selecting, and Selecting moves to
 * DataSaved once three cards are recorded. Cards report in through CardSelected, which fills the
 * flat list that GetCards returns.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HandBehavior : MonoBehaviour {
	public GameObject FoodCard1, FoodCard2, FoodCard3, FoodCard4, FoodCard5;
	private bool cardsMade = false;
	private string handState = "Idle",
	dishName;
	private int speed = 1;
	private Vector3 origPosition,
	handPosition, FoodCard1Position, FoodCard2Position, FoodCard3Position, FoodCard4Position, FoodCard5Position;
	private Quaternion origRotation, handRotation, FoodCard1Rotation, FoodCard2Rotation, FoodCard3Rotation, FoodCard4Rotation, FoodCard5Rotation;
	
	private GameObject card1, card2, card3, card4, card5;
	/// <summary>
	/// Each CardSelected call appends ten entries: the food ID string followed by nine boxed
	/// floats. Card k's ID therefore sits at index 10k.
	/// </summary>
	private System.Collections.ArrayList selectedCards = new System.Collections.ArrayList();
	
	void Start () {
		origPosition = new Vector3(0,1,-40);
		origRotation = Quaternion.Euler(new Vector3(0,0,0));
		handPosition = gameObject.transform.position;
		handRotation = gameObject.transform.rotation;

		// The prefab's own position is added to the hand position as an offset, without being
		// turned by the hand's rotation. Dealing reads these slots, so Start must run first.
		FoodCard1Position = handPosition + FoodCard1.transform.position;
		FoodCard1Rotation = handRotation * FoodCard1.transform.rotation;
		FoodCard2Position = handPosition + FoodCard2.transform.position;
		FoodCard2Rotation = handRotation * FoodCard2.transform.rotation;
		FoodCard3Position = handPosition + FoodCard3.transform.position;
		FoodCard3Rotation = handRotation * FoodCard3.transform.rotation;
		FoodCard4Position = handPosition + FoodCard4.transform.position;
		FoodCard4Rotation = handRotation * FoodCard4.transform.rotation;
		FoodCard5Position = handPosition + FoodCard5.transform.position;
		FoodCard5Rotation = handRotation * FoodCard5.transform.rotation;
	}
	
	void Update () {
		switch(handState)
		{
		case "Idle":
			break;
			
		case "Dealing":
			// Dealing leaves this state before its first yield, so only one coroutine deals.
			StartCoroutine(Dealing());
			break;

		case "Selecting":
			// A new coroutine starts every frame while the state is Selecting. Each one returns at
			// once until the list holds 30 entries.
			StartCoroutine (Selecting());
			break;
			
		case "DataSaved":
			DataSaved();
			break;

		case "Discarding":
			Discarding();
			break;
		}
	}
	
	void Idle () {
		
	}
	
	IEnumerator Dealing () {
		handState = "Idle";
		// The flag keeps a second deal from instantiating a second set of five cards.
		if (!cardsMade) {
			card1  = (GameObject)Instantiate (FoodCard1, origPosition, origRotation);
			card2  = (GameObject)Instantiate (FoodCard2, origPosition, origRotation);
			card3  = (GameObject)Instantiate (FoodCard3, origPosition, origRotation);
			card4  = (GameObject)Instantiate (FoodCard4, origPosition, origRotation);
			card5  = (GameObject)Instantiate (FoodCard5, origPosition, origRotation);
			cardsMade = true;
		}

		// Each card gets a single Lerp step, not a full slide. With speed 1 at 60 fps, t is about
		// 0.017, so a card lands under 2% of the way to its slot. Each yield of a plain value
		// waits one frame, so the cards move one per frame before BeingDealt hands them their
		// final poses.
		Vector3 v3Position = Vector3.Lerp (origPosition, FoodCard1Position, Time.deltaTime * speed);
		card1.transform.position = v3Position;
		yield return v3Position;

		v3Position = Vector3.Lerp (origPosition, FoodCard2Position, Time.deltaTime * speed);
		card2.transform.position = v3Position;
		yield return v3Position;

		v3Position = Vector3.Lerp (origPosition, FoodCard3Position, Time.deltaTime * speed);
		card3.transform.position = v3Position;
		yield return v3Position;
		
		v3Position = Vector3.Lerp (origPosition, FoodCard4Position, Time.deltaTime * speed);
		card4.transform.position = v3Position;
		yield return v3Position;

		v3Position = Vector3.Lerp (origPosition, FoodCard5Position, Time.deltaTime * speed);				
		card5.transform.position = v3Position;		
		yield return v3Position;

		card1.GetComponentInChildren<FoodCardBehavior>().BeingDealt(FoodCard1Position,FoodCard1Rotation);		
		card2.GetComponentInChildren<FoodCardBehavior>().BeingDealt(FoodCard2Position, FoodCard2Rotation);	
		card3.GetComponentInChildren<FoodCardBehavior>().BeingDealt(FoodCard3Position,FoodCard3Rotation);		
		card4.GetComponentInChildren<FoodCardBehavior>().BeingDealt(FoodCard4Position,FoodCard4Rotation);		
		card5.GetComponentInChildren<FoodCardBehavior>().BeingDealt(FoodCard5Position,FoodCard5Rotation);
		
		handState = "Selecting";
	}

	public IEnumerator Selecting () {
		// Each CardSelected call adds ten entries, so 3 * 10 = 30 means three cards are recorded.
		int _numParamsPassed = 10;
		if (selectedCards.Count == 3 * _numParamsPassed) {
			// Only the FoodCardBehavior components are removed, one second later. The card objects
			// stay until Discarding.
			Destroy(card1.GetComponentInChildren<FoodCardBehavior>(),1f);
			Destroy(card2.GetComponentInChildren<FoodCardBehavior>(),1f);
			Destroy(card3.GetComponentInChildren<FoodCardBehavior>(),1f);
			Destroy(card4.GetComponentInChildren<FoodCardBehavior>(),1f);
			Destroy(card5.GetComponentInChildren<FoodCardBehavior>(),1f);
			// Going Idle before the wait stops Update from starting further coroutines that would
			// pass the same check.
			handState = "Idle";
			yield return new WaitForSeconds (1f);
			handState = "DataSaved";			
		}
	}
	
	public void CardSelected (string foodID, 
							  float totalFat, 
							  float satFat, 
							  float monoFat, 
							  float polyFat, 
							  float cholesterol, 
							  float fiber, 
							  float sugars,
							  float sodium,
							  float protein) {
		// Repeats are not checked, and a fourth call before the check runs takes the count to 40,
		// which the equality test in Selecting does not match.
		selectedCards.Add(foodID);
		selectedCards.Add (totalFat);
		selectedCards.Add (satFat);
		selectedCards.Add (monoFat);
		selectedCards.Add (polyFat);
		selectedCards.Add (cholesterol);
		selectedCards.Add (fiber);
		selectedCards.Add (sugars);
		selectedCards.Add (sodium);
		selectedCards.Add (protein);
	}
	
	void DataSaved () {
	}

	public System.Collections.ArrayList GetCards () {
		// The live list is returned, not a copy.
		return selectedCards;
	}
	
	void Discarding() {
		// Each call removes only the first object found with that tag. The hand's own destruction
		// takes effect after this frame, so this runs once.
		Destroy(GameObject.FindGameObjectWithTag("FoodCard1"));
		Destroy(GameObject.FindGameObjectWithTag("FoodCard2"));
		Destroy(GameObject.FindGameObjectWithTag("FoodCard3"));
		Destroy(GameObject.FindGameObjectWithTag("FoodCard4"));
		Destroy(GameObject.FindGameObjectWithTag("FoodCard5"));
		Destroy (gameObject);
	}

	public void SetState (string newState) {
		handState = newState;
	}
	public string GetState () {
		return handState;
	}
}
