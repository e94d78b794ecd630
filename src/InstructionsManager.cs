/*
 * Returns from the instructions screen to the start menu scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class InstructionsManager : MonoBehaviour {
	public void GoBackToMenu(){
		Application.LoadLevel("GameStart");
	}
}
