/*
 * Every moveTime seconds it picks a new target within moveRadius of the start position. SmoothDamp
 * eases the object toward that target over roughly the same time, giving a steady wobble.
 */
using UnityEngine;

public class Jiggle : MonoBehaviour {
	public float moveRadius = 1;
	public float moveTime = 0.5f;

	private Vector3 initialPosition;
	private Vector3 velocity = Vector3.zero;
	private float timer;
	private Vector3 targetPosition;

	// Use this for initialization
	void Start () {
		initialPosition = transform.position;
		targetPosition = initialPosition;
	}
	
	// Update is called once per frame
	void Update () {
		timer += Time.deltaTime;
		if(timer >= moveTime)
		{
			Vector3 addition = Random.insideUnitCircle*moveRadius;
			targetPosition = initialPosition + addition;
			timer = 0;
		}
		transform.position = Vector3.SmoothDamp(transform.position, targetPosition, ref velocity, moveTime);
	}
}
