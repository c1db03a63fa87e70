/*
 * Draws the in-game HUD with immediate-mode GUI: each string field that is non-null shows as a
 * label or button on every OnGUI pass, and null hides it. Other scripts fill these fields through
 * the public setters. The buy, sell, do-nothing, Play and Repeat buttons report a state name to
 * the GameState on the StateMachine-tagged object. TurnEnded and SetTimer are coroutines and run
 * only when started with StartCoroutine.
 */
using UnityEngine;
using System.Collections;

public class hudGUI : MonoBehaviour {

	public GUISkin hudSkin;

	private	string	dispStr;
	private string	player1Str;
	private	string	player2Str;
	private	string	timerStr;
	private	string	dishName = string.Empty;
	private	string	challangeStr;
	private int		timeExpired;
	
	private	string	namePrompt;
	
	private	string	buyStr;
	private	string	sellStr;
	private	string	nothingStr;
	private string playStr;
	private string repeatStr;
	
	[System.NonSerialized]	//does not show in editor
	public string[]	currentChallenge = new string[2];
	
	void Start () {
	}

	void Update () {

	}

	void OnGUI() {
		
		//prepare GUI Skin
		if (hudSkin) {
			GUI.skin = hudSkin;
		} else {
			Debug.Log ("HUD GUI: GUI Skin object missing!");
		}
		

		//DispStr - for end message
		if (dispStr != null) {
			GUI.Label(new Rect(Screen.width/4 - 10, Screen.height/2 - Screen.height/8 - 10, Screen.width/2 + 20, Screen.height/4 + 20), dispStr, "window");
		}
		
		//Challenge String
		if (challangeStr != null) {
			GUI.Label(new Rect(Screen.width/2 - 155, 10, 310, 80), "CURRENT CHALLENGE\n" + challangeStr, "button");
		}

		//Player 1 String 
		if (player1Str != null) {
			GUI.Label(new Rect(10, 10, 160, 140), player1Str, "button");
		}

		//Player 2 String 
		if (player2Str != null) {
			GUI.Label(new Rect(Screen.width - 170, 10, 160, 140), player2Str, "button");
		}

		//Timer String
		if (timerStr != null) {
			GUI.Label(new Rect(Screen.width - 130, Screen.height - 50, 120, 40), timerStr, "button");
		}

        
        //BuyStr
        if (buyStr != null && GUI.Button (new Rect (20, Screen.height/2-120, 120, 60), buyStr, "button")) { 
					// Reached only when buyStr is non-null and the button is clicked, since the &&
					// keeps a null label from drawing a button; the buttons stay until
					// DeactivatePurchasingButtons clears them.
					GameObject.FindGameObjectWithTag ("StateMachine").GetComponent<GameState>().SetState("PurchasingRestaurant");
		}
		
		//sellStr
        if (sellStr != null && GUI.Button (new Rect (20, Screen.height/2-30, 120, 60), sellStr, "button")) { 
		GameObject.FindGameObjectWithTag ("StateMachine").GetComponent<GameState>().SetState("ConvertingRestaurant");
		}
		
		//standStr
        if (nothingStr != null && GUI.Button (new Rect (20, Screen.height/2 + 60, 120, 60), nothingStr, "button")) { 
			GameObject.FindGameObjectWithTag ("StateMachine").GetComponent<GameState>().SetState("DoingNothing");
		}
		
		//end of game buttons
		if (playStr != null && GUI.Button (new Rect (Screen.width/2 - 90, Screen.height - 140, 80, 50), playStr, "button")) { 
			KillDisplay();
			KillInstructions();
			// Play also switches off the Blur component on this object, which Repeat leaves on.
			this.gameObject.transform.GetComponent<Blur>().enabled = false;
			GameObject.FindGameObjectWithTag ("StateMachine").GetComponent<GameState>().SetState("DeterminingRound");
		}
		
        if (repeatStr != null && GUI.Button (new Rect (Screen.width/2 + 10, Screen.height - 140, 80, 50), repeatStr, "button")) { 
			KillDisplay();
			KillInstructions();
			GameObject.FindGameObjectWithTag ("StateMachine").GetComponent<GameState>().SetState("ReadingInstructions");
		}
	}
	
	public IEnumerator TurnEnded() {
		// Clearing timerStr does not stop a running SetTimer, which writes it again on its next
		// tick.
		timerStr = null;
		dispStr = "Turn Ended!";
		// The end message shows for 2 seconds, then it and the challenge are cleared.
		yield return new WaitForSeconds(2);
		dispStr = null;
		challangeStr = null;
	}
	
	/// <summary>
	/// paramsArray needs at least two entries, highest then lowest.
	/// </summary>
	public void UpdateChallenge(string[] paramsArray) {
		string	Highest = paramsArray[0];
		string	Lowest = paramsArray[1];
		
		currentChallenge[0] = paramsArray[0];
		currentChallenge[1] = paramsArray[1];
		
	    challangeStr = "Highest: " + Highest + "\nLowest: " + Lowest;
	}
	
	public string[] GetChallenge() {
		return currentChallenge;	
	}
		
	public void UpdatePlayer1(int[] paramsArray) {
		
		int Round = paramsArray[0];
		int maxRounds = paramsArray[1];
		int Wins = paramsArray[2];
		int Property = paramsArray[3];
		int Assets = paramsArray[4];
		
		// Integer division truncates assets to whole thousands: 12500 shows as $12k.
		player1Str = "PLAYER 1\n" + "Round: " + Round + "/" + maxRounds + "\nWins: " + Wins + "\nProperty: " + Property + "\nAssets: $" + Assets / 1000 + "k";
	}
		
	public void UpdatePlayer2(int[] paramsArray) {
		
		int Round = paramsArray[0];
		int maxRounds = paramsArray[1];
		int Wins = paramsArray[2];
		int Property = paramsArray[3];
		int Assets = paramsArray[4];
		
		player2Str = "PLAYER 2\n" + "Round:" + Round + "/" + maxRounds + "\nWins: " + Wins + "\nProperty: " + Property + "\nAssets: $" + Assets / 1000 + "k";
	}

	public void ActivateBuyButton(string _buyStr) {
		buyStr = _buyStr;
	}
	

	public void ActivateSellButton(string _sellStr) {
		sellStr = _sellStr;
	}
	
	
	public void ActivateStandButton() {
		nothingStr = "Do \nNothing";
	}
	
	
	public void DeactivatePurchasingButtons() {
		buyStr = null;
		sellStr = null;
		nothingStr = null;
	}
	
	
	public IEnumerator SetTimer(int trialTime) {
		timeExpired = 0;
		

		while (timeExpired < trialTime) {
			// Shows 0 up to trialTime-1, one value per second: for 3 it shows 0/3, 1/3 and 2/3,
			// then clears; a value of 0 or less clears at once.
			timerStr = "Time: " + timeExpired.ToString() + "/" + trialTime;
			yield return new WaitForSeconds(1);
			timeExpired++;
		}
		timerStr = null;
	}
	
	public void DisplayString(string inputStr) {
		dispStr = inputStr;
	}
	
	public void KillDisplay() {
		dispStr = null;
	}
	
	public void InstructionButtons() {
		playStr = "Play";
		repeatStr = "Repeat";
	}
	
	void KillInstructions() {
		playStr = null;
		repeatStr = null;
	}
}
