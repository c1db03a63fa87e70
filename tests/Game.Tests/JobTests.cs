/*
 * Each test loads a scene through the World helpers, runs the frame loop with Engine.Step,
 * Engine.Run or Until, and acts only through the host's input calls: Engine.Press for labelled
 * buttons, Engine.Click for objects and PressSquare for board squares. Results are read from the
 * texts the engine shows, from tagged objects, and from private fields that are read or written by
 * reflection. Begin, ToHand, PlayHand and ToExchange each take the game a step further, so a test
 * starts as deep into a round as it needs. Statics sets GameState's static level and wins before a
 * load, and World's Dispose puts them back to level 1 with no wins.
 */
using System;
using System.Collections;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>
/// One test for each job of the game, through the level scene as the example host builds it.
/// </summary>
public class JobTests : World {

	[Fact]
	public void StartMenuPlayLoadsLevel1() {
		Load("StartMenu");
		Engine.Step();
		Assert.True(Engine.Press("Play!"));
		Assert.NotNull(Tagged("StateMachine"));
		Assert.NotNull(Tagged("GameBoard"));
	}

	/// <summary>
	/// Expects one token per player and `properties` banks and `properties` hotels. It then checks
	/// that no two pieces share a square, that each piece sits on its square's centre along x to
	/// three decimals, and that each row lies from 0 to 7. For level 1, AssertBoard(5) expects 2 +
	/// 5 + 5 = 12 top-level pieces on 12 different squares. Pieces("Player") finds both tokens by
	/// their name prefix.
	/// </summary>
	static void AssertBoard(int properties) {
		GameObject[] pieces = Pieces("Player").Concat(Pieces("Bank")).Concat(Pieces("Hotel")).ToArray();
		Assert.Equal(new[] { 1, 1, properties, properties }, new[] { "Player1Token", "Player2Token", "Bank", "Hotel" }.Select(name => Pieces(name).Length));
		Assert.Equal(pieces.Length, pieces.Select(Square).Distinct().Count());
		// Centre gives column × 5.5 − 19.25, so column 0 centres at x = −19.25 and column 7 at
		// 19.25; z is not compared.
		Assert.All(pieces, piece => Assert.Equal(Centre(Square(piece)).x, piece.transform.position.x, 3));
		Assert.All(pieces, piece => Assert.InRange(Square(piece).Item2, 0, 7));
	}

	[Fact]
	public void BoardSetUpPlacesEveryPieceOnItsOwnSquare() {
		Load("Level1");
		// Board building leads straight to StartingGame, with no state in between.
		Until(() => State != "BuildingBoard");
		Assert.Equal("StartingGame", State);
		AssertBoard(5);
	}

	[Fact]
	public void InstructionsBlurTheSceneAndCanBeRepeated() {
		Load("Level1");
		Blur blur = Tagged("SceneCamera1").GetComponent<Blur>();
		string[] instructions = { "Start your own\n chain of\n restaurants!", "Open restaurants\n by winning\n cooking contests!",
			"Dishes with the\n highest nutritional\n content win", "Create dishes from\n 3 ingredients" };
		// Each instruction card must appear in turn, and the camera's blur must be on while it
		// shows.
		foreach (string text in instructions) {
			Until(() => Shown(text));
			Assert.True(blur.enabled);
		}
		Until(() => Shown("Play") && Shown("Repeat"));
		// Repeat starts the cards again from the first; Play then turns the blur off and starts
		// the round.
		Assert.True(Engine.Press("Repeat"));
		Until(() => Shown(instructions[0]));
		Until(() => Shown("Play"));
		Assert.True(Engine.Press("Play"));
		Assert.False(blur.enabled);
		Assert.Equal("DeterminingRound", State);
		// ShownStart is used because the HUD panel goes on with wins, property and assets.
		Until(() => ShownStart("PLAYER 1\nRound: 1/3"));
	}

	[Fact]
	public void HudShowsEachPlayersFigures() {
		// Sets level 1 with two wins for player 1 and one for player 2 before the scene loads, so
		// the HUD reads them. Player 2's panel has no space after "Round:", and Shown needs an
		// exact match.
		Statics(1, 2, 1);
		Begin();
		Assert.True(Shown("PLAYER 1\nRound: 1/3\nWins: 2\nProperty: 0\nAssets: $200k"));
		Assert.True(Shown("PLAYER 2\nRound:1/3\nWins: 1\nProperty: 0\nAssets: $200k"));
	}

	[Fact]
	public void Player1MovesOneSquareOrIsSentBack() {
		Begin();
		GameObject token = Tagged("Player1Token");
		(int column, int row) home = Square(token);
		// Presses a square two columns away: to the left when the token has room there, to the
		// right otherwise, so column 1 presses column 3. A two-square move is refused, so the
		// token stays home and player 1 is still moving.
		PressSquare((home.column >= 2 ? home.column - 2 : home.column + 2, home.row));
		Engine.Run(3);
		Assert.Equal(home, Square(token));
		Assert.Equal("MovingPlayer1", State);
		// A press above the board's top row is ignored.
		PressSquare((home.column, 8));
		// Row 8 centres at z = 8 × 5.5 − 19.25 = 24.75, beyond the board's edge at 22, which
		// PressSquare turns into screen y = 384 + 12.8 × 24.75 = 700.8.
		Engine.Run(3);
		Assert.Equal(home, Square(token));
		Assert.Equal("MovingPlayer1", State);
		(int, int) next = FreeNeighbour(token);
		// FreeNeighbour gives the first of the eight surrounding squares that is on the board and
		// holds no token, bank, hotel or restaurant, so this move is legal.
		PressSquare(next);
		Until(() => State != "MovingPlayer1");
		Assert.Equal(next, Square(token));
		Assert.Equal("GeneratingQuestion", State);
	}

	[Fact]
	public void ChallengeCardAsksForOneNutrientMoreAndOneLess() {
		Begin();
		PressSquare(FreeNeighbour(Tagged("Player1Token")));
		Until(() => ShownStart("CURRENT CHALLENGE"));
		// Group 1 captures the nutrient to raise and group 2 the one to lower; the anchors make
		// the text exactly these three lines.
		Match challenge = Regex.Match(Engine.Texts.First(text => text.StartsWith("CURRENT")), "^CURRENT CHALLENGE\nHighest: (.+)\nLowest: (.+)$");
		Assert.Contains(challenge.Groups[1].Value, new[] { "Monounsaturated Fat", "Polyunsaturated Fat", "Dietary Fiber", "Protein" });
		Assert.Contains(challenge.Groups[2].Value, new[] { "Total Fat", "Saturated Fat", "Cholesterol", "Sodium", "Sugars" });
		Assert.Equal("Create a dish\n with the highest\n" + challenge.Groups[1].Value + "\n and the least\n" + challenge.Groups[2].Value,
			Tagged("QCard").GetComponentInChildren<TextMesh>().text);
		// While the challenge card is up, the scene camera stands further back than z = −25.
		Assert.True(Tagged("SceneCamera1").transform.position.z < -25);
		Engine.Click(Tagged("QCard"));
		Assert.Equal("DealingHands", State);
		// Clicking the card starts the deal; FoodCard5 is the last of the five cards to appear.
		Until(() => Tagged("FoodCard5") != null);
	}

	/// <summary>
	/// Gives an amount as a rounded share of its daily value: "25" against a daily value of 125
	/// gives "20%". Text that does not parse counts as 0 and shows "0%".
	/// </summary>
	static string Percent(string value, float dailyValue) {
		float.TryParse(value, out float amount);
		return Mathf.Round((amount / dailyValue) * 100) + "%";
	}

	/// <summary>
	/// Rounds to whole grams; an amount that does not parse shows "0g".
	/// </summary>
	static string Grams(string value) {
		float.TryParse(value, out float amount);
		return Mathf.Round(amount) + "g";
	}

	[Fact]
	public void Player1sHandShowsFoodRowsAndPlaysThreeCards() {
		Begin();
		PressSquare(FreeNeighbour(Tagged("Player1Token")));
		Until(() => ShownStart("CURRENT CHALLENGE"));
		Engine.Click(Tagged("QCard"));
		Until(() => Tagged("PlayerHand") != null && Tagged("PlayerHand").GetComponent<HandBehavior>().GetState() == "Selecting");
		// Dealt once: the last card glides from the deck toward its place, and is not held at the deck.
		GameObject last = Tagged("FoodCard5");
		// The distance from (0, 1, −40) must grow on each of ten frames. It is compared with 0 on
		// the first frame, so that frame only needs the card to have moved off that point.
		float from = 0;
		for (int frame = 0; frame < 10; frame++, Engine.Step()) {
			float now = Vector3.Distance(last.transform.position, new Vector3(0, 1, -40));
			Assert.True(now > from, "dealt again");
			from = now;
		}
		string[] foods = Data("FoodData.txt");
		// Each daily value is the number after '^' on a line of Nutrients.txt, indexed by line,
		// and a line without '^' gives 0; the indexes used below follow that line order.
		float[] daily = Data("Nutrients.txt").Select(line => line.Contains('^') ? float.Parse(line.Split('^')[1]) : 0).ToArray();
		// Has six entries so that slots 1 to 5 index it directly; entry 0 stays unused.
		string[] ids = new string[6];
		for (int slot = 1; slot <= 5; slot++) {
			GameObject card = Tagged("FoodCard" + slot);
			ids[slot] = Get<string>(card.GetComponent<MakeFoodCard>(), "foodID");
			// Single needs exactly one row whose id comes before its first tab; that row's
			// tab-separated columns are then read by position.
			string[] row = foods.Single(food => food.StartsWith(ids[slot] + "\t")).Split('\t');
			Func<string, string> text = child => card.transform.Find(child).GetComponent<TextMesh>().text;
			// No dealt card may come from a row whose id starts with "03"; RuleTests checks the
			// same skip with rows of its own.
			Assert.False(ids[slot].StartsWith("03"));
			Assert.InRange(text("FoodName").Length, 1, 16);
			// Assert.StartsWith takes the expected start first, so the shown name must be a
			// leading part of the row's name with commas turned into spaces and a space added. For
			// example, "SUPERCALIFRAGILISTIC,RAW" becomes "SUPERCALIFRAGILISTIC RAW ", which
			// starts with the 16-character "SUPERCALIFRAGILI". The added space also lets a full
			// name, or a cut ending at a word, pass.
			Assert.StartsWith(text("FoodName"), row[1].Replace(',', ' ') + " ");
			// Calories show column 3 unchanged; the other ten figures are daily-value percents or
			// rounded grams, each matched by position to the child text named below.
			Assert.Equal(new[] { row[3], Percent(row[5], daily[1]), Percent(row[44], daily[2]), Grams(row[45]), Grams(row[46]), Percent(row[47], daily[5]),
				Percent(row[7], daily[7]), Percent(row[8], daily[8]), Grams(row[9]), Percent(row[15], daily[6]), Percent(row[4], daily[10]) },
				new[] { "CaloriesData", "TotalFatData", "SatFatData", "MonoFatData", "PolyFatData", "CholesterolData", "CarbohydratesData", "FiberData",
					"SugarsData", "SodiumData", "ProteinData" }.Select(text));
		}
		GameObject first = Tagged("FoodCard1");
		// A click moves card 1 to the table, and one frame later card 2 reports itself locked; a
		// second click returns card 1 to the hand.
		Engine.Click(first);
		Assert.Equal("OnTable", first.GetComponent<FoodCardBehavior>().GetState());
		Engine.Step();
		Assert.True(Tagged("FoodCard2").GetComponent<FoodCardBehavior>().IsCardLocked());
		Engine.Click(first);
		Assert.Equal("InHand", first.GetComponent<FoodCardBehavior>().GetState());
		// Pick clicks the card onto the table again and ticks its check box.
		Pick(1);
		Assert.Equal("Checked", first.GetComponentInChildren<CheckBoxBehavior>().GetState());
		HandBehavior hand = Tagged("PlayerHand").GetComponent<HandBehavior>();
		Pick(2);
		Pick(3);
		// Relies on the stub's equality, under which a destroyed object equals null; the hand and
		// the first card are gone once the dish is handed over.
		Until(() => hand == null && Tagged("FoodCard1") == null);
		ArrayList cards = Get<ArrayList>(Game, "currentPlayer1Cards");
		// Each played card fills ten entries, its id followed by nine figures, so the three ids
		// sit at 0, 10 and 20.
		Assert.Equal(new[] { ids[1], ids[2], ids[3] }, new[] { cards[0], cards[10], cards[20] });
	}

	// Puts player 2 in a corner whose inner diagonal square is neither token's, so most draws fall off the board.
	[Fact]
	public void Player2StepsOneDiagonalSquareRetryingOffTheBoard() {
		Begin();
		GameObject token = Tagged("Player2Token");
		(int, int) before = Square(token), player1 = FreeNeighbour(Tagged("Player1Token"));
		(int, int) corner = new[] { (0, 0), (7, 0), (0, 7), (7, 7) }.First(c => (c.Item1 == 0 ? 1 : 6, c.Item2 == 0 ? 1 : 6) != before
			&& (c.Item1 == 0 ? 1 : 6, c.Item2 == 0 ? 1 : 6) != player1 && c != player1);
		ToHand();
		// ToHand moved player 1 with the same FreeNeighbour search, so player 1 now stands on
		// player1. The corner is the first whose inner diagonal square, (1, 1) for (0, 0) or (6,
		// 6) for (7, 7), is neither player 2's start nor player1, and which is not player1 itself.
		// The token is put there after the deal and before player 2 moves.
		token.transform.position = Centre(corner);
		Pick(1);
		Pick(2);
		Pick(3);
		Until(() => State == "Player2Turn");
		// From a corner, the only diagonal step that stays on the board reaches the inner square,
		// so player 2 must end there.
		Assert.Equal((corner.Item1 == 0 ? 1 : 6, corner.Item2 == 0 ? 1 : 6), Square(token));
	}

	[Fact]
	public void Player2PlaysThreeCardsOfItsHand() {
		Begin();
		ToHand();
		PlayHand();
		GameObject[] cards = Enumerable.Range(1, 5).Select(slot => Tagged("FoodCard" + slot)).ToArray();
		// A card counts as played when its check box reads Checked, and exactly three must.
		GameObject[] played = cards.Where(card => card.GetComponentInChildren<CheckBoxBehavior>().GetState() == "Checked").ToArray();
		ArrayList data = Tagged("PlayerHand").GetComponent<HandBehavior>().GetCards();
		Assert.Equal(3, played.Length);
		// The list holds 30 entries, three cards × ten. The ids are compared sorted, so only which
		// cards were played must match, not their order.
		Assert.Equal(30, data.Count);
		Assert.Equal(played.Select(card => Get<string>(card.GetComponent<MakeFoodCard>(), "foodID")).OrderBy(id => id),
			new[] { data[0], data[10], data[20] }.Cast<string>().OrderBy(id => id));
	}

	/// <summary>
	/// Keeps only the float entries, which drops the three ids and leaves 27 figures, nine per
	/// card. value[more − 1], value[more + 8] and value[more + 17] are figure `more`, counted from
	/// 1, of cards 1, 2 and 3. The result is the average of the nutrient to raise over the average
	/// of the one to lower: more = 3 and less = 1 on figures 3, 6, 9 and 1, 2, 3 give 6 / 2 = 3.
	/// </summary>
	static float Score(ArrayList cards, int more, int less) {
		float[] value = cards.OfType<float>().ToArray();
		return (value[more - 1] + value[more + 8] + value[more + 17]) / 3f / ((value[less - 1] + value[less + 8] + value[less + 17]) / 3f);
	}

	[Fact]
	public void JudgingComparesTheDishesScores() {
		Begin();
		ToHand();
		PlayHand();
		Until(() => State == "FindingWinner");
		string[] challenge = Get<string[]>(Game, "currentChallenge");
		// A challenge name's position in this array is its figure number, counted from 1, so
		// Monounsaturated Fat is 3 and Protein 9. The next line does the same for the nutrient to
		// lower, where Total Fat is 1.
		int more = Array.IndexOf(new[] { "", "", "", "Monounsaturated Fat", "Polyunsaturated Fat", "", "Dietary Fiber", "", "", "Protein" }, challenge[0]);
		int less = Array.IndexOf(new[] { "", "Total Fat", "Saturated Fat", "", "", "Cholesterol", "", "Sugars", "Sodium" }, challenge[1]);
		ArrayList player1 = Get<ArrayList>(Game, "currentPlayer1Cards"), player2 = Get<ArrayList>(Game, "currentPlayer2Cards");
		float score1 = Score(player1, more, less), score2 = Score(player2, more, less);
		// The higher score wins, and equal scores give the tie text.
		Until(() => Shown(score1 > score2 ? "PLAYER 1 WINS" : score2 > score1 ? "PLAYER 2 WINS" : "IT'S A TIE!\n Play this round again!"));
		ArrayList saved = Get<ArrayList>(Game, "player2CardData");
		// The last three entries saved for player 2 are the ids of its three played cards.
		Assert.Equal(new[] { player2[0], player2[10], player2[20] }, saved.Cast<object>().Skip(saved.Count - 3));
	}

	[Fact]
	public void LoserPaysTheWinner() {
		Begin();
		ToHand();
		PlayHand();
		Until(() => ShownStart("Player 1 pays") || ShownStart("Player 2 pays"));
		int winner = Get<int>(Game, "currentWinner");
		// 3 − winner is the other player, so winner 1 makes player 2 pay.
		Assert.True(Shown("Player " + (3 - winner) + " pays\n $50,000"));
		Until(() => State == "ExchangingProperty");
		// Both players start at $200k, so the winner shows 250k and the loser 150k; only player
		// 1's panel has a space after "Round:".
		Func<int, string> panel = player => "PLAYER " + player + "\nRound:" + (player == 1 ? " " : "") + "1/3\nWins: 0\nProperty: 0\nAssets: $";
		Assert.True(Shown(panel(winner) + "250k"));
		Assert.True(Shown(panel(3 - winner) + "150k"));
	}

	[Fact]
	public void BuyingPutsARestaurantOnTheBuyersSquare() {
		Begin();
		ToExchange();
		GameObject token = Tagged("Player1Token");
		int assets = Get<int>(Game, "player1Assets");
		// Buying passes the turn to player 2 and costs $50,000: assets of 250000 afterwards show
		// as $200k, and the integer division drops any part below 1000.
		Assert.True(Engine.Press("Buy Restaurant -$50,000"));
		Until(() => Game.GetBuyer() == 2);
		GameObject restaurant = Tagged("Restaurant1");
		Assert.Equal(Square(token), Square(restaurant));
		Assert.True(Shown("PLAYER 1\nRound: 1/3\nWins: 0\nProperty: 1\nAssets: $" + (assets - 50000) / 1000 + "k"));
		(int, int) square = Square(token);
		// Stepping off and back onto the player's own restaurant is legal, but standing there does
		// not let player 1 buy.
		Assert.Equal(1, Move(token, FreeNeighbour(token)));
		Assert.Equal(1, Move(token, square));
		Assert.False(Get<bool>(Game, "_player1CanBuy"));
	}

	[Fact]
	public void SellingTakesTheRestaurantOffBoardAndScene() {
		// Uses three trials so that a second round follows the purchase; the second argument is
		// the random seed.
		Begin(3, 3);
		ToExchange();
		Engine.Press("Buy");
		Until(() => State == "MovingPlayer1");
		GameObject restaurant = Tagged("Restaurant1");
		ToExchange();
		int assets = Get<int>(Game, "player1Assets");
		Assert.True(Engine.Press("Sell Restaurant +$50,000"));
		// The restaurant must reach BeingSold before a click on it removes it. One frame later the
		// old reference equals null and no object carries its tag.
		Until(() => Get<string>(restaurant.GetComponent<RestaurantBehavior>(), "_restaurantState") == "BeingSold");
		Engine.Click(restaurant);
		Engine.Step();
		Assert.True(restaurant == null);
		Assert.Null(Tagged("Restaurant1"));
		// Expects round 2, no property left, and $50,000 more than before the sale.
		Assert.True(ShownStart("PLAYER 1\nRound: 2/3\nWins: 0\nProperty: 0\nAssets: $" + (assets + 50000) / 1000 + "k"));
	}

	[Fact]
	public void DoingNothingPassesToPlayer2ThenTheNextRound() {
		Begin();
		ToExchange();
		Assert.True(Engine.Press("Do Nothing"));
		Engine.Step();
		Assert.Equal(2, Game.GetBuyer());
		// Player 2 either buys or stands, and either text lets the round go on.
		Until(() => Shown("PLAYER 2\n Purchasing\n Restaurant") || Shown("Player 2\n Stands"));
		Until(() => ShownStart("PLAYER 1\nRound: 2/3"));
		Assert.True(ShownStart("PLAYER 1\nRound: 2/3\nWins: 0\nProperty: 0"));
	}

	[Fact]
	public void LevelEndsWithTheRicherPlayerWinningAndTheNextLevel() {
		// Uses one trial, so the exchange after the first round ends the level.
		Begin(1);
		ToExchange();
		Engine.Press("Do Nothing");
		Until(() => Shown("LEVEL OVER!"));
		// Each restaurant counts $200,000 on top of cash, and the totals must differ for a winner
		// to be named.
		int value1 = Get<int>(Game, "player1Property") * 200000 + Get<int>(Game, "player1Assets");
		int value2 = Get<int>(Game, "player2Property") * 200000 + Get<int>(Game, "player2Assets");
		Assert.NotEqual(value1, value2);
		// Totals show in thousands, so 250000 gives $250k.
		Until(() => Shown("PLAYER " + (value1 > value2 ? 1 : 2) + " WINS!\nPlayer 1: $" + value1 / 1000 + "k\nPlayer 2: $" + value2 / 1000 + "k"));
		// Level 2 builds a board with ten banks and ten hotels, and the level's winner gets one
		// win.
		Until(() => Game.GetLevel() == 2 && State != "BuildingBoard");
		AssertBoard(10);
		Assert.Equal(value1 > value2 ? 1 : 0, Get<int>(Game, "player1Wins"));
		Assert.Equal(value2 > value1 ? 1 : 0, Get<int>(Game, "player2Wins"));
		Until(() => State != "Idle" && State != "StartingGame");
		Assert.Equal("DeterminingRound", State);
	}

	[Fact]
	public void GameOverNamesWhoWonMoreLevels() {
		// Sets level 5 with no wins for player 1 and three for player 2, then loads the scene with
		// one trial.
		Statics(5, 0, 3);
		Load("Level5", 1);
		Until(() => State == "DeterminingRound");
		// Player 1 wins this level with $250k against $200k, which makes the tally 1 against 3, so
		// player 2 wins the game.
		Set(Game, "player1Assets", 250000);
		Game.SetState("EndLevel");
		Until(() => Shown("PLAYER 1 WINS!\nPlayer 1: $250k\nPlayer 2: $200k"));
		Until(() => Shown("GAME OVER!"));
		Until(() => ShownStart("PLAYER"));
		Assert.True(Shown("PLAYER 2 WINS!\nPlayer 1: 1\nPlayer 2: 3"));
	}

	[Fact]
	public void BanksAndHotelsStepAsideForAToken() {
		Load("Level1");
		Until(() => State != "BuildingBoard");
		GameObject token = Tagged("Player1Token");
		Vector3 home = token.transform.position;
		foreach (GameObject property in new[] { Pieces("Bank")[0], Pieces("Hotel")[0] }) {
			Vector3 place = property.transform.position;
			token.transform.position = place;
			Engine.Run(2);
			// A bank or hotel under a token shrinks to half scale and shifts 44/30 ≈ 1.47 units
			// toward +x and −z. When the token leaves, it returns to full size and its place.
			Assert.Equal(0.5f, property.transform.localScale.x, 2);
			Assert.Equal(place.x + 44 / 30f, property.transform.position.x, 2);
			Assert.Equal(place.z - 44 / 30f, property.transform.position.z, 2);
			token.transform.position = home;
			Engine.Run(2);
			Assert.Equal(1, property.transform.localScale.x, 2);
			Assert.Equal(place.x, property.transform.position.x, 2);
		}
	}

	/// <summary>
	/// Returns the Animation on the token or on one of its children, found depth first.
	/// </summary>
	static Animation Model(string tag) { return Tagged(tag).GetComponentInChildren<Animation>(); }

	[Fact]
	public void TokensStandWaveAndWalk() {
		Begin();
		Assert.True(Model("Player1Token").IsPlaying("Waving"));
		Assert.True(Model("Player2Token").IsPlaying("Standing"));
		PressSquare(FreeNeighbour(Tagged("Player1Token")));
		Engine.Run(0.5f);
		Assert.True(Model("Player1Token").IsPlaying("Walking"));
		Until(() => State != "MovingPlayer1");
		Assert.True(Model("Player1Token").IsPlaying("Standing"));
	}

	[Fact]
	public void TurnIndicatorTurnsToThePlayerWhoseMoveItIs() {
		Begin();
		TurnIndicatorBehavior indicator = Tagged("TurnIndicator").GetComponent<TurnIndicatorBehavior>();
		Assert.Equal("Player1", Get<string>(indicator, "iconState"));
		ToHand();
		Pick(1);
		Pick(2);
		Pick(3);
		Until(() => State == "MovingPlayer2");
		Assert.Equal("Player2", Get<string>(indicator, "iconState"));
		Assert.True(indicator.GetComponent<ParticleSystem>().isPlaying);
		Engine.Run(2);
		// Compares where the indicator's up axis points, within 0.1, rather than the quaternions
		// themselves, since q and −q give the same rotation.
		Assert.True(Vector3.Distance(indicator.transform.rotation * new Vector3(0, 1, 0), Quaternion.Euler(new Vector3(180, 0, -20)) * new Vector3(0, 1, 0)) < 0.1f);
		Until(() => Shown("PLAYER 1\n Exchange property\n or do nothing?"));
		Engine.Press("Do Nothing");
		Until(() => State == "MovingPlayer1");
		Assert.Equal("Player1", Get<string>(indicator, "iconState"));
	}

	[Fact]
	public void RoundTimerRunsWhilePlayer1Picks() {
		Begin();
		ToHand();
		// Splitting "Time: 4/30" at spaces and slashes gives "Time:", "4" and "30", so 4 is the
		// current second, and two seconds later the text must read "Time: 6/30".
		int second = int.Parse(Engine.Texts.Single(text => text.StartsWith("Time: ")).Split(' ', '/')[1]);
		Engine.Run(2);
		Assert.True(Shown("Time: " + (second + 2) + "/30"));
		Pick(1);
		Pick(2);
		Pick(3);
		Until(() => Shown("Turn Ended!"));
		// The check runs on every frame up to FindingWinner, so the timer text must stay gone for
		// that whole stretch.
		Until(() => {
			Assert.False(ShownStart("Time: "), "timer after Turn Ended");
			return State == "FindingWinner";
		});
	}
}
