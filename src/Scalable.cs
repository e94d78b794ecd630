/*
 * Scale is maxScale times the object's share of the spawn radius, clamped between its start scale
 * and maxScale. With 2 and 40, an object 20 units out gets scale 1.
 */
using UnityEngine;

public class Scalable : MonoBehaviour {
	private float maxScale;
	private float maxDistance;
	private float initialScale;

	void Start()
	{
		GameManager GM = GameObject.Find("_GameManager").GetComponent<GameManager>();
		maxScale = GM.settings.maxScaleFactor;
		maxDistance = GM.spawnCircleRadius;
		initialScale = transform.localScale.x;
	}

	void LateUpdate () {
		float dist = transform.position.magnitude;
		float newScale = Mathf.Clamp(maxScale * dist / maxDistance, initialScale, maxScale);
		transform.localScale = new Vector3(newScale, newScale, 1);
	}
}
