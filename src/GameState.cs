/*
 * Runs a two-player restaurant board game as a state machine: the string in _gameState picks which
 * routine Update calls each frame. In each round, each player moves a token and picks three food
 * cards. The higher ratio of a challenge nutrient to maximize over one to minimize wins $50,000,
 * and then each player may buy or sell a restaurant. After numTrials rounds, the level goes to the
 * higher property*200000+assets total. Coroutine states set "Idle" first so Update does not start
 * them again on the next frame. Static fields keep the level number, the win counts and the saved
 * round data across scene loads.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameState : MonoBehaviour {

	/// <summary>
	/// Static, so the value survives Application.LoadLevel; EndLevel raises it to pick the next
	/// scene name and lowers it on a tie so that the same level reloads.
	/// </summary>
	private static int currentLevel = 1;
	/// <summary>
	/// Computed in EndLevel from numProperties; with 5 properties, 64/(2*5+2) is integer division,
	/// giving 5 levels.
	/// </summary>
	private static int numLevels;
	
	//each player property value is 200000
	private int player1Property = 0;
	/// <summary>
	/// Static like currentLevel; incremented in EndLevel, so the totals carry across levels.
	/// </summary>
	private static int player1Wins = 0;
	/// <summary>
	/// Instance fields such as this one are set again by StartingGame at the start of every level,
	/// unlike the static win counts.
	/// </summary>
	private int player1Assets = 200000;

	private int player2Property = 0;
	private static int player2Wins = 0;
	private int player2Assets = 200000;

	/// <summary>
	/// Rounds per level, set in the Inspector; DeterminingRound compares trialNum against it.
	/// </summary>
	public int numTrials;
	private int trialNum = 0;
	public int roundTime;

	/// <summary>
	/// Drives Update; a value with no matching case leaves Update doing nothing that frame.
	/// </summary>
	private string _gameState = "BuildingBoard";
	/// <summary>
	/// Flipped in DealingHands before the turn state runs, so it already names the next player
	/// while the current hand is being played.
	/// </summary>
	private int playerTurn = 1;

	public GameObject playerHand;
	/// <summary>
	/// Lets Player1Turn tell its first frame, which deals the hand, from later frames, which poll
	/// the hand.
	/// </summary>
	private bool handDealt = false;
	/// <summary>
	/// Index 0 holds the nutrient to maximize and index 1 the one to minimize, as the two switches
	/// in FindingWinner read them.
	/// </summary>
	private string[] currentChallenge;
	/// <summary>
	/// Flat list of card values, _numParams entries per card, so card k's value i sits at
	/// k*_numParams+i.
	/// </summary>
	private ArrayList currentPlayer1Cards = new ArrayList();
	private string currentPlayer1Dish;
	private ArrayList currentPlayer2Cards = new ArrayList();
	private string currentPlayer2Dish;

	/// <summary>
	/// These static lists only grow; SavingData appends to them every round, across levels.
	/// </summary>
	private static ArrayList challengeData = new ArrayList(); 
	private static ArrayList player1CardData = new ArrayList();
	private static ArrayList player1DishData = new ArrayList();   
	private static ArrayList player2CardData = new ArrayList();
	private static ArrayList player2DishData = new ArrayList();
	
	private int version = 1;
	private int numProperties = 5;
	/// <summary>
	/// Number of values per card in the flat card lists; SavingData and FindingWinner step through
	/// cards in strides of this size.
	/// </summary>
	private int _numParams = 10;
	/// <summary>
	/// Offsets within a card's values, chosen from the challenge strings in FindingWinner; an
	/// unmatched string keeps the previous offset, which is 0 before any match.
	/// </summary>
	private int _indexMax;
	private int _indexMin;
	private float _player1MaxAvg;
	private float _player1MinAvg;
	private float _player2MaxAvg;
	private float _player2MinAvg;
	private float _player1Ratio;
	private float _player2Ratio;
	
	/// <summary>
	/// 1 or 2 for the round winner, 0 for a tie; PayingWinner treats any value other than 1 as
	/// player 2.
	/// </summary>
	private int currentWinner;
	/// <summary>
	/// Whose buy/sell decision is pending: 1 is prompted through the HUD buttons, 2 is decided
	/// automatically in ExchangingProperty.
	/// </summary>
	private int _currentBuyer;
	/// <summary>
	/// Written by SetPurchasingFlags; a false flag hides player 1's buy button and makes player 2
	/// stand.
	/// </summary>
	private bool _player1CanBuy = true;
	private bool _player2CanBuy = true;
	
	/// <summary>
	/// Prefabs instantiated by PurchasingRestaurant; the copies are kept in newRestaurant1/2 so the
	/// same coroutine can change their state a second later.
	/// </summary>
	public GameObject restaurant1;
	public GameObject restaurant2;
	private GameObject newRestaurant1;
	private GameObject newRestaurant2;

	public GameObject QCard;

	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		// Coroutine cases start a new coroutine on every frame the state holds, so each of those
		// routines must change _gameState before its first yield.
		switch(_gameState){
		case "Idle" : Idle();
			break;
		case "BuildingBoard" : Idle();
			break;
		case "StartingGame" : StartCoroutine(StartingGame());
			break;
		case "ReadingInstructions" : StartCoroutine(ReadingInstructions());
			break;
		case "DeterminingRound" : DeterminingRound();
			break;
		case "PromptingPlayer" : StartCoroutine(PromptingPlayer());
			break;
		case "MovingPlayer1" : MovingPlayer1();
			break;
		case "MovingPlayer2" : MovingPlayer2();
			break;
		case "CheckingMove" : CheckingMove();
			break;
		case "GeneratingQuestion" : StartCoroutine(GeneratingQuestion());
			break;
		case "DealingHands" : StartCoroutine(DealingHands());
			break;
		case "Player1Turn" : Player1Turn();
			break;
		case "Player2Turn": StartCoroutine(Player2Turn());
			break;
		case "ConfirmingPlayer2Hand" : ConfirmingPlayer2Hand();
			break;
		case "SavingData" : SavingData();
			break;
		case "FindingWinner" : StartCoroutine(FindingWinner());
			break;
		case "PayingWinner" : StartCoroutine(PayingWinner());
			break;
		case "ExchangingProperty" : StartCoroutine(ExchangingProperty());
			break;
		case "PurchasingRestaurant" : StartCoroutine(PurchasingRestaurant());
			break;
		case "ConvertingRestaurant" : StartCoroutine(ConvertingRestaurant());
			break;
		case "PropertySold" : StartCoroutine(PropertySold());
			break;
		case "DoingNothing" : StartCoroutine(DoingNothing());
			break;
		case "EndLevel" : StartCoroutine(EndLevel());
			break;
		case "EndGame" : StartCoroutine(EndGame());
			break;
		}
	}

	public string GetState(){
		return _gameState;
	}
	
	/// <summary>
	/// Lets other components move the machine forward out of "Idle", such as after the instruction
	/// buttons or the question card.
	/// </summary>
	public void SetState(string state){
		_gameState = state;
	}
	
	private void Idle(){
		
	}

	/// <summary>
	/// Resets both players' money and restaurants, locks both tokens and staggers their standing
	/// animations by half a second. Only level 1 goes on to the instructions; later levels go
	/// straight to the first round.
	/// </summary>
	private IEnumerator StartingGame(){
		_gameState = "Idle";
		player1Property = 0;
		player1Assets = 200000;
		player2Property = 0;
		player2Assets = 200000;
		GameObject.FindGameObjectWithTag("Player1Token").GetComponentInChildren<TokenBehavior>().Lock();
		GameObject.FindGameObjectWithTag("Player2Token").GetComponentInChildren<TokenBehavior>().Lock();
		GameObject.FindGameObjectWithTag("Player1Token").GetComponentInChildren<AnimationState>().SetState("Standing");
		yield return new WaitForSeconds(0.5f);
		GameObject.FindGameObjectWithTag("Player2Token").GetComponentInChildren<AnimationState>().SetState("Standing");
		yield return new WaitForSeconds(1);
		if(currentLevel==1){
			_gameState = "ReadingInstructions";
		}else{
			_gameState = "DeterminingRound";
		}
	}
	
	/// <summary>
	/// Shows four instruction screens, 3 seconds each, over a blurred camera, then shows the HUD's
	/// instruction buttons. The state stays "Idle", so the next step has to come from a SetState
	/// call.
	/// </summary>
	private IEnumerator ReadingInstructions(){
		_gameState = "Idle";
		float displayTime = 3;
		GameObject.FindGameObjectWithTag("SceneCamera1").GetComponent<Blur>().enabled= true;
		string dispStr = "Start your own\n chain of\n restaurants!";
		GameObject.FindGameObjectWithTag("SceneCamera1").GetComponent<hudGUI>().SendMessage("DisplayString", dispStr);
		yield return new WaitForSeconds(displayTime);
		dispStr = "Open restaurants\n by winning\n cooking contests!";
		GameObject.FindGameObjectWithTag("SceneCamera1").GetComponent<hudGUI>().SendMessage("DisplayString", dispStr);
		yield return new WaitForSeconds(displayTime);
		dispStr = "Dishes with the\n highest nutritional\n content win";
		GameObject.FindGameObjectWithTag("SceneCamera1").GetComponent<hudGUI>().SendMessage("DisplayString", dispStr);
		yield return new WaitForSeconds(displayTime);
		dispStr = "Create dishes from\n 3 ingredients";
		GameObject.FindGameObjectWithTag("SceneCamera1").GetComponent<hudGUI>().SendMessage("DisplayString", dispStr);
		yield return new WaitForSeconds(displayTime);
		GameObject.FindGameObjectWithTag("SceneCamera1").GetComponent<hudGUI>().InstructionButtons();

	}
	
	/// <summary>
	/// Starts the next round while any remain; with numTrials 3, calls four to six see trialNum 1,
	/// 2, 3, and then EndLevel on the next call. The HUD arrays are always ordered trial, total
	/// trials, wins, restaurants, assets.
	/// </summary>
	private void DeterminingRound(){
		if(trialNum<numTrials){
			trialNum += 1;
			int[] player1_params = {trialNum,numTrials, player1Wins,player1Property,player1Assets};
			GameObject.FindGameObjectWithTag("SceneCamera1").GetComponent<hudGUI>().SendMessage("UpdatePlayer1",player1_params);
			int[] player2_params = {trialNum,numTrials, player2Wins, player2Property,player2Assets};
			GameObject.FindGameObjectWithTag("SceneCamera1").GetComponent<hudGUI>().SendMessage("UpdatePlayer2",player2_params);
			_gameState = "PromptingPlayer";
		}else{
			_gameState = "EndLevel";
		}

	}
	
	/// <summary>
	/// Announces whose move it is, waits, then unlocks that player's token and hands off to the
	/// matching moving state. Player 2's branch waits an extra second while its token plays the
	/// walking animation.
	/// </summary>
	private IEnumerator PromptingPlayer(){
		_gameState = "Idle";
		GameObject.FindGameObjectWithTag("TurnIndicator").GetComponent<TurnIndicatorBehavior>().SetState(playerTurn);
		if(playerTurn == 1){
			GameObject.FindGameObjectWithTag("Player1Token").GetComponentInChildren<AnimationState>().SetState("Waving");
			string dispStr = "PLAYER "+playerTurn+"\n Move one space";
			GameObject.FindGameObjectWithTag("SceneCamera1").GetComponent<hudGUI>().SendMessage("DisplayString", dispStr);
			yield return new WaitForSeconds(1);
			GameObject.FindGameObjectWithTag("SceneCamera1").GetComponent<hudGUI>().KillDisplay();
			GameObject.FindGameObjectWithTag("Player1Token").GetComponentInChildren<TokenBehavior>().Unlock();
			_gameState = "MovingPlayer1";
		}else{
			GameObject.FindGameObjectWithTag("Player2Token").GetComponentInChildren<AnimationState>().SetState("Walking");
			yield return new WaitForSeconds(1);
			string dispStr = "PLAYER "+playerTurn+"\n Move one space";
			GameObject.FindGameObjectWithTag("SceneCamera1").GetComponent<hudGUI>().SendMessage("DisplayString", dispStr);
			yield return new WaitForSeconds(1);
			GameObject.FindGameObjectWithTag("SceneCamera1").GetComponent<hudGUI>().KillDisplay();
			GameObject.FindGameObjectWithTag("Player2Token").GetComponentInChildren<TokenBehavior>().Unlock();
			_gameState = "MovingPlayer2";
		}
	}
	
	/// <summary>
	/// Polled every frame while player 1 drags the token; only a LegalMove result of 1 moves on.
	/// The flag is reset before leaving so the next move check does not see a stale 1.
	/// </summary>
	private void MovingPlayer1(){
		if(GameObject.FindGameObjectWithTag("GameBoard").GetComponent<GameBoardBehavior>().LegalMove()==1){
			GameObject.FindGameObjectWithTag("GameBoard").GetComponent<GameBoardBehavior>().ResetLegalMove();
			GameObject.FindGameObjectWithTag("Player1Token").GetComponentInChildren<TokenBehavior>().Lock();
			_gameState = "GeneratingQuestion";
		}
	}
	
	/// <summary>
	/// Sets the token to "MovingToken" and checks the result on the next frame.
	/// </summary>
	private void MovingPlayer2(){
		GameObject.FindGameObjectWithTag("Player2Token").GetComponent<TokenBehavior>().SetState("MovingToken");
		_gameState = "CheckingMove";
	}
	
	/// <summary>
	/// A result of 0 sends the machine back to MovingPlayer2 for another try; any value other than
	/// 0 or 1 keeps it in CheckingMove until the result changes. Player 2 goes straight to
	/// DealingHands with no new question card, so the challenge from player 1's card stays in play.
	/// </summary>
	private void CheckingMove(){
		GameObject.FindGameObjectWithTag("Player2Token").GetComponentInChildren<AnimationState>().SetState("Standing");
		if(GameObject.FindGameObjectWithTag("GameBoard").GetComponent<GameBoardBehavior>().LegalMove()==1){
			GameObject.FindGameObjectWithTag("GameBoard").GetComponent<GameBoardBehavior>().ResetLegalMove();
			GameObject.FindGameObjectWithTag("Player2Token").GetComponentInChildren<TokenBehavior>().Lock();
			_gameState = "DealingHands";
		}else if(GameObject.FindGameObjectWithTag("GameBoard").GetComponent<GameBoardBehavior>().LegalMove()==0){
			_gameState = "MovingPlayer2";
		}
	}
	
	/// <summary>
	/// Sets the buy flag of whichever player playerTurn names at the time of the call; this equals
	/// assigning canBuy to that flag.
	/// </summary>
	public void SetPurchasingFlags(bool canBuy){
		if(playerTurn == 1){
			if(canBuy){
				_player1CanBuy = true;
			}else{
				_player1CanBuy = false;
			}
		}else{
			if(canBuy){
				_player2CanBuy = true;
			}else{			
				_player2CanBuy = false;
			}
		}
	}
	
	/// <summary>
	/// Tilts the camera and spawns the question card, rescaling it after a second. The card is
	/// found again by its "QCard" tag to start it, so only one such card should exist. The state
	/// stays "Idle" until something else moves it on.
	/// </summary>
	private IEnumerator GeneratingQuestion(){
		string cameraStr = "Tilting";
		GameObject.FindGameObjectWithTag("SceneCamera1").GetComponentInChildren<CameraController>().SendMessage("SetState", cameraStr);
		_gameState = "Idle";
		GameObject qCard = Instantiate(QCard,new Vector3(0.0f,2.0f,-35.0f),Quaternion.identity) as GameObject;	
		yield return new WaitForSeconds(1);	
		qCard.transform.localScale = new Vector3(0.8f,1,0.8f);
		GameObject.FindGameObjectWithTag("QCard").GetComponent<QCardBehavior>().SetState("BeingPlayed");
	}
	
	/// <summary>
	/// Switches playerTurn here, so after player 1 plays, PromptingPlayer prompts player 2, and
	/// after player 2 plays, the next round starts with player 1.
	/// </summary>
	private IEnumerator DealingHands(){
		_gameState = "Idle";
		yield return new WaitForSeconds(1);
		if(playerTurn == 1){
			_gameState = "Player1Turn";
			playerTurn = 2;
		}else{
			_gameState = "Player2Turn";
			playerTurn = 1;
		}
	}
	
	/// <summary>
	/// The first frame deals a hand and starts the HUD timer with roundTime. Later frames poll the
	/// hand until it reports "DataSaved". It then stops the timer, copies the challenge and the
	/// chosen cards, and discards the hand. handDealt is cleared so the next turn deals again.
	/// </summary>
	private void Player1Turn(){
		if(!handDealt){
			GameObject aHand = Instantiate(playerHand,new Vector3(-8.5f,16.0f,-24.5f),Quaternion.identity) as GameObject;	
			aHand.transform.Rotate(new Vector3(-45,0,0));	
			aHand.GetComponentInChildren<HandBehavior>().SetState("Dealing");
			GameObject.FindGameObjectWithTag("SceneCamera1").GetComponent<hudGUI>().StartCoroutine("SetTimer", roundTime);
			handDealt = true;
		}else{
			string handState = GameObject.FindGameObjectWithTag("PlayerHand").GetComponentInChildren<HandBehavior>().GetState();
			if(handState == "DataSaved"){
				GameObject.FindGameObjectWithTag("SceneCamera1").GetComponent<hudGUI>().StopCoroutine("SetTimer");
				StartCoroutine(GameObject.FindGameObjectWithTag("SceneCamera1").GetComponent<hudGUI>().TurnEnded());
				currentChallenge = GameObject.FindGameObjectWithTag("SceneCamera1").GetComponentInChildren<hudGUI>().GetChallenge();
				currentPlayer1Cards = GameObject.FindGameObjectWithTag("PlayerHand").GetComponentInChildren<HandBehavior>().GetCards();
				GameObject.FindGameObjectWithTag("PlayerHand").GetComponentInChildren<HandBehavior>().SetState("Discarding");
				handDealt = false;
				_gameState = "PromptingPlayer";
			}		
		}
	}	
	
	/// <summary>
	/// Plays player 2's hand automatically. It deals, then removes the five food cards' mesh
	/// colliders; Unity mouse events need a collider, so the cards no longer react to the mouse.
	/// </summary>
	private IEnumerator Player2Turn(){
		_gameState = "Idle";
		GameObject thisHand = Instantiate(playerHand,new Vector3(-8.5f,16.0f,-24.5f),Quaternion.identity) as GameObject;	
		thisHand.transform.Rotate(new Vector3(-45,0,0));	
		thisHand.GetComponentInChildren<HandBehavior>().SetState("Dealing");
		handDealt = true;
		yield return new WaitForSeconds(3);
		Destroy(GameObject.FindGameObjectWithTag("FoodCard1").GetComponent<MeshCollider>());
		Destroy(GameObject.FindGameObjectWithTag("FoodCard2").GetComponent<MeshCollider>());
		Destroy(GameObject.FindGameObjectWithTag("FoodCard3").GetComponent<MeshCollider>());
		Destroy(GameObject.FindGameObjectWithTag("FoodCard4").GetComponent<MeshCollider>());
		Destroy(GameObject.FindGameObjectWithTag("FoodCard5").GetComponent<MeshCollider>());
		
		// Pool of card numbers 1 to 5 for drawing without repeats.
		ArrayList selectionArray = new ArrayList();
		for(int n = 0; n<5; n++){
			int x = n+1;
			selectionArray.Add(x);	
		}
		
		int[] player2Cards = new int[3];
		for(int n=0; n < player2Cards.Length; n++){	
		    // A float range of 0 to Count-0.01, floored, gives an index from 0 to Count-1; with 5
		    // left, for example, 0 to 4.99 floors to 0 through 4.
		    int p = Mathf.FloorToInt(Random.Range(0.0f,selectionArray.Count-0.01f));
			player2Cards[n] = (int)selectionArray[p];	
			// Removing the drawn entry makes the three picks distinct.
			selectionArray.RemoveAt(p);
		}
		for(int x = 0; x < player2Cards.Length; x++){	
			// Each pick highlights its card and then sends OnMouseDown to the card's check box,
			// acting like a click, with a one-second pause around it.
			switch (player2Cards[x]){
			case 1 :
				GameObject.FindGameObjectWithTag("FoodCard1").GetComponent<FoodCardBehavior>().Selected();
				yield return new WaitForSeconds(1);
				GameObject.FindGameObjectWithTag("FoodCard1").GetComponentInChildren<CheckBoxBehavior>().SendMessage("OnMouseDown");
				yield return new WaitForSeconds(1);
				break;
			case 2 :
				GameObject.FindGameObjectWithTag("FoodCard2").GetComponent<FoodCardBehavior>().Selected();
				yield return new WaitForSeconds(1);
				GameObject.FindGameObjectWithTag("FoodCard2").GetComponentInChildren<CheckBoxBehavior>().SendMessage("OnMouseDown");
				yield return new WaitForSeconds(1);
				break;
			case 3 :
				GameObject.FindGameObjectWithTag("FoodCard3").GetComponent<FoodCardBehavior>().Selected();
				yield return new WaitForSeconds(1);
				GameObject.FindGameObjectWithTag("FoodCard3").GetComponentInChildren<CheckBoxBehavior>().SendMessage("OnMouseDown");
				yield return new WaitForSeconds(1);
				break;
			case 4 :
				GameObject.FindGameObjectWithTag("FoodCard4").GetComponent<FoodCardBehavior>().Selected();
				yield return new WaitForSeconds(1);
				GameObject.FindGameObjectWithTag("FoodCard4").GetComponentInChildren<CheckBoxBehavior>().SendMessage("OnMouseDown");
				yield return new WaitForSeconds(1);
				break;
			case 5: 
				GameObject.FindGameObjectWithTag("FoodCard5").GetComponent<FoodCardBehavior>().Selected();
				yield return new WaitForSeconds(1);
				GameObject.FindGameObjectWithTag("FoodCard5").GetComponentInChildren<CheckBoxBehavior>().SendMessage("OnMouseDown");
				yield return new WaitForSeconds(1);
				break;
			}
		}	
		_gameState = "ConfirmingPlayer2Hand";
	}
	
	/// <summary>
	/// Polled each frame, like Player1Turn, until player 2's hand reports "DataSaved"; it then
	/// stores the cards, discards the hand and points the camera down.
	/// </summary>
	private void ConfirmingPlayer2Hand(){
			string handState = GameObject.FindGameObjectWithTag("PlayerHand").GetComponentInChildren<HandBehavior>().GetState();
			if(handState == "DataSaved"){
				currentChallenge = GameObject.FindGameObjectWithTag("SceneCamera1").GetComponentInChildren<hudGUI>().GetChallenge();
				currentPlayer2Cards = GameObject.FindGameObjectWithTag("PlayerHand").GetComponentInChildren<HandBehavior>().GetCards();
				GameObject.FindGameObjectWithTag("PlayerHand").GetComponentInChildren<HandBehavior>().SetState("Discarding");
				handDealt = false;
				string camstr = "PointingDown";
				GameObject.FindGameObjectWithTag("SceneCamera1").GetComponentInChildren<CameraController>().SendMessage("SetState", camstr);
				_gameState = "SavingData";
			}
	}
	
	/// <summary>
	/// Removes the question card and records the round into the static history lists. Each card
	/// list needs at least 2*_numParams+1 entries, which is 21, for the three reads.
	/// </summary>
	private void SavingData(){
		Destroy(GameObject.FindGameObjectWithTag("QCard"));
		challengeData.Add(currentChallenge[0]);
		challengeData.Add(currentChallenge[1]);
		// Offsets 0, 10 and 20 are value 0 of cards 1, 2 and 3.
		player1CardData.Add(currentPlayer1Cards[0]);
		player1CardData.Add(currentPlayer1Cards[_numParams]);
		player1CardData.Add(currentPlayer1Cards[2*_numParams]);
		player2CardData.Add(currentPlayer2Cards[0]);
		player2CardData.Add(currentPlayer2Cards[_numParams]);
		player2CardData.Add(currentPlayer2Cards[2*_numParams]);
		_gameState = "FindingWinner";
	}
	
	/// <summary>
	/// Maps the challenge to value offsets, averages each player's three values for both nutrients,
	/// and compares the ratios of max average to min average. For example, with "Protein" (offset
	/// 9) and "Sodium" (offset 8), player 1's values come from indexes 9, 19 and 29 and 8, 18 and
	/// 28.
	/// </summary>
	private IEnumerator FindingWinner(){
		_gameState = "Idle";
		string currentMax = currentChallenge[0];
		string currentMin = currentChallenge[1];
		switch(currentMax){
		case "Monounsaturated Fat" : _indexMax = 3;
			break;
		case "Polyunsaturated Fat" : _indexMax = 4;
			break;
		case "Dietary Fiber": _indexMax = 6;
			break;
		case "Protein": _indexMax = 9;
			break;
		}
		switch(currentMin){
		case "Total Fat" : _indexMin = 1;
			break;
		case "Saturated Fat" : _indexMin = 2;
			break;
		case "Cholesterol": _indexMin = 5;
			break;
		case "Sugars": _indexMin = 7;
			break;
		case "Sodium": _indexMin = 8;
			break;
		}
		ArrayList _player1Max = new ArrayList();
		ArrayList _player1Min = new ArrayList();
		ArrayList _player2Max = new ArrayList();
		ArrayList _player2Min = new ArrayList();
		for(int x=0;x<3;x++){
			_player1Max.Add(currentPlayer1Cards[x*_numParams+_indexMax]);
			_player1Min.Add(currentPlayer1Cards[x*_numParams+_indexMin]);
			_player2Max.Add(currentPlayer2Cards[x*_numParams+_indexMax]);
			_player2Min.Add(currentPlayer2Cards[x*_numParams+_indexMin]);
		}
		// The (float) casts unbox, so the card lists must hold boxed floats at these positions.
		_player1MaxAvg = ((float)_player1Max[0] + (float)_player1Max[1] + (float)_player1Max[2])/3.0f;
		_player1MinAvg = ((float)_player1Min[0] + (float)_player1Min[1] + (float)_player1Min[2])/3.0f;
		_player2MaxAvg = ((float)_player2Max[0] + (float)_player2Max[1] + (float)_player2Max[2])/3.0f;
		_player2MinAvg = ((float)_player2Min[0] + (float)_player2Min[1] + (float)_player2Min[2])/3.0f;
		
		_player1Ratio = _player1MaxAvg/_player1MinAvg;
		_player2Ratio = _player2MaxAvg/_player2MinAvg;
		
		if(_player1Ratio > _player2Ratio){
			currentWinner = 1;
			string winnerStr;
			if(_player2Ratio == 0.0f || (_player1Ratio/_player2Ratio == Mathf.Infinity)){
				winnerStr = "PLAYER 1 WINS";
			}else{
				winnerStr = "PLAYER 1 WINS";
			}
			GameObject.FindGameObjectWithTag("SceneCamera1").GetComponent<hudGUI>().SendMessage("DisplayString", winnerStr);
			yield return new WaitForSeconds(3);
			GameObject.FindGameObjectWithTag("SceneCamera1").GetComponent<hudGUI>().KillDisplay();
			yield return new WaitForSeconds(1);
			_gameState = "PayingWinner";
		}else if(_player2Ratio > _player1Ratio){
			currentWinner = 2;
			string winnerStr;
			if(_player1Ratio == 0.0f || (_player2Ratio/_player1Ratio == Mathf.Infinity)){
				winnerStr = "PLAYER 2 WINS";
			}else{
				winnerStr = "PLAYER 2 WINS";
			}
			GameObject.FindGameObjectWithTag("SceneCamera1").GetComponent<hudGUI>().SendMessage("DisplayString", winnerStr);
			yield return new WaitForSeconds(3);
			GameObject.FindGameObjectWithTag("SceneCamera1").GetComponent<hudGUI>().KillDisplay();
			yield return new WaitForSeconds(1);
			_gameState = "PayingWinner";
		}else{
			// A tie counts as no round: trialNum is stepped back so that DeterminingRound replays
			// the same trial number.
			currentWinner = 0;
			string winnerStr = "IT'S A TIE!\n Play this round again!";
			GameObject.FindGameObjectWithTag("SceneCamera1").GetComponent<hudGUI>().SendMessage("DisplayString", winnerStr);
			yield return new WaitForSeconds(2);
			GameObject.FindGameObjectWithTag("SceneCamera1").GetComponent<hudGUI>().KillDisplay();
			yield return new WaitForSeconds(0.5f);
			trialNum -= 1;
			_gameState = "DeterminingRound";
		}
	}

	/// <summary>
	/// Moves $50,000 from the loser to the winner. Only a positive balance is checked, so a payer
	/// at 30,000 still pays and drops to -20,000. At 0 or below, the bank pays instead and the
	/// loser keeps their balance. Buying then starts with player 1.
	/// </summary>
	private IEnumerator PayingWinner(){
		_gameState = "Idle";
		if(currentWinner == 1){
			if(player2Assets>0){
				string dispStr = "Player 2 pays\n $50,000";
				GameObject.FindGameObjectWithTag("SceneCamera1").GetComponent<hudGUI>().SendMessage("DisplayString", dispStr);
				yield return new WaitForSeconds(3);
				GameObject.FindGameObjectWithTag("SceneCamera1").GetComponent<hudGUI>().KillDisplay();
				player2Assets = player2Assets - 50000;
				player1Assets = player1Assets + 50000;
			}else{
				string dispStr = "Bank pays\n $50,000";
				GameObject.FindGameObjectWithTag("SceneCamera1").GetComponent<hudGUI>().SendMessage("DisplayString", dispStr);
				yield return new WaitForSeconds(3);
				GameObject.FindGameObjectWithTag("SceneCamera1").GetComponent<hudGUI>().KillDisplay();
				player1Assets = player1Assets + 50000;
			}
		}else{
			if(player1Assets>0){
				string dispStr = "Player 1 pays\n $50,000";
				GameObject.FindGameObjectWithTag("SceneCamera1").GetComponent<hudGUI>().SendMessage("DisplayString", dispStr);
				yield return new WaitForSeconds(3);
				GameObject.FindGameObjectWithTag("SceneCamera1").GetComponent<hudGUI>().KillDisplay();
				player1Assets = player1Assets - 50000;
				player2Assets = player2Assets + 50000;
			}else{
				string dispStr = "Bank pays\n $50,000";
				GameObject.FindGameObjectWithTag("SceneCamera1").GetComponent<hudGUI>().SendMessage("DisplayString", dispStr);
				yield return new WaitForSeconds(3);
				GameObject.FindGameObjectWithTag("SceneCamera1").GetComponent<hudGUI>().KillDisplay();
				player2Assets = player2Assets + 50000;
			}
		}
		int[] player1_params = {trialNum, numTrials, player1Wins, player1Property, player1Assets};
		GameObject.FindGameObjectWithTag("SceneCamera1").GetComponent<hudGUI>().SendMessage("UpdatePlayer1",player1_params);
		int[] player2_params = {trialNum, numTrials, player2Wins, player2Property, player2Assets};
		GameObject.FindGameObjectWithTag("SceneCamera1").GetComponent<hudGUI>().SendMessage("UpdatePlayer2",player2_params);
		_currentBuyer = 1;
		_gameState = "ExchangingProperty"; 
	}
	
	/// <summary>
	/// For player 1, it shows buy, sell and stand buttons as the player's state allows, without
	/// leaving this state. This coroutine is started again each frame until a button leads to
	/// SetState. Player 2 never sells: it buys if its flag and assets allow, and otherwise stands.
	/// </summary>
	private IEnumerator ExchangingProperty(){
		if(_currentBuyer == 1){
			if(_player1CanBuy && player1Assets>0){
				string desStr = "Buy \nRestaurant\n-$50,000";
				GameObject.FindGameObjectWithTag("SceneCamera1").GetComponent<hudGUI>().SendMessage("ActivateBuyButton", desStr);
			}
			// Selling needs at least one restaurant; buying also needs a positive balance, not a
			// full 50,000.
			if(player1Property>0){
				string desStr = "Sell \nRestaurant\n+$50,000";
				GameObject.FindGameObjectWithTag("SceneCamera1").GetComponent<hudGUI>().SendMessage("ActivateSellButton", desStr);
			}
			GameObject.FindGameObjectWithTag("SceneCamera1").GetComponent<hudGUI>().ActivateStandButton();
			string dispStr = "PLAYER " + _currentBuyer+"\n Exchange property\n or do nothing?";
			GameObject.FindGameObjectWithTag("SceneCamera1").GetComponent<hudGUI>().SendMessage("DisplayString", dispStr);
		}else{
			_gameState = "Idle";
			yield return new WaitForEndOfFrame();
			if(_player2CanBuy && player2Assets>0){
				string dispStr = "PLAYER 2\n Purchasing\n Restaurant";
				GameObject.FindGameObjectWithTag("SceneCamera1").GetComponent<hudGUI>().SendMessage("DisplayString", dispStr);
				yield return new WaitForSeconds(1);
				_gameState = "PurchasingRestaurant";
			}else{
				string dispStr = "Player 2\n Stands";
				GameObject.FindGameObjectWithTag("SceneCamera1").GetComponent<hudGUI>().SendMessage("DisplayString", dispStr);
				yield return new WaitForSeconds(1);
				_gameState = "DoingNothing";
			}
		}
	}
	
	/// <summary>
	/// Spawns the buyer's restaurant, charges $50,000 and adds one restaurant, updates both HUD
	/// panels, then sets the new restaurant to "Idle" and then "UpdatingBoard". After player 1, it
	/// loops back for player 2; after player 2, the next round starts.
	/// </summary>
	private IEnumerator PurchasingRestaurant(){
		_gameState = "Idle";
		GameObject.FindGameObjectWithTag("SceneCamera1").GetComponent<hudGUI>().DeactivatePurchasingButtons();
		GameObject.FindGameObjectWithTag("SceneCamera1").GetComponent<hudGUI>().KillDisplay();
		if(_currentBuyer == 1){
			newRestaurant1 = Instantiate(restaurant1,new Vector3(-12,30,0),Quaternion.identity) as GameObject;
			newRestaurant1.transform.Rotate(90,0,0);
		}else{
			newRestaurant2 = Instantiate(restaurant2,new Vector3(-12,30,0),Quaternion.identity) as GameObject;	
			newRestaurant2.transform.Rotate(90,0,0);
		}		
		yield return new WaitForSeconds(1);	
		if(_currentBuyer == 1){
			player1Assets = player1Assets - 50000;	
			player1Property = player1Property + 1;
		}else{
			player2Assets = player2Assets - 50000;	
			player2Property = player2Property + 1;
		}
		int[] player1_params = {trialNum, numTrials, player1Wins, player1Property, player1Assets};
		GameObject.FindGameObjectWithTag("SceneCamera1").GetComponent<hudGUI>().SendMessage("UpdatePlayer1",player1_params);
		int[] player2_params = {trialNum, numTrials, player2Wins, player2Property, player2Assets};
		GameObject.FindGameObjectWithTag("SceneCamera1").GetComponent<hudGUI>().SendMessage("UpdatePlayer2",player2_params);
		yield return new WaitForSeconds(1);
		if(_currentBuyer == 1){
			newRestaurant1.transform.GetComponent<RestaurantBehavior>().SendMessage("SetState","Idle");
			newRestaurant1.transform.GetComponent<RestaurantBehavior>().SendMessage("SetState","UpdatingBoard");
		}else{
			newRestaurant2.transform.GetComponent<RestaurantBehavior>().SendMessage("SetState","Idle");
			newRestaurant2.transform.GetComponent<RestaurantBehavior>().SendMessage("SetState","UpdatingBoard");
		}
		yield return new WaitForSeconds(1);	
		if(_currentBuyer == 1){
			_currentBuyer = 2;
			_gameState = "ExchangingProperty";
		}else{
			_gameState = "DeterminingRound";
		}
	}
	
	/// <summary>
	/// Marks the buyer's restaurants with looping particles and the "BeingSold" state. Player 1
	/// picks one with the mouse, and the state stays "Idle" meanwhile. Player 2's pick is random:
	/// Random.Range(0, Length) on ints excludes Length, so any index is valid. The pick is sold by
	/// calling its OnMouseDown directly.
	/// </summary>
	private IEnumerator ConvertingRestaurant(){
		_gameState = "Idle";
		GameObject.FindGameObjectWithTag("SceneCamera1").GetComponent<hudGUI>().DeactivatePurchasingButtons();
		GameObject.FindGameObjectWithTag("SceneCamera1").GetComponent<hudGUI>().KillDisplay();
		yield return new WaitForSeconds(1);
		if(_currentBuyer == 1){
			string dispStr = "PLAYER " + _currentBuyer+"\n Pick property to sell.";
			GameObject.FindGameObjectWithTag("SceneCamera1").GetComponent<hudGUI>().SendMessage("DisplayString", dispStr);
			yield return new WaitForSeconds(1);
			GameObject.FindGameObjectWithTag("SceneCamera1").GetComponent<hudGUI>().KillDisplay();
			GameObject[] restaurants = GameObject.FindGameObjectsWithTag("Restaurant1");
			foreach(GameObject restaurant in restaurants){
				restaurant.GetComponent<ParticleSystem>().Play();
				restaurant.GetComponent<ParticleSystem>().loop = true;
				restaurant.GetComponent<RestaurantBehavior>().SendMessage("SetState","BeingSold");
			}
		}else{
			GameObject[] restaurants = GameObject.FindGameObjectsWithTag("Restaurant2");
			foreach(GameObject restaurant in restaurants){
				restaurant.GetComponent<ParticleSystem>().Play();
				restaurant.GetComponent<ParticleSystem>().loop = true;
				restaurant.GetComponent<RestaurantBehavior>().SendMessage("SetState","BeingSold");
			}
			yield return new WaitForSeconds(1);
			int randRestaurant = Random.Range(0,restaurants.Length);
			GameObject soldRestaurant = restaurants[randRestaurant];
			soldRestaurant.GetComponent<RestaurantBehavior>().OnMouseDown();
		}
	}
	
	/// <summary>
	/// Credits the sale, taking one restaurant off and adding $50,000, and stops the particle loops
	/// started in ConvertingRestaurant. It then passes to player 2 or ends the round, like
	/// PurchasingRestaurant. The state changes before the yield, so Update does not start this
	/// twice.
	/// </summary>
	private IEnumerator PropertySold(){
		if(_currentBuyer ==1){
			player1Property = player1Property - 1;
			player1Assets = player1Assets + 50000;
			GameObject[] restaurants = GameObject.FindGameObjectsWithTag("Restaurant1");
			foreach(GameObject restaurant in restaurants){
				restaurant.GetComponent<ParticleSystem>().loop = false;
			}
		}else{
			player2Property = player2Property - 1;
			player2Assets = player2Assets + 50000;
			GameObject[] restaurants = GameObject.FindGameObjectsWithTag("Restaurant2");
			foreach(GameObject restaurant in restaurants){
				restaurant.GetComponent<ParticleSystem>().loop = false;
			}
		}
		int[] player1_params = {trialNum, numTrials, player1Wins, player1Property, player1Assets};
		GameObject.FindGameObjectWithTag("SceneCamera1").GetComponent<hudGUI>().SendMessage("UpdatePlayer1",player1_params);
		int[] player2_params = {trialNum, numTrials, player2Wins, player2Property, player2Assets};
		GameObject.FindGameObjectWithTag("SceneCamera1").GetComponent<hudGUI>().SendMessage("UpdatePlayer2",player2_params);
		if(_currentBuyer == 1){
			_currentBuyer = 2;
			_gameState = "ExchangingProperty";
		}else{
			_gameState = "DeterminingRound";
		}
		
		yield return new WaitForSeconds(1);
	}
	
	/// <summary>
	/// Used for a stand: it hides the buttons and hands over to the next buyer or the next round
	/// with no change to money or restaurants.
	/// </summary>
	private IEnumerator DoingNothing(){
		_gameState = "Idle";
		GameObject.FindGameObjectWithTag("SceneCamera1").GetComponent<hudGUI>().DeactivatePurchasingButtons();
		if(_currentBuyer == 1){
			_currentBuyer = 2;
			_gameState = "ExchangingProperty";
		}else{
			_gameState = "DeterminingRound";
		}
		yield return new WaitForSeconds(1);
	}
	
	public int GetTime(){
		return roundTime;
	}
	
	public int GetPlayerTurn(){
		return playerTurn;
	}
	
	public int GetBuyer(){
		return _currentBuyer;
	}

	public int GetLevel(){
		return currentLevel;
	}
	
	public int GetProperties(){
		return numProperties;
	}
	
	/// <summary>
	/// Scores the level as restaurants at 200,000 each plus cash; for example, 2 restaurants and
	/// 150,000 give 550,000, shown as "$550k" by integer division. The winner's static win count
	/// goes up. A tie lowers currentLevel, which the step below raises again, so the same "Level"
	/// scene reloads.
	/// </summary>
	private IEnumerator EndLevel(){	
		_gameState = "Idle";	
		string dispStr = "LEVEL OVER!";
		GameObject.FindGameObjectWithTag("SceneCamera1").GetComponent<hudGUI>().SendMessage("DisplayString", dispStr);
		yield return new WaitForSeconds(3);
		GameObject.FindGameObjectWithTag("SceneCamera1").GetComponent<hudGUI>().KillDisplay();
		int player1Value = player1Property*200000+player1Assets;
		int player2Value = player2Property*200000+player2Assets;
		if(player1Value>player2Value){
			player1Wins += 1;
			dispStr = "PLAYER 1 WINS!\nPlayer 1: $"+player1Value/1000+"k\nPlayer 2: $"+player2Value/1000+"k";
		}else if(player2Value>player1Value){
			player2Wins += 1;
			dispStr = "PLAYER 2 WINS!\nPlayer 1: $"+player1Value/1000+"k\nPlayer 2: $"+player2Value/1000+"k";
		}else{
			currentLevel -= 1;
			dispStr = "TIE GAME!\nPlayer 1: $"+player1Value/1000+"k\nPlayer 2: $"+player2Value/1000+"k";
			GameObject.FindGameObjectWithTag("SceneCamera1").GetComponent<hudGUI>().SendMessage("DisplayString", dispStr);
			yield return new WaitForSeconds(3);
			GameObject.FindGameObjectWithTag("SceneCamera1").GetComponent<hudGUI>().KillDisplay();
			yield return new WaitForSeconds(1);
			dispStr = "Replay the level\n to win this city!";
		}
		GameObject.FindGameObjectWithTag("SceneCamera1").GetComponent<hudGUI>().SendMessage("DisplayString", dispStr);
		yield return new WaitForSeconds(3);
		GameObject.FindGameObjectWithTag("SceneCamera1").GetComponent<hudGUI>().KillDisplay();
		// With numLevels 5, levels 1 to 4 load the next scene, and finishing level 5 ends the
		// game.
		numLevels = Mathf.FloorToInt(64/(2*numProperties+2));
		if(currentLevel < numLevels){
			currentLevel += 1;
			string levelName = "Level"+currentLevel;
			Application.LoadLevel(levelName);
		}else{
			_gameState = "EndGame";
		}
	}
	
	/// <summary>
	/// The overall winner is the player who won more levels; the wins were already counted in
	/// EndLevel.
	/// </summary>
	private IEnumerator EndGame(){
		// The state stays "Idle" afterwards, so the final message remains and nothing else runs.
		_gameState = "Idle";
		string dispStr = "GAME OVER!";
		GameObject.FindGameObjectWithTag("SceneCamera1").GetComponent<hudGUI>().SendMessage("DisplayString", dispStr);
		yield return new WaitForSeconds(3);
		GameObject.FindGameObjectWithTag("SceneCamera1").GetComponent<hudGUI>().KillDisplay();
		if(player1Wins>player2Wins){
			dispStr = "PLAYER 1 WINS!\nPlayer 1: "+player1Wins+"\nPlayer 2: "+player2Wins;
		}else if(player2Wins>player1Wins){
			dispStr = "PLAYER 2 WINS!\nPlayer 1: "+player1Wins+"\nPlayer 2: "+player2Wins;
		}else{
			dispStr = "TIE GAME!\nPlayer 1: "+player1Wins+"\nPlayer 2: "+player2Wins;
		}
		GameObject.FindGameObjectWithTag("SceneCamera1").GetComponent<hudGUI>().SendMessage("DisplayString", dispStr);
	}
	
}
