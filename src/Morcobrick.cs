/*
 * Brick that creeps toward the origin. When destroyed by damage, it hands its position and count
 * to a new SmallBrickSpawner, which rings the spot with small bricks.
 */
using UnityEngine;

public class Morcobrick : Brick {
	public GameObject brickSpawnerPrefab;
	public float moveSpeed = 1;
	public int numberOfSmallBricks = 6;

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

	public override void Explode(ExplodeType type)
	{
		if(type == ExplodeType.Normal)
		{
			//spawn small bricks
			GameObject newBrickSpawner = Instantiate(brickSpawnerPrefab);
			newBrickSpawner.GetComponent<SmallBrickSpawner>().SetInitialPosition(transform.position);
			newBrickSpawner.GetComponent<SmallBrickSpawner>().SetNumberOfSmallBricks(numberOfSmallBricks);
			newBrickSpawner.transform.parent = null;
			newBrickSpawner.GetComponent<SmallBrickSpawner>().Spawn();
			// The spawner sits at the scene root for 10 seconds and outlives this brick, which
			// base.Explode destroys. Six bricks at 0.15 s apiece need under a second.
			Destroy(newBrickSpawner,10);
		}
		base.Explode(type);
	}
}
