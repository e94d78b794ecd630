/*
 * Brick that walks toward the origin. Every timeBetweenTeleports seconds, while it is far enough
 * out, it jumps to a random point closer in and leaves explosion effects at both spots.
 */
using UnityEngine;

public class Iulibrick : Brick {
	public float timeBetweenTeleports;
	public float moveSpeed = 1;
	public GameObject AExplosion, BExplosion; 

	private float teleportTimer;
	private float baseSpeed;
	private float spawnRadius;

	void Start () {
		Initialize();
		baseSpeed = GameObject.Find("_GameManager").GetComponent<GameManager>().settings.baseBrickSpeed;
		spawnRadius = GameObject.Find("_GameManager").GetComponent<GameManager>().spawnCircleRadius;
		teleportTimer = timeBetweenTeleports;
	}
	
	void Update () {
		teleportTimer -= Time.deltaTime;
		float distance = Vector2.Distance(transform.position, Vector2.zero);
		// It jumps only while more than 30 percent of the spawn radius out, which is 12 units for
		// a radius of 40. Inside that limit a lapsed timer stays lapsed, and the brick just walks
		// inward.
		if(teleportTimer < 0 && distance > 0.3f*spawnRadius)
		{
			//Teleport randomly
			Vector2 newPosition = RandomOnCircle(0.9f*distance);
			
			//spawn explosions
			GameObject newExplosion = Instantiate(AExplosion, transform.position, transform.rotation) as GameObject;
			newExplosion.transform.parent = GameObject.Find("_GameManager").GetComponent<GameManager>().explosionsHolder;
			Destroy(newExplosion,4);
			newExplosion = Instantiate(BExplosion, newPosition, transform.rotation) as GameObject;
			newExplosion.transform.parent = GameObject.Find("_GameManager").GetComponent<GameManager>().explosionsHolder;
			Destroy(newExplosion,4);

			//move brick
			transform.position = newPosition;

			teleportTimer = timeBetweenTeleports;
		}else{
			//Move towards center
			transform.position = Vector3.MoveTowards(transform.position, Vector3.zero, baseSpeed*moveSpeed*Time.deltaTime);
		}
	}

	/// <summary>
	/// Returns a point at the given distance in a random direction. A brick 20 units out is passed
	/// 18, so each jump cuts its distance by a tenth.
	/// </summary>
	Vector2 RandomOnCircle(float radius)
	{
		Vector2 spawnPosition = Random.insideUnitCircle;
		spawnPosition.Normalize();
		spawnPosition *= radius;
		return spawnPosition;
	}
}
