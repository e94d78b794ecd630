/*
 * Spins the credits screen's player model, and loads the GameStart scene to return to the menu.
 */
using UnityEngine;

public class CreditsManager : MonoBehaviour {
	public Transform playerModel;
	public float sayanRotationSpeed;

	void Update(){
		playerModel.Rotate(new Vector3(0,0,sayanRotationSpeed*100) * Time.deltaTime);
	}

	public void GoBackToMenu()
	{
		Application.LoadLevel("GameStart");
	}
}
