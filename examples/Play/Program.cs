// The example host: does the engine's part and no more. It builds the scenes (Scenes.cs), starts the
// start menu, and passes a person's commands, one a line on standard input, to the stand-in engine;
// each command is followed by one second of game time. It prints each text that comes onto the screen,
// with the game time; the engine's log goes to standard error.
//   dotnet run --project examples/Play [-- numTrials [seed]]
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

if (args.Length > 0) Scenes.numTrials = int.Parse(args[0]);
if (args.Length > 1) UnityEngine.Random.InitState(int.Parse(args[1]));
Scenes.Register();
Engine.Load("StartMenu");
HashSet<string> onScreen = new HashSet<string>();
Pass(1);
string line;
while ((line = Console.ReadLine()) != null) {
	string[] words = line.Trim().Split(' ', 2);
	string rest = words.Length > 1 ? words[1].Trim() : "";
	switch (words[0]) {
	case "wait":
		Pass(float.Parse(rest, CultureInfo.InvariantCulture));
		break;
	case "press":
		if (!Engine.Press(rest)) Console.WriteLine("(no button " + rest + " on the screen)");
		break;
	case "click":
		string[] path = rest.Split('/');
		GameObject clicked = GameObject.FindGameObjectWithTag(path[0]);
		if (clicked != null && path.Length > 1) clicked = clicked.transform.Find(path[1]) ? clicked.transform.Find(path[1]).gameObject : null;
		if (clicked == null) Console.WriteLine("(nothing called " + rest + " in the scene)");
		else Engine.Click(clicked);
		break;
	case "square":
		string[] square = rest.Split(' ');
		float x = int.Parse(square[0]) * 5.5f - 19.25f, z = int.Parse(square[1]) * 5.5f - 19.25f;
		Engine.MouseDown(new Vector3(512 + 12.8f * x, 384 + 12.8f * z, 0));
		break;
	case "look":
		Look();
		break;
	case "":
		continue;
	default:
		Console.WriteLine("(commands: wait S, press TEXT, click TAG[/CHILD], square C R, look)");
		continue;
	}
	Pass(1);
}

// Game time passes; the screen is read every quarter second.
void Pass(float seconds) {
	for (int frame = 1; frame <= Math.Round(seconds * 60); frame++) {
		Engine.Step();
		if (frame % 15 == 0) Report();
	}
}

// The HUD's labels and buttons, and each object's texts (cards, challenge), one line each.
void Report() {
	List<string> texts = new List<string>();
	foreach (string text in Engine.Texts)
		if (text != "") texts.Add(text.Replace("\n", " | "));
	Dictionary<string, string> fields = new Dictionary<string, string>();
	foreach (GameObject gameObject in Engine.Objects) {
		TextMesh mesh = gameObject.GetComponent<TextMesh>();
		if (mesh == null || string.IsNullOrEmpty(mesh.text)) continue;
		string owner = gameObject.transform.root.gameObject.name.Replace("(Clone)", "");
		string field = gameObject.name.Replace("Data", "") + ": " + mesh.text.Replace("\n", " ");
		fields[owner] = fields.ContainsKey(owner) ? fields[owner] + ", " + field : owner + " - " + field;
	}
	texts.AddRange(fields.Values);
	foreach (string text in texts)
		if (!onScreen.Contains(text)) Console.WriteLine("[" + Time.time.ToString("0.00", CultureInfo.InvariantCulture).PadLeft(7) + "] " + text);
	onScreen = new HashSet<string>(texts);
}

// The board as the top-down camera shows it, row 7 at the top, and the turn indicator.
void Look() {
	char[,] board = new char[8, 8];
	string places = "";
	foreach (GameObject gameObject in Engine.Objects) {
		if (gameObject.transform.parent != null) continue;
		string name = gameObject.name;
		char mark = gameObject.tag == "Player1Token" ? '1' : gameObject.tag == "Player2Token" ? '2' : gameObject.tag == "Restaurant1" ? 'R'
			: gameObject.tag == "Restaurant2" ? 'r' : name.StartsWith("Bank") ? 'B' : name.StartsWith("Hotel") ? 'H' : ' ';
		int column = (int)Math.Floor((gameObject.transform.position.x + 22) / 5.5f), row = (int)Math.Floor((gameObject.transform.position.z + 22) / 5.5f);
		if (mark == ' ' || column < 0 || column > 7 || row < 0 || row > 7) continue;
		if (board[column, row] != '1' && board[column, row] != '2') board[column, row] = mark;
		if (mark == '1' || mark == '2') places += "player " + mark + ": column " + column + ", row " + row + "\n";
	}
	for (int row = 7; row >= 0; row--) {
		string text = "";
		for (int column = 0; column < 8; column++) text += board[column, row] == '\0' ? '.' : board[column, row];
		Console.WriteLine(text);
	}
	Console.Write(places);
	// The indicator stands upright for player 1 and turns over for player 2.
	GameObject indicator = GameObject.FindGameObjectWithTag("TurnIndicator");
	if (indicator != null) Console.WriteLine("turn indicator: player " + ((indicator.transform.rotation * new Vector3(0, 1, 0)).y >= 0 ? 1 : 2));
}
