/*
 * Brick that creeps toward the origin and, when destroyed by damage, scatters fragments before
 * exploding. Start caches the GameManager, which gives the base speed and the fragment parent.
 */
using UnityEngine;

public class Dumibrick : Brick {
	public GameObject fragmentPrefab;
	public Vector2 rangeOfFragments;
	public float moveSpeed = 1;

	private float baseSpeed;

	GameManager GM;

	void Start()
	{
		Initialize();
		GM = GameObject.Find("_GameManager").GetComponent<GameManager>();
		baseSpeed = GM.settings.baseBrickSpeed;
	}

	void Update () {
		transform.position = Vector3.MoveTowards(transform.position, Vector3.zero, baseSpeed*moveSpeed*Time.deltaTime);
	}

	public override void Explode(ExplodeType type)
	{
		if(type == ExplodeType.Normal)
		{
			// Only damage explosions split. The cast truncates, so a range of (2, 5) yields 2 to 4
			// fragments, and 5 only on an exact top draw.
			int numberOfFragments = (int)Random.Range(rangeOfFragments.x, rangeOfFragments.y);
			for(int i=0; i<numberOfFragments; i++)
			{
				GameObject newFragment = Instantiate(fragmentPrefab, transform.position, Quaternion.identity) as GameObject;
				Vector3 direction = Random.insideUnitCircle;
				direction.Normalize();
				newFragment.GetComponent<Dumifragment>().SetDirection(direction);
				newFragment.transform.parent = GM.fragmentHolder;
			}
		}
		base.Explode(type);
	}
}
