/*
 * Destroys its object once the assigned clip's length in seconds has passed after Start.
 */
using UnityEngine;
using System.Collections;

public class DestroyExplosions : MonoBehaviour {
	public AnimationClip anim;

	void Start () {
		StartCoroutine(DestroyExplosion());
	}

	IEnumerator DestroyExplosion()
	{
		yield return new WaitForSeconds(anim.length);
		Destroy(gameObject);
	}
}
