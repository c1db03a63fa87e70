/*
 * Moves a challenge card between its deck spot and a raised table spot, driving MakeQCard through
 * SendMessage. BeingPlayed, set from outside, lasts one frame: it starts the particles and sends
 * CardSelected. OnTable then eases the card into view until a click tells the GameState object to
 * deal hands and sends the card back to InDeck.
 */
using UnityEngine;

public class QCardBehavior : MonoBehaviour {
	private ParticleSystem particle;
	
	private string cardState = "InDeck";
	private int speed = 5;
	private Vector3 originalPosition;
	private Quaternion originalRotation;
	private bool mouseClicked = false;
	
	void Start () {
		particle = this.gameObject.GetComponentInChildren<ParticleSystem>();
		// GetComponentInChildren checks this object first, so this records the card's own starting
		// pose.
		originalPosition = this.gameObject.GetComponentInChildren<Transform>().position;
		originalRotation = this.gameObject.GetComponentInChildren<Transform>().rotation;
	}
	
	void Update () {
		switch(cardState)
		{
		case "InDeck":
			InDeck();
			break;
			
		case "BeingPlayed":
			BeingPlayed();
			break;
			
		case "OnTable":
			OnTable();
			mouseClicked = false;
			break;
		}
	}
	
	void InDeck () {
		particle.GetComponent<ParticleSystem>().Stop();
		transform.position = Vector3.Lerp (transform.position, originalPosition, Time.deltaTime * speed);
		transform.rotation = Quaternion.Lerp (transform.rotation, originalRotation, Time.deltaTime * speed);
		// CardDeselected is sent every frame the card is in the deck, so MakeQCard keeps clearing
		// its text.
		this.gameObject.GetComponentInChildren<MakeQCard>().SendMessage("CardDeselected");
	}
	
	void BeingPlayed () {
		mouseClicked = false;
		particle.GetComponent<ParticleSystem>().Play();
		this.gameObject.GetComponentInChildren<MakeQCard>().SendMessage("CardSelected");
		cardState = "OnTable";
	}
	
	void OnTable () {
		if (mouseClicked) {
			GameObject.FindGameObjectWithTag("StateMachine").GetComponentInChildren<GameState>().SetState("DealingHands");
			cardState = "InDeck";
		}
		Quaternion Rot = Quaternion.Euler(new Vector3(-45,0,0));
		Vector3 Pos = new Vector3(0, 22, -22);
		transform.position = Vector3.Lerp (transform.position, Pos, Time.deltaTime * speed);
		transform.rotation = Quaternion.Lerp (transform.rotation, Rot, Time.deltaTime * speed);
	}
	
	void OnMouseDown () {
		mouseClicked = true;
	}

	public void SetState(string newState){
		cardState = newState;
	}
}
