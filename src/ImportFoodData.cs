using UnityEngine;

public class ImportFoodData : MonoBehaviour {
	public TextAsset dataBase;
	
	public int numRows;
	public int numColumns;

	public string[] importFoodData()
	{
		// The whole text is split, whatever numRows says; a trailing newline yields an empty last
		// entry.
		string[] newFoods = dataBase.text.Split("\n"[0]);

		return (newFoods);
	}
}
