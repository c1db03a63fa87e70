/*
 * Tilts the turn indicator toward one of two fixed rotations, slerping at rate 4 each frame so it
 * eases in. SetState(1) or SetState(2) plays the particle system and switches the target, and any
 * other number is ignored.
 */
using UnityEngine;

public class TurnIndicatorBehavior : MonoBehaviour {

	string iconState;
	bool mouseClicked;
	int speed;

	// Use this for initialization
	void Start () {
		iconState = "Player1";
		speed = 4;
	}
	
	// Update is called once per frame
	void Update () {
		switch (iconState) {
			case "Player1":
				Player1();
				break;
			case "Player2":
				Player2();
				break;
		}
	}

	void Player1 () {
		Quaternion newRot = Quaternion.Euler(new Vector3(0.0f, 0.0f, 20.0f));

		transform.rotation = Quaternion.Slerp(transform.rotation, newRot, Time.deltaTime * speed);
	}

	void Player2 () {
		// Flipped 180 degrees about x, with the tilt mirrored to -20.
		Quaternion newRot = Quaternion.Euler(new Vector3(180.0f, 0.0f, -20.0f));
		
		transform.rotation = Quaternion.Slerp(transform.rotation, newRot, Time.deltaTime * speed);
	}
	
	public void SetState(int playerTurn) {
		switch (playerTurn) {
		case 1:
			GetComponent<ParticleSystem>().Play();
			iconState = "Player1";
			break;
		case 2:
			GetComponent<ParticleSystem>().Play();
			iconState = "Player2";
			break;

		}
	}
}
