/*
 * Sets up the main menu to match whether a user is signed in to the game's online service. It
 * hides the menu canvas while that service's sign-in or leaderboard overlay is open and restores
 * it in the callback. Other buttons load the named scenes.
 */
using UnityEngine;
using UnityEngine.UI;
using GameJolt.API;

public class GameStartManager : MonoBehaviour {

	public GameObject isGuestGO, isUserGO, menuCanvasGO ;
	public Text signOutText;

	void Start(){
		if(GameJolt.API.Core.MonoSingleton<Manager>.Instance.CurrentUser != null){
			signOutText.text = GameJolt.API.Core.MonoSingleton<Manager>.Instance.CurrentUser.Name;
			isGuestGO.SetActive(false);
			isUserGO.SetActive(true);
			menuCanvasGO.SetActive(true);
		}else{
			isGuestGO.SetActive(true);
			isUserGO.SetActive(false);
			menuCanvasGO.SetActive(true);
		}

	}

	public void StartGame(){
		Application.LoadLevel("Gameplay");
	}

	public void ShowSignIn(){
		menuCanvasGO.SetActive(false);
		// The menu comes back whatever the outcome, and the guest or user panels are swapped to
		// match the result.
		GameJolt.API.Core.MonoSingleton<GameJolt.UI.Manager>.Instance.ShowSignIn(success =>{
			menuCanvasGO.SetActive(true);
			if(success){
				signOutText.text = "You are logged in as " + GameJolt.API.Core.MonoSingleton<Manager>.Instance.CurrentUser.Name;
				isGuestGO.SetActive(false);
				isUserGO.SetActive(true);
			}else{
				isGuestGO.SetActive(true);
				isUserGO.SetActive(false);
			}
		});
	}

	public void ShowLeaderboards(){
		menuCanvasGO.SetActive(false);
		GameJolt.API.Core.MonoSingleton<GameJolt.UI.Manager>.Instance.ShowLeaderboards(success =>{
			menuCanvasGO.SetActive(true);
		});
	}

	public void ShowInstructions(){
		Application.LoadLevel("Instructions");
	}

	public void ShowCredits(){
		Application.LoadLevel("Credits");
	}

	public void SignOut(){
		isGuestGO.SetActive(true);
		isUserGO.SetActive(false);
		// The panels are switched before sign-out, and this line assumes a user is still signed
		// in.
		GameJolt.API.Core.MonoSingleton<Manager>.Instance.CurrentUser.SignOut();
	}
}
