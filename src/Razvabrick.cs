/*
 * Brick that creeps toward the origin. When a Knife-tagged collider enters it, it spawns particles
 * and is nudged along its up axis.
 */
using UnityEngine;

public class Razvabrick : Brick {
	public float moveSpeed = 1;
	public float pushBackDistance;
	public GameObject PushBackParticles;

	private float baseSpeed;
	// Use this for initialization
	void Start () {
		Initialize();
		baseSpeed = GameObject.Find("_GameManager").GetComponent<GameManager>().settings.baseBrickSpeed;
	}
	
	// Update is called once per frame
	void Update () {
		transform.position = Vector3.MoveTowards(transform.position, Vector3.zero, baseSpeed*moveSpeed*Time.deltaTime);
	}

	void OnTriggerEnter2D(Collider2D other)
	{
		if(other.tag == "Knife")
		{
			GameObject newParticles = Instantiate(PushBackParticles, transform.position, transform.rotation) as GameObject;
			Destroy(newParticles, 4);
			Vector3 direction = transform.up;
			direction.Normalize();
			// The nudge is pushBackDistance times this frame's deltaTime. At 60 frames per second
			// with pushBackDistance 30, that is about half a unit.
			transform.Translate(direction * Time.deltaTime * pushBackDistance, Space.World);
		}
	}
}
