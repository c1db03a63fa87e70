// The example host's scenes, built the way the Unity editor's scenes and prefabs would hold them.
// Blank placeholders stand for the art (skins, textures).
using System.IO;
using UnityEngine;

/// <summary>
/// Holds the scene builders the host registers with Engine. Each builder runs after Engine.Load has
/// cleared the scene, so every load of a level makes fresh objects.
/// </summary>
public static class Scenes {
	/// <summary>
	/// Level reads this on each load, not at registration, so a value set any time before a level
	/// loads is the one its GameState gets.
	/// </summary>
	public static int numTrials = 3;
	/// <summary>
	/// Hand, FoodCard and QCard pass these to their importers, so Level must fill them before
	/// building those prefabs; otherwise the first level's importers would get null.
	/// </summary>
	static TextAsset foodData, nutrients;

	public static void Register() {
		Engine.Scene("StartMenu", () => Make("StartMenu", "Untagged", null).AddComponent<StartMenuGUI>().gSkin = new GUISkin());
		// Level1 to Level5 all build the same scene, so Application.LoadLevel with any of these
		// names gives an identical board.
		for (int level = 1; level <= 5; level++) Engine.Scene("Level" + level, Level);
	}

	static void Level() {
		foodData = Data("FoodData.txt");
		nutrients = Data("Nutrients.txt");

		GameState game = Make("StateMachine", "StateMachine", null).AddComponent<GameState>();
		game.numTrials = numTrials;
		game.roundTime = 30;
		game.playerHand = Hand();
		game.restaurant1 = Restaurant("Restaurant1");
		game.restaurant2 = Restaurant("Restaurant2");
		game.QCard = QCard();

		GameBoardBehavior board = Make("GameBoard", "GameBoard", null).AddComponent<GameBoardBehavior>();
		board.Player1Token = Token("Player1Token");
		board.Player2Token = Token("Player2Token");
		board.Bank = Property<BankBehavior>("Bank");
		board.Hotel = Property<HotelBehavior>("Hotel");
		board.Player1Restaurant = game.restaurant1;
		board.Player2Restaurant = game.restaurant2;

		GameObject camera = Make("SceneCamera1", "SceneCamera1", null);
		// The camera sits sixty units above the board and is turned 90 degrees about x, so its
		// forward (0, 0, 1) becomes (0, -1, 0), straight down. This is the top-down view that
		// Program's Look draws.
		camera.transform.position = new Vector3(0, 60, 0);
		camera.transform.rotation = Quaternion.Euler(new Vector3(90, 0, 0));
		camera.AddComponent<hudGUI>().hudSkin = new GUISkin();
		camera.AddComponent<Blur>().enabled = false;
		camera.AddComponent<CameraController>();

		GameObject indicator = Make("TurnIndicator", "TurnIndicator", null);
		indicator.AddComponent<TurnIndicatorBehavior>();
		indicator.AddComponent<ParticleSystem>();
	}

	static TextAsset Data(string file) {
		// The file is looked up in a Data folder beside the running program, not in the working
		// directory. File.ReadAllText throws if the file is missing, which stops the level from
		// being built.
		return new TextAsset(File.ReadAllText(Path.Combine(System.AppContext.BaseDirectory, "Data", file)));
	}

	/// <summary>
	/// A null parent leaves the object at the root, where Program's Look counts it as a board piece
	/// and Report treats it as its own owner.
	/// </summary>
	static GameObject Make(string name, string tag, GameObject parent) {
		GameObject made = new GameObject(name) { tag = tag };
		if (parent != null) made.transform.SetParent(parent.transform);
		return made;
	}

	static GameObject Token(string name) {
		GameObject token = Make(name, name, null);
		token.AddComponent<TokenBehavior>();
		// The token's collider is a plain 4-unit box. Against a Property's 2-unit trigger the
		// boxes overlap when the centres are within (4 + 2) / 2 = 3 units on every axis, at scale
		// one. Against a Restaurant, whose collider is no trigger, Engine sends no trigger
		// messages.
		token.AddComponent<Collider>().size = new Vector3(4, 4, 4);
		GameObject model = Make("Model", "Untagged", token);
		model.AddComponent<AnimationState>();
		model.AddComponent<Animation>();
		// Prefab takes the token and its Model child out of the scene, so only copies made from it
		// are updated or found by tag.
		return Engine.Prefab(token);
	}

	static GameObject Property<T>(string name) where T : MonoBehaviour, new() {
		// The property is untagged, so Program's Look recognises a bank or hotel only by a name
		// starting with Bank or Hotel.
		GameObject property = Make(name, "Untagged", null);
		property.AddComponent<T>();
		Collider trigger = property.AddComponent<Collider>();
		trigger.isTrigger = true;
		trigger.size = new Vector3(2, 2, 2);
		return Engine.Prefab(property);
	}

	static GameObject Restaurant(string tag) {
		GameObject restaurant = Make(tag, tag, null);
		restaurant.AddComponent<RestaurantBehavior>();
		restaurant.AddComponent<ParticleSystem>();
		restaurant.AddComponent<Collider>().size = new Vector3(2, 2, 2);
		return Engine.Prefab(restaurant);
	}

	static GameObject QCard() {
		GameObject card = Make("QCard", "QCard", null);
		card.AddComponent<QCardBehavior>();
		card.AddComponent<MakeQCard>();
		card.AddComponent<ImportNutrients>().dataBase = nutrients;
		// Engine.Click sends OnMouseDown only to an object that has a Collider, so the card needs
		// one to be clickable.
		card.AddComponent<Collider>();
		Make("Sparkle", "Untagged", card).AddComponent<ParticleSystem>();
		Make("Challenge", "Untagged", card).AddComponent<TextMesh>();
		return Engine.Prefab(card);
	}

	static GameObject Hand() {
		HandBehavior hand = Make("PlayerHand", "PlayerHand", null).AddComponent<HandBehavior>();
		hand.FoodCard1 = FoodCard(1);
		hand.FoodCard2 = FoodCard(2);
		hand.FoodCard3 = FoodCard(3);
		hand.FoodCard4 = FoodCard(4);
		hand.FoodCard5 = FoodCard(5);
		// The food cards are root objects, not children of the hand, so each was taken out of the
		// scene by its own Prefab call in FoodCard.
		return Engine.Prefab(hand.gameObject);
	}

	/// <summary>
	/// The cards stand side by side; their positions are the slots of the hand.
	/// </summary>
	static GameObject FoodCard(int slot) {
		GameObject card = Make("FoodCard" + slot, "FoodCard" + slot, null);
		// Slot 1 sits at x = 0 and slot 5 at 4.25 × 4 = 17.
		card.transform.position = new Vector3(4.25f * (slot - 1), 0, 0);
		card.AddComponent<FoodCardBehavior>();
		card.AddComponent<MakeFoodCard>();
		card.AddComponent<ImportFoodData>().dataBase = foodData;
		card.AddComponent<ImportNutrients>().dataBase = nutrients;
		Make("Sparkle", "Untagged", card).AddComponent<ParticleSystem>();
		Make("SelectionPlane", "Untagged", card).AddComponent<ParticleSystem>();
		GameObject box = Make("CheckBox", "Untagged", card);
		CheckBoxBehavior checkBox = box.AddComponent<CheckBoxBehavior>();
		checkBox.checkedBox = new Texture();
		checkBox.uncheckedBox = new Texture();
		box.AddComponent<Renderer>();
		// The collider has the default 1-unit size and is there so that Engine.Click can deliver
		// OnMouseDown to the box.
		box.AddComponent<Collider>();
		// Program's Report drops Data from these names, so CaloriesData shows as "Calories:"
		// followed by its text, and FoodName keeps its name.
		foreach (string field in new[] { "FoodName", "CaloriesData", "TotalFatData", "SatFatData", "MonoFatData", "PolyFatData", "CholesterolData", "CarbohydratesData", "FiberData", "SugarsData", "SodiumData", "ProteinData" })
			Make(field, "Untagged", card).AddComponent<TextMesh>();
		return Engine.Prefab(card);
	}
}
