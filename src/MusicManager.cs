/*
 * Gives the MusicPlayer object this scene's track and plays it, unless that clip is already set.
 */
using UnityEngine;

public class MusicManager : MonoBehaviour {
	public AudioClip musicClip;

	// Use this for initialization
	void Awake () {
		GameObject player = GameObject.Find("MusicPlayer");
		if(player.GetComponent<AudioSource>().clip != musicClip)
		{
			player.GetComponent<AudioSource>().clip = musicClip;
			player.GetComponent<AudioSource>().Play();
		}
	}
}
