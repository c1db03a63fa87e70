/*
 * Splits the nutrient text into lines and each line into '^'-separated fields, returning one
 * string array per line, in file order.
 */
using UnityEngine;
using System.Collections;

public class ImportNutrients : MonoBehaviour {
	public TextAsset dataBase;

	public System.Collections.ArrayList importNutrients()
	{
		string[] nutrientLines = dataBase.text.Split('\n');

		string[] lineInfo;
		System.Collections.ArrayList importedNutrients = new System.Collections.ArrayList();

		for (int i = 0; i < nutrientLines.Length; i++)
		{
			lineInfo = nutrientLines[i].Split('^');
			importedNutrients.Add(lineInfo);
		}

		return (importedNutrients);
	}
}
