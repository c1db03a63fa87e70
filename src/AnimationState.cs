using UnityEngine;

/// <summary>
/// Sits on a token's model and plays the clip named by the state: Standing, Waving or Walking.
/// </summary>
public class AnimationState : MonoBehaviour {

	public void SetState (string newState) {
		GetComponent<Animation>().CrossFade(newState);
	}
}
