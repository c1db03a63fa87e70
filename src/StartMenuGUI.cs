/*
 * Draws the start screen as a full-screen backdrop with a centred Play button that loads Level1;
 * OnGUI repeats this for every GUI event, so a missing skin is logged each time.
 */
using UnityEngine;

public class StartMenuGUI : MonoBehaviour
{
	
	public GUISkin	gSkin;
	public Texture2D	backdrop;
	
	void Start() {
	
	}
	
	void OnGUI() {
		if (gSkin) {
			GUI.skin = gSkin;
		} else {
			Debug.Log ("Start Menu GUI: GUI Skin object missing!");
		}
		
		GUIStyle backStyle = new GUIStyle();
		backStyle.normal.background = backdrop;
		GUI.Label(new Rect(0, 0, Screen.width, Screen.height), string.Empty, backStyle);
		
		//Player starts game		
		if (GUI.Button(new Rect(Screen.width/2-70, Screen.height-110, 140, 70), "Play!")) {
		
			Application.LoadLevel("Level1");
		}

	}
}
