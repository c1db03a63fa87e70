using UnityEngine;

/// <summary>
/// One of five tagged food cards: InHand rests at its dealt pose, OnTable lifts toward the camera
/// and locks the other four, CardSelected returns it.
/// </summary>
public class FoodCardBehavior : MonoBehaviour {

	private ParticleSystem particle;
	
	private Vector3 originalPosition;
	private Quaternion originalRotation;
	private Vector3 originalScale;
	
	private string cardState = "Idle";
	
	private bool mouseClicked = false;
	
	private int speed = 10;	
	
	private bool _cardLocked = true;
	private bool _cardPlayed = false;
	
	private bool _anyCardsPlayed = false;
	
	// Use this for initialization
	void Start ()
	{
		// The child particle system marks a card that is on the table.
		particle = gameObject.GetComponentInChildren<ParticleSystem>();
		
		//child object accessor
		originalPosition = gameObject.GetComponentInChildren<Transform>().position;
		originalRotation = gameObject.GetComponentInChildren<Transform>().rotation;
		originalScale = 	gameObject.GetComponentInChildren<Transform>().localScale;
	} //end of Start
	
	// Update is called once per frame
	void Update ()
	{
	
		//the card movement from where it spawns at player hand to object
		switch( cardState )
		{
		case "InHand":

			InHand();
			
			// A click toggles between hand and table; the flag is cleared every frame so one click
			// causes one switch.
			if( mouseClicked == true )
			{
				cardState = "OnTable";
			} //end of if for someone clicking mouse on card

			//set mouseClicked back to false
			mouseClicked = false;
			
			break; // end of InHand
		
		case "OnTable":
			
			OnTable();
			
			if( mouseClicked == true )
			{
				cardState = "InHand";
			} //end of if for someone clicking mouse on card
		
			//set mouseClicked back to false
			mouseClicked = false;
			
			break; //end of OnTable
		
		case "CardSelected":
			
			// Clicks while selected are dropped rather than kept for later.
			mouseClicked = false;
			
			CardSelected();
			
			break; //end of CardSelected
		} //end of switch for card states

	} //end of update
	
	
	void InHand()
	{
		_cardPlayed = false;
		
		
		particle.GetComponent<ParticleSystem>().Stop();

		
		transform.position = Vector3.Lerp(transform.position, originalPosition, Time.deltaTime * speed);
		transform.rotation = Quaternion.Lerp(transform.rotation, originalRotation, Time.deltaTime * speed);
		transform.localScale = Vector3.Lerp(transform.localScale, originalScale, Time.deltaTime * speed);
		
		
		//these loops check whether any card is played and unlock the cards otherwise
		string[] FoodCards = {"FoodCard1", "FoodCard2", "FoodCard3", "FoodCard4", "FoodCard5"};
		
		//reset _anyCardsPlayed to false
		_anyCardsPlayed = false;
		
		// Cards are unlocked only when none of the five is on the table, so returning the played
		// card frees the rest.
		for(int i = 0; i < FoodCards.Length; i++)
		{
			//check whether any card is played
			if(GameObject.FindGameObjectWithTag(FoodCards[i]).GetComponent<FoodCardBehavior>().IsCardPlayed() == true)
				_anyCardsPlayed = true;
		}
		
		//unlock any locked cards
		for(int i = 0; i < FoodCards.Length; i++)
		{
			//any cards that are locked and nothing is on the table, unlock them
			if( _anyCardsPlayed == false  && GameObject.FindGameObjectWithTag(FoodCards[i]).GetComponent<FoodCardBehavior>().IsCardLocked() == true )
			{
				GameObject.FindGameObjectWithTag(FoodCards[i]).GetComponent<FoodCardBehavior>().UnlockCard();
			}
		}//end of for loop checking if all cards are locked
		
	} //end of InHand
	
	
	//this function is used for cards that should be movable on the table
	public void BeingDealt(Vector3 FoodCardPosition, Quaternion FoodCardRotation)
	{
		//set our target reference position for the card back to default position

		originalPosition = FoodCardPosition;
		originalRotation = FoodCardRotation;

		//send message to child object to activate script
		transform.gameObject.GetComponentInChildren<MakeFoodCard>().SendMessage("CardSelected");



		//state changed to be movable by player
		cardState = "InHand";
	}
	
	void OnTable()
	{

		_cardPlayed = true;
		
		particle.GetComponent<ParticleSystem>().Play();
		
		string[] FoodCards = {"FoodCard1", "FoodCard2", "FoodCard3", "FoodCard4", "FoodCard5"};
		
		//gets current object tag to prevent locking itself
		string cardTag = this.gameObject.tag;
		
		//sets any other cards to locked.
		for(int i = 0; i < FoodCards.Length; i++)
		{
			// Skips itself so the played card keeps its collider and can be clicked back to the
			// hand.
			if( FoodCards[i] != cardTag )
			{
				GameObject.FindGameObjectWithTag(FoodCards[i]).GetComponent<FoodCardBehavior>().LockCard();
			}
		}
		
		//this defines our little 3D movement
		Quaternion newRot		= Quaternion.Euler( new Vector3(-45, 0, 0) );
		Vector3 newPos 			= new Vector3(0, 22, -22);		
		Vector3 newScale 		= new Vector3(0.8f, 1, 0.8f);
		
		//we are lerping the position, rotation, and scale
		transform.position 		= Vector3.Lerp( transform.position, newPos, Time.deltaTime * speed 	);
		transform.rotation 		= Quaternion.Lerp( transform.rotation, newRot, Time.deltaTime * speed 	);
		transform.localScale 	= Vector3.Lerp( transform.localScale, newScale, Time.deltaTime * speed 	);	
		

	} //end of OnTable
	
	public void CardSelected()
	{
		_cardPlayed = false;
		//stops the selected particle system
		particle.GetComponent<ParticleSystem>().Stop();
		
		//I figured a card back spinning would probably look annoying so it rises up first
		Vector3 newPos = originalPosition;
		// Half a unit up and toward +z so the card lifts clear while it turns back.
		newPos.y = newPos.y + 0.5f;
		newPos.z = newPos.z + 0.5f;
		
		//switcing back to default values
		transform.position 		= Vector3.Lerp( transform.position, newPos, Time.deltaTime * speed 			);
		transform.rotation 		= Quaternion.Lerp( transform.rotation, originalRotation, Time.deltaTime * speed 	);
		transform.localScale 	= Vector3.Lerp( transform.localScale, originalScale, Time.deltaTime * speed 	);
		
		
		string[] FoodCards = {"FoodCard1", "FoodCard2", "FoodCard3", "FoodCard4", "FoodCard5"};
		
		
		
		//reset _anyCardsPlayed to false
		_anyCardsPlayed = false;
		
		for(int i = 0; i < FoodCards.Length; i++)
		{
			//check whether any card is played
			if(GameObject.FindGameObjectWithTag(FoodCards[i]).GetComponent<FoodCardBehavior>().IsCardPlayed() == true)
				_anyCardsPlayed = true;
		}
		
		//unlock any locked cards
		for(int i = 0; i < FoodCards.Length; i++)
		{
			//any cards that are locked and nothing is on the table, unlock them
			if( _anyCardsPlayed == false  && GameObject.FindGameObjectWithTag(FoodCards[i]).GetComponent<FoodCardBehavior>().IsCardLocked() == true )
			{
				GameObject.FindGameObjectWithTag(FoodCards[i]).GetComponent<FoodCardBehavior>().UnlockCard();
			}
		}
		
		
		
	} //end of CardSelected
	
	
	
	
	#region PUBLIC METHODS FOR STATE MACHINE
	//monobehavior OnMouseDown handler
	public void OnMouseDown()
	{
		mouseClicked = true;
	} //end of OnMouseDown
	
	/// <summary>
	/// Lets other scripts act like a mouse click on this card.
	/// </summary>
	public void Selected()
	{
		mouseClicked = true;
	} //end of Selected
	
	//this way we don't have to interact with other food cards in other scripts
	public bool IsCardLocked()
	{
	 	return _cardLocked;
	} //end of IsCardLocked
	
	public void LockCard()
	{
		// Locking removes the collider, so OnMouseDown cannot fire on a locked card.
		Destroy(this.gameObject.GetComponent< MeshCollider >());
		
		_cardLocked = true;
	} //end of LockCard
	
	//unlocks card to be selected by player again
	public void UnlockCard()
	{
		// Unlock adds a collider each time; it is only called on cards whose flag shows locked.
		this.gameObject.AddComponent< MeshCollider >();
		
		_cardLocked = false;
	} //end of UnlockCard
	
	public bool IsCardPlayed()
	{
		return _cardPlayed;
	}//end of IsCardPlayed
	
	public string GetState()
	{
		return cardState;
	} //end of GetState
	
	public void SetState(string newState)
	{
		cardState = newState;
	} //end of SetState
	
	

	#endregion

} //end of FoodCardBehavior
