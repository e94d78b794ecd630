/*
 * Runs a round on two random timers. One spawns ordinary bricks on the spawn circle; the other
 * spawns a random pick among the enabled special bricks. The elapsed time shows on the timer text,
 * and GameOver stores it as the score before loading the GameOver scene. Start builds the special
 * list from the four flags.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class GameManager : MonoBehaviour {
	[System.Serializable]
	public class GameSettings{
		public float baseBrickSpeed = 0.1f;
		public float maxScaleFactor = 2;
	}

	public GameSettings settings;

	public float spawnCircleRadius = 40;
	public Transform brickHolder;
	public Transform bossBrickHolder;
	public GameObject brickPrefab;
	public Transform fragmentHolder;
	public Transform explosionsHolder;
	public GameObject [] bossBrickPrefab;
	public bool usePelvetraBrick;
	public bool useSelsatiaBrick;
	public bool useFentebexBrick;
	public bool useNorlaroBrick;
	public Vector2 brickSpawnTime;
	public Vector2 bossBrickSpawnTime;
	public Text timerText;
	/// <summary>
	/// Static, so the value survives loading the next scene. Start resets it to zero for each
	/// round.
	/// </summary>
	public static float finalScore = 0;

	private float gameTimer;
	private float nextBrickTimer, nextBossBrickTimer;
	private List<GameObject> prefabList;

	// Use this for initialization
	void Start () {
		ResetBrickTimer();
		ResetBossBrickTimer();
		prefabList = new List<GameObject>();
		if(usePelvetraBrick)
		{
			// Flag order maps to bossBrickPrefab slots 0 to 3, so the array must reach the highest
			// enabled slot.
			prefabList.Add(bossBrickPrefab[0]);
		}
		if(useSelsatiaBrick)
		{
			prefabList.Add(bossBrickPrefab[1]);
		}
		if(useFentebexBrick)
		{
			prefabList.Add(bossBrickPrefab[2]);
		}
		if(useNorlaroBrick)
		{
			prefabList.Add(bossBrickPrefab[3]);
		}
		finalScore = 0;
	}
	
	// Update is called once per frame
	void Update () {
		nextBrickTimer -= Time.deltaTime;
		nextBossBrickTimer -= Time.deltaTime;
		if(nextBrickTimer < 0)
		{
			//spawn normal brick
			Vector2 pos = RandomOnCircle();
			GameObject newBrick = Instantiate(brickPrefab, pos, Quaternion.identity) as GameObject;
			newBrick.transform.parent = brickHolder;
			ResetBrickTimer();
		}
		// With no special type enabled this never fires, and its timer just keeps falling.
		if(nextBossBrickTimer < 0 && prefabList.Count != 0)
		{
			//spawn special brick
			Vector2 pos = RandomOnCircle();
			// The int Range excludes its top, so each enabled prefab can be picked.
			GameObject newBrick = Instantiate(prefabList[Random.Range(0,prefabList.Count)], pos, Quaternion.identity) as GameObject;
			newBrick.transform.parent = bossBrickHolder;
			ResetBossBrickTimer();
		}
		//timer
		gameTimer += Time.deltaTime;
		timerText.text = gameTimer.ToString("F2");
	}

	void OnDrawGizmosSelected()
	{
		Gizmos.color = Color.yellow;
		Gizmos.DrawWireSphere(transform.position, spawnCircleRadius);
	}

	void ResetBrickTimer()
	{
		nextBrickTimer = Random.Range(brickSpawnTime.x, brickSpawnTime.y);
	}

	void ResetBossBrickTimer()
	{
		nextBossBrickTimer = Random.Range(bossBrickSpawnTime.x, bossBrickSpawnTime.y);
	}

	Vector2 RandomOnCircle()
	{
		// Normalizing a random point inside the unit circle moves it onto the edge. Scaled by a
		// radius of 40, it lands 40 units from the origin.
		Vector2 spawnPosition = Random.insideUnitCircle;
		spawnPosition.Normalize();
		spawnPosition *= spawnCircleRadius;
		return spawnPosition;
	}

	public void GameOver()
	{
		finalScore = gameTimer;
		Application.LoadLevel("GameOver");
	}
}
