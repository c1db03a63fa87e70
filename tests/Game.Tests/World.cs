using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Drives the game as the example host joins it: the example's scenes, and the engine's host API for
/// time and input. GameState keeps the level and the wins in static fields; each test puts them back.
/// </summary>
public abstract class World : IDisposable {

	public void Dispose() { Statics(1, 0, 0); }

	public static void Statics(int level, int player1Wins, int player2Wins) {
		Set(typeof(GameState), "currentLevel", level);
		Set(typeof(GameState), "player1Wins", player1Wins);
		Set(typeof(GameState), "player2Wins", player2Wins);
	}

	public static void Load(string scene, int numTrials = 3, int seed = 7) {
		Engine.Reset();
		Scenes.numTrials = numTrials;
		Scenes.Register();
		UnityEngine.Random.InitState(seed);
		Engine.Log = text => { };
		Engine.Load(scene);
	}

	public static GameObject Tagged(string tag) { return GameObject.FindGameObjectWithTag(tag); }
	public static GameState Game { get { return Tagged("StateMachine").GetComponent<GameState>(); } }
	public static GameBoardBehavior Board { get { return Tagged("GameBoard").GetComponent<GameBoardBehavior>(); } }
	public static string State { get { return Game.GetState(); } }

	public static void Until(Func<bool> done, float seconds = 60) {
		for (int frame = 0; !done(); frame++) {
			Assert.True(frame < seconds * 60, "timed out");
			Engine.Step();
		}
	}

	public static bool Shown(string text) { return Engine.Texts.Contains(text); }
	public static bool ShownStart(string text) { return Engine.Texts.Any(shown => shown.StartsWith(text)); }

	static FieldInfo Field(Type type, string name) {
		return type.GetField(name, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
	}
	public static T Get<T>(object owner, string name) { return (T)Field(owner.GetType(), name).GetValue(owner); }
	public static void Set(object owner, string name, object value) {
		if (owner is Type type) Field(type, name).SetValue(null, value);
		else Field(owner.GetType(), name).SetValue(owner, value);
	}

	public static string[] Data(string file) {
		return File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Data", file)).Split('\n');
	}

	// Board squares: column from x, row from z, 5.5 units each, the board from -22 to 22.
	public static Vector3 Centre((int, int) square) { return new Vector3(square.Item1 * 5.5f - 19.25f, 0.05f, square.Item2 * 5.5f - 19.25f); }
	public static (int, int) Square(GameObject piece) {
		return ((int)Math.Floor((piece.transform.position.x + 22) / 5.5f), (int)Math.Floor((piece.transform.position.z + 22) / 5.5f));
	}
	public static GameObject[] Pieces(string name) {
		return Engine.Objects.Where(piece => piece.transform.parent == null && piece.name.StartsWith(name)).ToArray();
	}
	public static bool Free((int, int) square) {
		return square.Item1 >= 0 && square.Item1 < 8 && square.Item2 >= 0 && square.Item2 < 8
			&& !Pieces("Player").Concat(Pieces("Bank")).Concat(Pieces("Hotel")).Concat(Pieces("Restaurant")).Any(piece => Square(piece) == square);
	}
	public static (int, int) FreeNeighbour(GameObject token) {
		(int column, int row) = Square(token);
		for (int step = 0; step < 9; step++)
			if (step != 4 && Free((column + step / 3 - 1, row + step % 3 - 1))) return (column + step / 3 - 1, row + step % 3 - 1);
		throw new InvalidOperationException("no free square beside the token");
	}
	public static void PressSquare((int, int) square) {
		Vector3 centre = Centre(square);
		Engine.MouseDown(new Vector3(512 + 12.8f * centre.x, 384 + 12.8f * centre.z, 0));
	}

	/// <summary>
	/// What TokenBehavior does for a move, without the walk: save, clear, land, judge.
	/// </summary>
	public static int Move(GameObject token, (int, int) square) {
		Board.Saving();
		Board.ClearOccupancy(token);
		token.transform.position = Centre(square);
		Board.UpdatingToken(token);
		return Board.LegalMove();
	}

	// Level 1 through its instructions to player 1's first move.
	public static void Begin(int numTrials = 3, int seed = 7) {
		Load("Level1", numTrials, seed);
		Until(() => Shown("Play"));
		Engine.Press("Play");
		Until(() => State == "MovingPlayer1");
	}

	// Player 1 moves onto a free square, the challenge card deals the hand, and the dealing settles.
	public static void ToHand() {
		PressSquare(FreeNeighbour(Tagged("Player1Token")));
		Until(() => ShownStart("CURRENT CHALLENGE"));
		Engine.Click(Tagged("QCard"));
		Until(() => Tagged("FoodCard5") != null);
		Engine.Run(1);
	}

	public static void Pick(int slot) {
		GameObject card = Tagged("FoodCard" + slot);
		Until(() => card.GetComponent<Collider>() != null);
		Engine.Click(card);
		Until(() => card.GetComponent<FoodCardBehavior>().GetState() == "OnTable");
		Engine.Click(card.transform.Find("CheckBox").gameObject);
		Until(() => card.GetComponent<FoodCardBehavior>().GetState() == "CardSelected");
	}

	// Player 1 plays cards 1 to 3; player 2 moves and plays its hand.
	public static void PlayHand() {
		Pick(1);
		Pick(2);
		Pick(3);
		Until(() => State == "Player2Turn");
		Until(() => Tagged("PlayerHand") != null && Tagged("PlayerHand").GetComponent<HandBehavior>().GetState() == "DataSaved");
	}

	public static void ToExchange() {
		ToHand();
		PlayHand();
		Until(() => Shown("PLAYER 1\n Exchange property\n or do nothing?"));
	}
}
