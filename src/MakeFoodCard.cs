/*
 * Fills a food card's labels with a randomly drawn food and its nutrients scaled against daily
 * values. Start loads the tab-separated food rows and '^'-separated nutrient rows from sibling
 * components and parses the daily values. CardSelected and CardDeselected only set the state.
 * Update then runs Selecting for one frame, which picks and formats a row and passes the numbers
 * to CheckBoxBehavior; Generating writes the strings into child TextMesh labels, and Clearing
 * blanks them. Each of these steps returns the card to Idle.
 */
using UnityEngine;
using System.Collections;

public class MakeFoodCard : MonoBehaviour {
	private ImportFoodData importFoodData;
	private ImportNutrients importNutrients;
	public int numRows;
	public int numColumns;
	string[] foods;
	float totalFatDV, satFatDV, cholesterolDV, sodiumDV, carbsDV, fiberDV, proteinDV;
	System.Collections.ArrayList nutrients = new System.Collections.ArrayList();
	string[] tempArray = new string[3];
	string foodID;
	string cardState = "Idle";

	string foodName, calories, totalFat, satFat, monoFat, polyFat, cholesterol, carbs, fiber, sugars, sodium, protein;

	void Start () {
		importFoodData = GetComponent<ImportFoodData>();
		foods = importFoodData.importFoodData();
		importNutrients = GetComponent<ImportNutrients>();
		nutrients = importNutrients.importNutrients();
		//string containing the string array
		tempArray = (string[])nutrients[1];
		totalFatDV = float.Parse(tempArray[1]);
		tempArray = (string[])nutrients[2];
		satFatDV = float.Parse(tempArray[1]);
		tempArray = (string[])nutrients[5];
		cholesterolDV = float.Parse(tempArray[1]);
		tempArray = (string[])nutrients[6];
		sodiumDV = float.Parse(tempArray[1]);
		tempArray = (string[])nutrients[7];
		carbsDV = float.Parse(tempArray[1]);
		tempArray = (string[])nutrients[8];
		fiberDV = float.Parse(tempArray[1]);
		tempArray = (string[])nutrients[10];
		proteinDV = float.Parse(tempArray[1]);
	}
	
	void Update () {
		switch(cardState)
		{
		case "Idle":
			Idle();
			break;
			
		case "Selecting":
			Selecting();
			break;
		
		case "Generating":
			Generating(calories, totalFat, satFat, monoFat, polyFat, cholesterol, carbs, fiber, sugars, sodium, protein);
			break;
	
		case "Clearing":
			Clearing();
			break;
		}
	}
	
	void Idle () {
	}
	
	void CardSelected () {
		cardState = "Selecting";
	}
	
	void CardDeselected () {
		cardState = "Clearing";
	}	

	void Selecting () {
		int randomIndex;
		string[] lineInfo = new string[numColumns];
		bool correctFoodType = false;
		
		// Rows are drawn until one is not skipped.
		while (!correctFoodType)
		{
			// The int overload of Random.Range excludes its upper bound, so every row index can be
			// drawn.
			randomIndex = Random.Range(0,foods.Length);
			lineInfo = foods[randomIndex].Split("\t"[0]);		
			foodID = lineInfo[0];
			
			// Rows whose ID starts with "03" are skipped, and another row is drawn.
			if (foodID.StartsWith("03"))
			{
			}
			else
			{
				foodName = lineInfo[1];
				
				string shortName = foodName;
				
				// The name is cut to whole words within 16 characters. For "Apple juice canned
				// unsweetened", the running string is "Apple " (6), then "Apple juice " (12), then
				// "Apple juice canned " (19), which is too long, so "Apple juice " is kept. A
				// first word of 17 or more characters is cut to its first 16. A comma followed by
				// a space yields an empty piece, adding an extra space.
				string[] tempSplit = shortName.Split( new char[] { ',', ' ' } );
				shortName = string.Empty;
				
				for( int i = 0; i < tempSplit.Length; ++i)
				{
					string previousName = shortName;
					shortName += tempSplit[i] + ' ';

					if (shortName.Length < 17)
					{
						foodName = shortName;
					}
					else if (previousName.Length > 0)
					{
						foodName = previousName;
						correctFoodType = true;
						break;
					}
					else
					{	
						foodName = shortName.Substring (0,16);
						correctFoodType = true;
						break;
					}
					
				}
				// Any row that is not skipped ends the loop, including one whose whole name fits;
				// that name keeps its trailing space.
				correctFoodType = true;
			}	
		}

		float tempFatCalc, tempSatFatCalc, tempMonoFatCalc, tempPolyFatCalc, tempCholCalc, tempCarbsCalc, tempFiberCalc, tempSugarsCalc, tempSodiumCalc, tempProteinCalc;
		float temp;
		
		// Fields are read by fixed tab column, up to column 47, so a shorter row throws. Calories
		// is shown as the raw field.
		calories = lineInfo[3];
		totalFat = lineInfo[5];
		if (float.TryParse(totalFat, out temp))
		{
			// This is the rounded percent of the daily value: 13 against a daily value of 65 gives
			// "20%". A failed TryParse leaves temp at 0, so either branch then shows "0%".
			tempFatCalc = Mathf.Round ((temp / totalFatDV) * 100);
			totalFat = tempFatCalc.ToString() + "%";
		}
		else
		{
			tempFatCalc = Mathf.Round ((temp / totalFatDV) * 100);
			totalFat = tempFatCalc.ToString() + "%";
	
		}
		satFat = lineInfo[44];
		if (float.TryParse(satFat, out temp))
		{
			tempSatFatCalc = Mathf.Round ((temp / satFatDV) * 100);
			satFat = tempSatFatCalc.ToString() + "%";
		}
		else
		{
			tempSatFatCalc = Mathf.Round ((temp / satFatDV) * 100);
			satFat = tempSatFatCalc.ToString() + "%";
		}
		monoFat = lineInfo[45];
		if (float.TryParse(monoFat, out temp))
		{
			// Mono fat, poly fat and sugars are shown as rounded grams, not as percentages.
			tempMonoFatCalc = Mathf.Round (temp);
			monoFat = tempMonoFatCalc.ToString() + "g";
		}
		else
		{
			tempMonoFatCalc = Mathf.Round (temp);
			monoFat = tempMonoFatCalc.ToString() + "g";
		}
		polyFat = lineInfo[46];
		if (float.TryParse(polyFat, out temp))
		{
			tempPolyFatCalc = Mathf.Round (temp);
			polyFat = tempPolyFatCalc.ToString() + "g"; 
		}
		else
		{
			tempPolyFatCalc = Mathf.Round (temp);
			polyFat = tempPolyFatCalc.ToString() + "g";
		}
		cholesterol = lineInfo[47];
		if (float.TryParse(cholesterol, out temp))
		{
			tempCholCalc = Mathf.Round ((temp / cholesterolDV) * 100);
			cholesterol = tempCholCalc.ToString() + "%";
		}
		else
		{
			tempCholCalc = Mathf.Round ((temp / cholesterolDV) * 100);
			cholesterol = tempCholCalc.ToString() + "%";
		}
		carbs = lineInfo[7];
		if (float.TryParse(carbs, out temp))
		{
			tempCarbsCalc = Mathf.Round ((temp / carbsDV) * 100);
			carbs = tempCarbsCalc.ToString() + "%";
		}
		else
		{
			tempCarbsCalc = Mathf.Round ((temp / carbsDV) * 100);
			carbs = tempCarbsCalc.ToString() + "%";
		
		}
		fiber = lineInfo[8];
		if (float.TryParse(fiber, out temp))
		{
			tempFiberCalc = Mathf.Round ((temp / fiberDV) * 100);
			fiber = tempFiberCalc.ToString() + "%";
		}
		else
		{
			tempFiberCalc = Mathf.Round ((temp / fiberDV) * 100);
			fiber = tempFiberCalc.ToString() + "%";
		}
		sugars = lineInfo[9];
		if (float.TryParse(sugars, out temp))
		{
			tempSugarsCalc = Mathf.Round (temp);
			sugars = tempSugarsCalc.ToString() + "g";
		}
		else
		{
			tempSugarsCalc = Mathf.Round (temp);
			sugars = tempSugarsCalc.ToString() + "g";
		}
		sodium = lineInfo[15];
		if (float.TryParse(sodium, out temp))
		{
			tempSodiumCalc = Mathf.Round ((temp / sodiumDV) * 100);
			sodium = tempSodiumCalc.ToString() + "%";
		}
		else
		{
			tempSodiumCalc = Mathf.Round ((temp / sodiumDV) * 100);
			sodium = tempSodiumCalc.ToString() + "%";	
		}
		protein = lineInfo[4];
		if (float.TryParse(protein, out temp))
		{
			tempProteinCalc = Mathf.Round ((temp / proteinDV) * 100);
			protein = tempProteinCalc.ToString() + "%";
		}
		else
		{
			tempProteinCalc = Mathf.Round ((temp / proteinDV) * 100);
			protein = tempProteinCalc.ToString() + "%";
		}
		
		// The rounded numbers go to the child CheckBoxBehavior: grams for mono fat, poly fat and
		// sugars, and percentages for the rest. Carbohydrates and calories are not passed.
		gameObject.transform.GetComponentInChildren<CheckBoxBehavior>().SetFoodID(foodID, tempFatCalc,tempSatFatCalc,tempMonoFatCalc,tempPolyFatCalc,tempCholCalc,tempFiberCalc,tempSugarsCalc,tempSodiumCalc,tempProteinCalc);
		cardState = "Generating";
	}

	/// <summary>
	/// The parameters share the fields' names, and Update passes those fields; foodName is read
	/// from the field itself.
	/// </summary>
	void Generating (string calories, string totalFat, string satFat, string monoFat, string polyFat, string cholesterol, string carbs, string fiber, string sugars, string sodium, string protein) {
		// Each label is looked up by child name. If a child is missing, Find returns null and the
		// line throws.
		gameObject.transform.Find("FoodName").GetComponentInChildren<TextMesh>().text = foodName;
		gameObject.transform.Find("CaloriesData").GetComponentInChildren<TextMesh>().text = calories;
		gameObject.transform.Find("TotalFatData").GetComponentInChildren<TextMesh>().text = totalFat;
		gameObject.transform.Find("SatFatData").GetComponentInChildren<TextMesh>().text = satFat;
		gameObject.transform.Find("MonoFatData").GetComponentInChildren<TextMesh>().text = monoFat;
		gameObject.transform.Find("PolyFatData").GetComponentInChildren<TextMesh>().text = polyFat;
		gameObject.transform.Find("CholesterolData").GetComponentInChildren<TextMesh>().text = cholesterol;
		gameObject.transform.Find("CarbohydratesData").GetComponentInChildren<TextMesh>().text = carbs;
		gameObject.transform.Find("FiberData").GetComponentInChildren<TextMesh>().text = fiber;
		gameObject.transform.Find("SugarsData").GetComponentInChildren<TextMesh>().text = sugars;
		gameObject.transform.Find("SodiumData").GetComponentInChildren<TextMesh>().text = sodium;
		gameObject.transform.Find("ProteinData").GetComponentInChildren<TextMesh>().text = protein;

		cardState = "Idle";
	}
	
	void Clearing () {
		// The labels are emptied, but the last food's fields are kept until the next Selecting
		// overwrites them.
		gameObject.transform.Find("FoodName").GetComponentInChildren<TextMesh>().text = string.Empty;
		gameObject.transform.Find("CaloriesData").GetComponentInChildren<TextMesh>().text = string.Empty;
		gameObject.transform.Find("TotalFatData").GetComponentInChildren<TextMesh>().text = string.Empty;
		gameObject.transform.Find("SatFatData").GetComponentInChildren<TextMesh>().text = string.Empty;
		gameObject.transform.Find("MonoFatData").GetComponentInChildren<TextMesh>().text = string.Empty;
		gameObject.transform.Find("PolyFatData").GetComponentInChildren<TextMesh>().text = string.Empty;
		gameObject.transform.Find("CholesterolData").GetComponentInChildren<TextMesh>().text = string.Empty;
		gameObject.transform.Find("CarbohydratesData").GetComponentInChildren<TextMesh>().text = string.Empty;
		gameObject.transform.Find("FiberData").GetComponentInChildren<TextMesh>().text = string.Empty;
		gameObject.transform.Find("SugarsData").GetComponentInChildren<TextMesh>().text = string.Empty;
		gameObject.transform.Find("SodiumData").GetComponentInChildren<TextMesh>().text = string.Empty;
		gameObject.transform.Find("ProteinData").GetComponentInChildren<TextMesh>().text = string.Empty;
		
		cardState = "Idle";
	}
}
