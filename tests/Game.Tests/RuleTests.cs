/*
 * Each test sets the game up through World's helpers, or by writing private GameState fields and
 * forcing a state, then checks what the board, the judging, the payment, a food card or the end of
 * a level does with it. The board's verdicts come from Move, which returns LegalMove's result
 * without the walking animation. Dish and Judge build hands by hand, so each score can be worked
 * out in advance.
 */
using System;
using System.Collections;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules the jobs rest on: the board's verdicts on a move, judging, paying, the food card's
/// figures, and a tied level.
/// </summary>
public class RuleTests : World {

	// Steps the token square by square until it stands beside the target.
	static void WalkBeside(GameObject token, (int, int) target) {
		// Each step moves one square toward the target on both axes, by the signs of the
		// differences, and must be legal. It stops once the larger axis distance is 1: from (2, 2)
		// toward (5, 3) it steps to (3, 3), then (4, 3), and stops.
		for ((int column, int row) at = Square(token); Math.Max(Math.Abs(target.Item1 - at.column), Math.Abs(target.Item2 - at.row)) > 1; at = Square(token))
			Assert.Equal(1, Move(token, (at.column + Math.Sign(target.Item1 - at.column), at.row + Math.Sign(target.Item2 - at.row))));
	}

	[Fact]
	public void BoardJudgesStayingStepsTooFarPropertiesAndTheOtherToken() {
		Load("Level1");
		Until(() => State != "BuildingBoard");
		Engine.Step();
		GameObject player1 = Tagged("Player1Token"), player2 = Tagged("Player2Token");
		Func<bool> canBuy = () => Get<bool>(Game, "_player1CanBuy");
		(int column, int row) home = Square(player1);

		// Staying on the player's own square is refused, yet player 1 may still buy there. A
		// two-square move is refused and leaves the token at home.
		Assert.Equal(0, Move(player1, home));
		Assert.True(canBuy());
		Assert.Equal(0, Move(player1, (home.column >= 2 ? home.column - 2 : home.column + 2, home.row)));
		Assert.Equal(home, Square(player1));

		(int, int) bank = Square(Pieces("Bank").OrderBy(piece => Vector3.Distance(piece.transform.position, player1.transform.position)).First());
		// Walks toward the bank nearest player 1. Landing on the bank is legal but takes away the
		// chance to buy, and a free square gives it back.
		WalkBeside(player1, bank);
		Assert.Equal(1, Move(player1, bank));
		Assert.False(canBuy());
		Assert.Equal(1, Move(player1, FreeNeighbour(player1)));
		Assert.True(canBuy());

		WalkBeside(player1, Square(player2));
		(int, int) beside = Square(player1);
		// A move onto the other token is refused, and the token stays beside it.
		Assert.Equal(0, Move(player1, Square(player2)));
		Assert.Equal(beside, Square(player1));
		// Staying keeps the token's square, which the other token may not then take.
		Assert.Equal(0, Move(player1, beside));
		Assert.Equal(0, Move(player2, beside));
	}

	/// <summary>
	/// Builds three cards, each the id "0100" plus the card number followed by nine figures. Figure
	/// 3 takes the card's value from the first three arguments and figure 1 from the last three;
	/// all other figures are 0. Dish(3, 6, 9, 1, 2, 3) gives card 0 a figure 3 of 3 and a figure 1
	/// of 1.
	/// </summary>
	static ArrayList Dish(params float[] moreAndLess) {
		ArrayList cards = new ArrayList();
		for (int card = 0; card < 3; card++) {
			cards.Add("0100" + card);
			for (int value = 1; value < 10; value++)
				cards.Add(value == 3 ? moreAndLess[card] : value == 1 ? moreAndLess[card + 3] : 0f);
		}
		return cards;
	}

	// Judges two dishes for the challenge: most monounsaturated fat, least total fat.
	static void Judge(ArrayList player1, ArrayList player2) {
		Begin();
		// Judging reads the challenge and both hands from these fields once the state is forced to
		// FindingWinner.
		Set(Game, "currentChallenge", new[] { "Monounsaturated Fat", "Total Fat" });
		Set(Game, "currentPlayer1Cards", player1);
		Set(Game, "currentPlayer2Cards", player2);
		Game.SetState("FindingWinner");
	}

	[Fact]
	public void WinnerHasTheBestAverageRatioAndATieReplaysTheRound() {
		// Player 1 scores average 6 over average 2, which is 3; player 2 scores 4 over 2, which is
		// 2, so player 1 wins.
		Judge(Dish(3, 6, 9, 1, 2, 3), Dish(4, 4, 4, 2, 2, 2));
		Until(() => Shown("PLAYER 1 WINS"));
		Until(() => State == "PayingWinner");

		// 6 / 2 = 3 against 3 / 1 = 3 is a tie, which sets the trial count back to 0 and replays
		// round 1.
		Judge(Dish(6, 6, 6, 2, 2, 2), Dish(2, 3, 4, 1, 1, 1));
		Until(() => Shown("IT'S A TIE!\n Play this round again!"));
		Until(() => State == "DeterminingRound");
		Assert.Equal(0, Get<int>(Game, "trialNum"));
		Until(() => State == "MovingPlayer1");
		Assert.True(ShownStart("PLAYER 1\nRound: 1/3"));
	}

	[Fact]
	public void BankPaysWhenTheLoserHasNoCashWhoThenCannotBuy() {
		Begin();
		// Player 2 wins and player 1 has nothing, so the bank pays the $50,000. Player 2 goes from
		// $200k to $250k and player 1 stays at $0k, with no Buy button, only Do Nothing.
		Set(Game, "currentWinner", 2);
		Set(Game, "player1Assets", 0);
		Game.SetState("PayingWinner");
		Until(() => Shown("Bank pays\n $50,000"));
		Until(() => State == "ExchangingProperty");
		Assert.True(Shown("PLAYER 1\nRound: 1/3\nWins: 0\nProperty: 0\nAssets: $0k"));
		Assert.True(Shown("PLAYER 2\nRound:1/3\nWins: 0\nProperty: 0\nAssets: $250k"));
		Engine.Step();
		Assert.False(ShownStart("Buy"));
		Assert.True(ShownStart("Do \nNothing"));
	}

	[Fact]
	public void FoodCardSkipsBabyFoodCutsLongNamesAndShowsDailyValues() {
		Load("Level1");
		Engine.Step();
		GameObject card = (GameObject)UnityEngine.Object.Instantiate(Game.playerHand.GetComponent<HandBehavior>().FoodCard1, Vector3.one, Quaternion.identity);
		string[] food = new string[48], babyFood = new string[48];
		(food[0], food[1], food[3], food[4], food[5], food[8], food[9], food[15], food[45], food[46], food[47]) =
			("99001", "SUPERCALIFRAGILISTIC,RAW", "130", "25", "13", "5", "0.5", "1200", "2.5", "3.5", "150");
		(babyFood[0], babyFood[1]) = ("03001", "BABYFOOD,VERY LONG NAME INDEED");
		// Gives the card nine rows with ids starting "03" and one other row, and every draw must
		// land on the other row. Columns that are not set stay null, and the card shows them as
		// 0%.
		card.GetComponent<ImportFoodData>().dataBase = new TextAsset(string.Join("\n", Enumerable.Repeat(string.Join("\t", babyFood), 9).Append(string.Join("\t", food))));
		Engine.Step();
		for (int draw = 0; draw < 3; draw++) {
			card.GetComponent<MakeFoodCard>().SendMessage("CardSelected");
			Engine.Run(0.1f);
			// The name is cut to 16 characters. Amounts of 2.5 g, 3.5 g and 0.5 g show as 2g, 4g
			// and 0g, with halves going to the even number.
			Assert.Equal(new[] { "SUPERCALIFRAGILI", "130", "20%", "0%", "2g", "4g", "50%", "0%", "20%", "0g", "50%", "50%" },
				new[] { "FoodName", "CaloriesData", "TotalFatData", "SatFatData", "MonoFatData", "PolyFatData", "CholesterolData", "CarbohydratesData",
					"FiberData", "SugarsData", "SodiumData", "ProteinData" }.Select(child => card.transform.Find(child).GetComponent<TextMesh>().text));
		}
	}

	[Fact]
	public void TiedLevelIsPlayedAgain() {
		Begin();
		Game.SetState("EndLevel");
		Until(() => Shown("TIE GAME!\nPlayer 1: $200k\nPlayer 2: $200k"));
		Until(() => Shown("Replay the level\n to win this city!"));
		// The replay must start with a different GameState at level 1, with no wins for either
		// player.
		GameState tied = Game;
		Until(() => Game != tied && State == "ReadingInstructions");
		Assert.Equal(1, Game.GetLevel());
		Assert.Equal(0, Get<int>(Game, "player1Wins") + Get<int>(Game, "player2Wins"));
	}
}
