using UnityEngine;
using System.Collections;

public class ImportNutrients : MonoBehaviour {
	public TextAsset dataBase;

	public System.Collections.ArrayList importNutrients()
	{
		// Each line becomes one entry of '^'-separated fields; index 0 is shown as the nutrient
		// name and index 1 is read as its daily value.
		string[] nNutrients = dataBase.text.Split('\n');

		string newString;
		string[] lineInfo;
		System.Collections.ArrayList importedNutrients = new System.Collections.ArrayList();

		for (int i = 0; i < nNutrients.Length; i++)
		{
			newString = nNutrients[i];
			lineInfo = newString.Split('^');
			importedNutrients.Add(lineInfo);
		}

		return (importedNutrients);
	}
}
