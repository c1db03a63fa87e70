/*
 * Builds a challenge card naming one nutrient to maximise and one to minimise, drawn from the
 * ImportNutrients rows. CardSelected and CardDeselected, sent through SendMessage, only set the
 * state. Selecting fills the two slots, Generating writes the text and passes both names to
 * hudGUI, and Clearing nulls the slots and empties the text.
 */
using UnityEngine;
using System.Collections;
using System;

public class MakeQCard : MonoBehaviour {
	private System.Collections.ArrayList nutrients = new System.Collections.ArrayList();
	private ImportNutrients importNutrients;
	private string[] nutrient1 = new string[3];
	private string[] nutrient2 = new string[3];
	private string cardState = "Idle";
	
	void Start () {
		importNutrients = GetComponent<ImportNutrients>();
		nutrients = importNutrients.importNutrients();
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
			Generating(nutrient1, nutrient2);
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
	
		if ((nutrient1 == null || nutrient2 == null))
		{
			// UnityEngine is named because System is imported too. One row is drawn per frame.
			// Rows 1, 2, 5, 6 and 9 fill nutrient2, rows 3, 4, 8 and 10 fill nutrient1, and other
			// rows fill nothing, so this can take several frames.
			int i = UnityEngine.Random.Range(0,nutrients.Count);
			
			switch(i)
			{
			        //Calories
				case 0:
					break;
					
			        //Total Fat 
				case 1:
					if (nutrient2 == null)
						nutrient2 = (string[])nutrients[i];
					break;
			
                            	//Saturated Fat 
				case 2:
					if (nutrient2 == null)
						nutrient2 = (string[])nutrients[i];
					break;
					
				        //Poly Fat
				case 3:
					if (nutrient1 == null)
						nutrient1 = (string[])nutrients[i];
					break;
				        //MONO Fat
				case 4:
					if (nutrient1 == null)
						nutrient1 = (string[])nutrients[i];
					break;
				        //Cholesterol
				case 5:
					if (nutrient2 == null)
						nutrient2 = (string[])nutrients[i];
					break;
				        //Sodium 
				case 6:
					if (nutrient2 == null)
						nutrient2 = (string[])nutrients[i];
					break;
				       //Carbo
				case 7:
					break;
				       //Fiber
				case 8:
					if (nutrient1 == null)
						nutrient1 = (string[])nutrients[i];
					break;
				       //Sugar 
				case 9:
					if (nutrient2 == null)
						nutrient2 = (string[])nutrients[i];
					break;
				       //Protein
				case 10:
					if (nutrient1 == null)
						nutrient1 = (string[])nutrients[i];
					break;
					
			}			
		}
		else
		{
			cardState = "Generating";
		}
	}
	
	void Generating (string[] nutrient1, string[] nutrient2) {
		// Column 0 of each chosen row supplies the nutrient's name.
		String description = "Create a dish\n with the highest\n" + nutrient1[0] + "\n and the least\n" + nutrient2[0];
		
		this.gameObject.GetComponentInChildren<TextMesh>().text = description;
		string[] names = new string[2]{nutrient1[0],nutrient2[0]};
		// The same two names go to the hudGUI under the object tagged SceneCamera1.
		GameObject.FindWithTag("SceneCamera1").GetComponentInChildren<hudGUI>().UpdateChallenge(names);
	
		cardState = "Idle";
	}
	
	void Clearing () {
		nutrient1 = null;
		nutrient2 = null;
		
		this.gameObject.GetComponentInChildren<TextMesh>().text = string.Empty;
		cardState = "Idle";
	}
}
