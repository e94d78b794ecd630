/*
 * Explodes any brick or fragment it touches at once, with the rotated effect.
 */
using UnityEngine;

public class SteelBeam : MonoBehaviour {
	void OnTriggerEnter2D(Collider2D other)
	{
		if(other.tag == "Brick" || other.tag == "Fragment")
		{
			other.gameObject.GetComponent<Brick>().Explode(ExplodeType.Rotated);
		}
	}
}
