using UnityEngine;

public class ImportFoodData : MonoBehaviour {
	public TextAsset dataBase;
	
	public int numRows;
	public int numColumns;

	public string[] importFoodData()
	{
		string[] newFoods = new string[numRows];
		// Split replaces the preallocated array, so numRows has no effect on the result. A
		// trailing newline yields an empty last entry.
		newFoods = dataBase.text.Split("\n"[0]);

		return (newFoods);
	}
}
