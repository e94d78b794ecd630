using UnityEngine;
using System.Collections.Generic;
using System.Collections;

/// <summary>
/// Places numberOfSmallBricks on the circle through initialPosition, one every 0.15 s. All of them
/// start moving together after the last one is placed.
/// </summary>
public class SmallBrickSpawner : MonoBehaviour {
	public GameObject smallBrickPrefab;

	private int spawnedBricks;
	private Vector3 initialPosition;
	private int numberOfSmallBricks;
	private List<GameObject> smallBrickList;

	public void Spawn()
	{
		spawnedBricks = 0;
		smallBrickList = new List<GameObject>();
		StartCoroutine(TimedSpawnBricks());
	}

	IEnumerator TimedSpawnBricks()
	{		
		//calculate position from center (polar coords)
		float radius = Vector3.Distance(initialPosition, Vector3.zero);
		// The start is offset by half a step, for example π/6, which is 30 degrees, for 6 bricks.
		float startAngle = Mathf.Atan2(initialPosition.y, initialPosition.x) + Mathf.PI/numberOfSmallBricks;
		//spawn small bricks in a cirle
		for(int i=0; i<numberOfSmallBricks; i++)
		{
			// Bricks are 2π/n apart, so 6 bricks sit 60 degrees apart.
			float angle = startAngle + i*Mathf.PI*2/numberOfSmallBricks;
			angle = angle % (2*Mathf.PI);
			Vector2 newPosition = new Vector2();
			newPosition.x = radius * Mathf.Cos(angle);
			newPosition.y = radius * Mathf.Sin(angle);

			GameObject newSmallBrick = Instantiate(smallBrickPrefab, newPosition, Quaternion.identity) as GameObject;
			smallBrickList.Add(newSmallBrick);
			spawnedBricks += 1;
			yield return new WaitForSeconds(0.15f);
			// Movement is enabled one step after the last brick, once its Start has turned its
			// FaceCenter off, so all of them set off at once and face the centre.
			if(spawnedBricks == numberOfSmallBricks)
			{
				EnableBrickMovement();
			}
		}
	}

	void EnableBrickMovement()
	{
		foreach(GameObject brick in smallBrickList) {
			// Bricks already destroyed compare equal to null and are skipped.
			if(brick != null)
 			{
				brick.GetComponent<Morcosmall>().SetMoving();
				brick.GetComponent<Morcosmall>().StopRotating();
				brick.GetComponent<FaceCenter>().enabled = true;
 			}
		}
	}

	public void SetInitialPosition(Vector3 init)
	{
		initialPosition = init;
	}

	public void SetNumberOfSmallBricks(int number)
	{
		numberOfSmallBricks = number;
	}
}
