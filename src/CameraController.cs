/*
 * Turns the camera about its z axis at a randomly changing speed and direction. When the countdown
 * drawn from timeInterval runs out, Update picks a new speed, and may flip direction, then
 * restarts the countdown. The new speed is big when the counter of changes reaches one and small
 * otherwise.
 */
using UnityEngine;

public class CameraController : MonoBehaviour {
	public Vector2 speedInterval;
	public float bigSpeedMultiplier;
	public Vector2 timeInterval;
	public Vector2 bigChangeInterval;

	private float speed;
	private int direction;
	private float nextChange;
	private int untilBigChange;

	void Start () {
		SmallSpeedChange();
		direction = -1;
		ResetChangeTime();
		untilBigChange = (int)Random.Range(bigChangeInterval.x, bigChangeInterval.y);
	}
	
	// Update is called once per frame
	void Update () {
		nextChange -= Time.deltaTime;
		if(nextChange < 0)
		{
			if(untilBigChange == 1)
			{
				untilBigChange = (int)Random.Range(bigChangeInterval.x, bigChangeInterval.y);
				BigSpeedChange();
			}else{
				untilBigChange --;
				SmallSpeedChange();
			}
			DirectionChange();
			ResetChangeTime();
		}
		transform.Rotate(0 , 0 , direction * Time.deltaTime * speed * 50);
	}

	void DirectionChange()
	{
		// The int overload excludes its top, so it gives 1 to 9, and seven of those nine values
		// flip the direction.
		if(Random.Range(1,10) > 2)
		{
			direction *= -1;
		}
	}

	void ResetChangeTime()
	{
		nextChange = Random.Range(timeInterval.x, timeInterval.y);
	}

	void BigSpeedChange()
	{
		speed = Random.Range(bigSpeedMultiplier*speedInterval.x, bigSpeedMultiplier*speedInterval.y);
	}

	void SmallSpeedChange()
	{
		speed = Random.Range(speedInterval.x, speedInterval.y);
	} 
}
