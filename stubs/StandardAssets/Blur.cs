// Plain stand-in for the Standard Assets Blur image effect, which is not rebuilt: a renderer effect,
// here only a behaviour on the camera that the scripts switch on and off.
using UnityEngine;

public class Blur : MonoBehaviour {
}
