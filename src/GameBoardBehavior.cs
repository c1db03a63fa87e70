/*
 * Keeps an 8×8 board occupancy table and places, moves and validates pieces on it. Each cell of
 * tokenHT holds a two-slot array: slot 0 for a player token and slot 1 for a property such as a
 * bank, hotel or restaurant. Update polls the GameState on the StateMachine object. On
 * "BuildingBoard" the board scatters tokens and properties on random empty cells, snapshots the
 * table into savedHT and moves the game on to "StartingGame". Later calls move a token, check its
 * step against the snapshot, send purchase eligibility back to GameState and expose the outcome
 * through LegalMove.
 */
using UnityEngine;
using System.Collections;

public class GameBoardBehavior : MonoBehaviour {

//user interface - moving tokens
string gameState;

private string boardState = "Idle";
public GameObject Player1Token;
public GameObject Player2Token;
public GameObject Player1Restaurant;
public GameObject Player2Restaurant;
public GameObject Bank;
public GameObject Hotel;
private int _numProperties;

/// <summary>
/// tokenHT maps a cell index row*8+col (0 to 63) to its two-slot array. savedHT is the snapshot
/// taken after construction, and it is used to undo rejected moves.
/// </summary>
private Hashtable tokenHT = new Hashtable();
private Hashtable savedHT = new Hashtable();
private int numRows = 8;
private int numCols = 8;
/// <summary>
/// Holds the last cell index written by PlaceToken, FindingBlankSpace or ClearOccupancy.
/// UpdatingToken reads it as the token's starting cell, so ClearOccupancy for the moving token has
/// to be the last of these calls before UpdatingToken.
/// </summary>
private int key;
private float xGridSize = 44.0f;
private float xSize;
private float ySize;
private bool canBuy;
/// <summary>
/// 2 means the move has not been judged yet, 1 means a step was accepted, and 0 means it was
/// rejected or the token did not move.
/// </summary>
private int legalMove = 2;
private GameObject [] tokenData = new GameObject[2];

// Use this for initialization
void Start () 
{
int propertiesPerLevel;
propertiesPerLevel = GameObject.FindGameObjectWithTag("StateMachine").GetComponentInChildren<GameState>().GetProperties();
// Sets how many banks, and how many hotels, are placed: for example, 2 per level at level 3 gives
// 6 of each.
_numProperties = propertiesPerLevel * GameObject.FindGameObjectWithTag("StateMachine").GetComponentInChildren<GameState>().GetLevel();

// Each cell is 44/8 = 5.5 units wide, so the board spans -22 to 22 on x and z.
xSize = xGridSize / numRows;
ySize = xSize;
key = 0;
// All 64 cells start out referencing one shared array of two nulls.
while (key < (numRows*numCols)) 
{
	tokenData[0] = null;
	tokenData[1] = null;
	tokenHT[key] = tokenData;
	key++;
}

} //end of Start function

void Update()
{
	//gets state from the game state script
	gameState = GameObject.FindWithTag ("StateMachine").GetComponentInChildren<GameState>().GetState();
	
	switch( boardState )
	{	
		case "Idle":		
			Idle();		
			break; // end of Idle
		
		case "Constructing":		
			Constructing();		
			break;
			
		case "Saving":		
			Saving();		
			break; //end of Saving
	
	} //end of switch

}

void Idle()
{

// Constructing runs for a single frame, because it switches boardState to Saving before it
// returns.
if (gameState == "BuildingBoard") boardState = "Constructing";

} //end of Idle

public void Constructing()
{
	PlaceToken(Player1Token);
    PlaceToken(Player2Token);
    // Each pass adds one bank and one hotel. If the 2 + 2*_numProperties pieces outnumber the
    // empty cells found, the later calls place nothing.
    for (int i = 0; i < _numProperties; i++ )
    {
    	PlaceToken(Bank);
    	PlaceToken(Hotel);
    }

	boardState = "Saving";
	// After this, Idle no longer sees "BuildingBoard", so construction does not repeat unless
	// GameState goes back to that state.
	GameObject.FindWithTag("StateMachine").GetComponentInChildren<GameState>().SetState("StartingGame");
	
} //end of Constructing

public void Saving()
{
    // Saves a copy of the table; cells are replaced, never edited in place, so a shallow copy keeps
    // the old cells.
    savedHT = (Hashtable)tokenHT.Clone();
    boardState = "Idle";

} // end of Save

public void PlaceToken(GameObject token)
{
GameObject [] tempData = new GameObject[2];
float [] tempPos = new float[2];

// Makes up to 64 random probes, and the same cell can come up more than once. If no probe lands on
// an empty cell, the token is not placed.
for (int i = 0; i < numRows*numCols; i++) 
{
	key = Random.Range(0, numRows*numCols);
	GameObject [] cellData = (GameObject[])tokenHT[key];
	tempData[0] = cellData[0];
	tempData[1] = cellData[1];
	if (tempData[0] == null && tempData[1] == null)
	{
		// Cell centre is column*5.5 + 2.75 - 22: key 10 (column 2, row 1) gives x = -8.25 and z =
		// -13.75.
		tempPos[0] = (Mathf.Floor(key % numCols) * xSize) + (xSize/2.0f) - (numCols/2) * xSize;
		tempPos[1] = (Mathf.Floor(key / numCols) * ySize) + (ySize/2.0f) - (numRows/2) * ySize;
		Instantiate(token, new Vector3(tempPos[0],0.05f,tempPos[1]), token.transform.rotation);
		// The match is made on the prefab's name, and the table stores the prefab reference that
		// was passed in, not the instantiated copy.
		if (token.name == "Player1Token" || token.name == "Player2Token") 
			tempData[0] = token;
		else
			tempData[1] = token;
		tokenHT[key] = tempData;
		break;
	}
}
} //end of PlaceToken

/// <summary>
/// Runs the same random search as PlaceToken but only returns the centre of an empty cell, without
/// marking it. It returns currentPosition unchanged when 64 probes find nothing.
/// </summary>
public Vector3 FindingBlankSpace(Vector3 currentPosition)
{
	GameObject [] tempData = new GameObject[2];
	float [] tempPos = new float[2];
	Vector3 tempVec3 = currentPosition;
	
	for (int i = 0; i < numRows*numCols; i++) 
	{
		key = Random.Range(0, numRows*numCols);
		GameObject [] cellData = (GameObject[])tokenHT[key];
		tempData[0] = cellData[0];
		tempData[1] = cellData[1];
		if (tempData[0] == null && tempData[1] == null)
		{
			tempPos[0] = (Mathf.Floor(key % numCols) * xSize) + (xSize/2.0f) - (numCols/2) * xSize;
			tempPos[1] = (Mathf.Floor(key / numCols) * ySize) + (ySize/2.0f) - (numRows/2) * ySize;
			tempVec3 = new Vector3(tempPos[0],0.05f,tempPos[1]);
			break;
		}
	}
	return tempVec3;
} //end of FindingBlankSpace

public void ClearOccupancy(GameObject token)
{
GameObject [] tempData = new GameObject[2];
int row;
int col;
// Reverses the centre formula: z = -13.75 gives 8.25/5.5 = 1.5, which floors to row 1.
row = Mathf.FloorToInt((token.transform.position.z + (xSize * numRows / 2)) / xSize);
col = Mathf.FloorToInt((token.transform.position.x + (xSize * numCols / 2)) / xSize);
key = (row * numCols) + col;
GameObject [] cellData = (GameObject[])tokenHT[key];
tempData[0] = cellData[0];
tempData[1] = cellData[1];
// Only the player slot is cleared, so a property in the cell stays.
tempData[0] = null;
tokenHT[key] = tempData;

}

public void SnapToGrid(GameObject token)
{
Vector3 tempVec3;
tempVec3 = token.transform.position;

// Floors to the cell edge, then adds half a cell: x = -8 gives floor(-1.45) = -2, and -11 + 2.75 =
// -8.25, while x = 3 gives 2.75. A coordinate of exactly 0 is left as it is, and y is never
// changed.
if (tempVec3.x < 0)
{
	tempVec3.x = -Mathf.Abs(Mathf.Floor(tempVec3.x/xSize)*xSize + (xSize/2));
	}
else if (tempVec3.x > 0)
{
	tempVec3.x = Mathf.Abs(Mathf.Floor(tempVec3.x/xSize)*xSize + (xSize/2));
	}

if (tempVec3.z < 0)
{
	tempVec3.z = -Mathf.Abs(Mathf.Floor(tempVec3.z/xSize)*xSize + (xSize/2));
	}
else if (tempVec3.z > 0)
{
	tempVec3.z = Mathf.Abs(Mathf.Floor(tempVec3.z/xSize)*xSize + (xSize/2));
	}
	token.transform.position = tempVec3;

}


public void UpdatingToken(GameObject token)
{
legalMove = 2;
GameObject [] tempData = new GameObject[2];
GameObject tokenRestaurant = null;
GameObject [] newCellData = new GameObject[2];
float squareHyp; 
// squareHyp is the cell diagonal, 5.5 / sin 45° ≈ 7.78.
squareHyp = ySize / Mathf.Sin(45.0f*Mathf.PI / 180.0f); 
int tempRow;
int tempCol;
// Dividing and taking the remainder by numRows yields row and column only because numRows and
// numCols are both 8.
tempRow = key / numRows;
tempCol = key % numRows;
float originalX = tempCol*xSize + xSize/2 - xSize*numCols/2;
// The start point sits at height 0.5, so any height difference also adds to the distance.
float originalY = 0.5f;
float originalZ = tempRow*ySize + ySize/2 - ySize*numRows/2;
Vector3 originalToken = new Vector3(originalX, originalY, originalZ);
Vector3 currentToken = token.transform.position;
float distance = Vector3.Distance(originalToken,currentToken);
int row;
int col;
row = Mathf.FloorToInt((token.transform.position.z + (xSize * numRows / 2)) / xSize);
col = Mathf.FloorToInt((token.transform.position.x + (xSize * numCols / 2)) / xSize);
int newKey = row*numCols + col;
GameObject [] cellData = (GameObject[])tokenHT[newKey];
newCellData[0] = cellData[0];
newCellData[1] = cellData[1];

// Within half a diagonal (about 3.89) the token is treated as not having moved, and its start cell
// is restored from savedHT.
if (distance <= squareHyp / 2)
{
	tokenHT[key] = savedHT[key];
	if (newCellData[1] == null)
	{canBuy = true;}
	else {canBuy = false;}
	GameObject.FindGameObjectWithTag("StateMachine").GetComponent<GameState>().SendMessage("SetPurchasingFlags", canBuy);
	legalMove = 0;
}
else if (distance <= squareHyp + 1.0f && distance > squareHyp / 2)
{
// The target is empty, so the token takes slot 0 and may buy.
if(newCellData[0] == null && newCellData[1] == null)
{
	newCellData[0] = token;
	tokenHT[newKey] = newCellData;
	canBuy = true;
	GameObject.FindGameObjectWithTag("StateMachine").GetComponent<GameState>().SendMessage("SetPurchasingFlags", canBuy);
	legalMove = 1;
}
else if (newCellData[0] != null)
{

// The target holds another player, so the token goes back to the centre of its start cell and that
// cell is restored. Buying is allowed only if the saved start cell has no restaurant.
tempData = (GameObject[])savedHT[key];
tokenRestaurant = tempData[1];
if (tokenRestaurant)
{
	tempRow = key / numRows;
	tempCol = key % numRows;
	Vector3 restoreToken = transform.position;
	restoreToken.x = tempCol*xSize + xSize/2 - xSize*numCols/2;
	restoreToken.y = 0.05f;
	restoreToken.z = tempRow*ySize + ySize/2 - ySize*numRows/2;
	token.transform.position = restoreToken;
	tokenHT[key] = savedHT[key];
	canBuy = false;
	GameObject.FindGameObjectWithTag("StateMachine").GetComponent<GameState>().SendMessage("SetPurchasingFlags", canBuy);
	legalMove = 0;
}
else if (!tokenRestaurant)
{
	tempRow = key / numRows;
	tempCol = key % numRows;
	Vector3 restoreToken = transform.position;
	restoreToken.x = tempCol*xSize + xSize/2 - xSize*numCols/2;
	restoreToken.y = 0.05f;
	restoreToken.z = tempRow*ySize + ySize/2 - ySize*numRows/2;
	token.transform.position = restoreToken;
	tokenHT[key] = savedHT[key];
	canBuy = true;
	GameObject.FindGameObjectWithTag("StateMachine").GetComponent<GameState>().SendMessage("SetPurchasingFlags", canBuy);
	legalMove = 0;
}

}
else
{
	// The target holds only a property, so the move stands but buying is refused.
	newCellData[0] = token;
	tokenHT[newKey] = newCellData;
	canBuy = false;
	GameObject.FindGameObjectWithTag("StateMachine").GetComponent<GameState>().SendMessage("SetPurchasingFlags", canBuy);
	legalMove = 1;
}
	}
else
{
// The token went farther than one step, so it bounces back just as with an occupied target. An
// orthogonal step (5.5) and a diagonal step (7.78) both fall under 8.78, but two cells (11) do
// not.
tempData = (GameObject[])savedHT[key];
tokenRestaurant = tempData[1];
if (tokenRestaurant)
{
	tempRow = key / numRows;
	tempCol = key % numRows;
	Vector3 restoreToken = transform.position;
	restoreToken.x = tempCol*xSize + xSize/2 - xSize*numCols/2;
	restoreToken.y = 0.05f;
	restoreToken.z = tempRow*ySize + ySize/2 - ySize*numRows/2;
	token.transform.position = restoreToken;
	tokenHT[key] = savedHT[key];
	canBuy = false;
	GameObject.FindGameObjectWithTag("StateMachine").GetComponent<GameState>().SendMessage("SetPurchasingFlags", canBuy);
	legalMove = 0;
}
else if (!tokenRestaurant)
{
	tempRow = key / numRows;
	tempCol = key % numRows;
	Vector3 restoreToken = transform.position;
	restoreToken.x = tempCol*xSize + xSize/2 - xSize*numCols/2;
	restoreToken.y = 0.05f;
	restoreToken.z = tempRow*ySize + ySize/2 - ySize*numRows/2;
	token.transform.position = restoreToken;
	tokenHT[key] = savedHT[key];
	canBuy = true;
	GameObject.FindGameObjectWithTag("StateMachine").GetComponent<GameState>().SendMessage("SetPurchasingFlags", canBuy);
	legalMove = 0;
}
}

// Every outcome returns the board to Idle and leaves legalMove at 0 or 1 until ResetLegalMove is
// called.
boardState = "Idle";
}

public void UpdatingRestaurant(GameObject token)
{
GameObject tokenPlayer;
int tempPlayer = GameObject.FindGameObjectWithTag("StateMachine").GetComponent<GameState>().GetBuyer();
if (tempPlayer == 1)
	tokenPlayer = GameObject.FindGameObjectWithTag("Player1Token");
else
	tokenPlayer = GameObject.FindGameObjectWithTag("Player2Token");

int row;
int col;
row = Mathf.FloorToInt((token.transform.position.z + (xSize * numRows / 2)) / xSize);
col = Mathf.FloorToInt((token.transform.position.x + (xSize * numCols / 2)) / xSize);
int tempKey = row*numCols + col;
GameObject [] tempData = new GameObject[2];
GameObject [] cellData = (GameObject[])tokenHT[tempKey];
tempData[0] = cellData[0];
tempData[1] = cellData[1];
// Puts the property in slot 1 of the cell under it and keeps any player in slot 0.
tempData[1] = token;
tokenHT[tempKey] = tempData;

boardState = "Idle";

} //end of UpdatingRestaurant

public void RemovingRestaurant(GameObject token)
{
int row;
int col;
row = Mathf.FloorToInt((token.transform.position.z + (xSize * numRows / 2)) / xSize);
col = Mathf.FloorToInt((token.transform.position.x + (xSize * numCols / 2)) / xSize);
int tempKey = row*numCols + col;
GameObject [] tempData = new GameObject[2];
GameObject [] cellData = (GameObject[])tokenHT[tempKey];
tempData[0] = cellData[0];
tempData[1] = cellData[1];
// Clears only the property slot, leaving any player token in the cell.
tempData[1] = null;
tokenHT[tempKey] = tempData;
boardState = "Idle";
}//end of RemovingRestaurant

public int LegalMove()
{
return legalMove;
}

public void ResetLegalMove()
{
legalMove = 2;
}
} //end of GameBoardBehavior
