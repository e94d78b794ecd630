/*
 * Shows the final score in seconds to two decimals when the results screen starts. If no user is
 * signed in, it shows a sign-in panel, and a successful sign-in then posts the score. If a user is
 * already signed in, the score is posted at once.
 */
using UnityEngine;
using UnityEngine.UI;
using GameJolt.API;

public class GameOverManager : MonoBehaviour {
	public Text scoreText;
	public GameObject signInPart;

	void Start(){
		scoreText.text = GameManager.finalScore.ToString("F2") + " seconds";
		if(GameJolt.API.Core.MonoSingleton<Manager>.Instance.CurrentUser == null){
			signInPart.SetActive(true);
		}else{
			SendScore();
		}
	}

	public void GoBackToMenu(){
		Application.LoadLevel("GameStart");
	}

	void SendScore(){
		// The leaderboard sorts by whole hundredths of a second, so 12.345 seconds floors to 1234.
		int pSortValue = (int)Mathf.Floor(GameManager.finalScore*100);
		string pText = GameManager.finalScore.ToString("F2") + " seconds";
    	int pTableId = 0;
    	string pExtraData = string.Empty;
		// The callback only logs the outcome and does not retry.
		Scores.Add(pSortValue, pText,  pTableId, pExtraData, success => {
            Debug.Log(string.Format("Score Add {0}.", success ? "Successful" : "Failed"));
        });
	}

	public void ShowSignIn(){
		GameJolt.API.Core.MonoSingleton<GameJolt.UI.Manager>.Instance.ShowSignIn(success => {
			if(success){
				SendScore();
				signInPart.SetActive(false);
			}
		});
	}
}
