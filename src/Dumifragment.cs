/*
 * Drifts along the direction set by SetDirection while spinning, and trades damage with
 * Brick-tagged objects it touches.
 */
using UnityEngine;

public class Dumifragment : MonoBehaviour {
	public float moveSpeed = 1;

	private Vector3 moveDirection;
	private float dmg;

	// Use this for initialization
	void Start () {
		dmg = transform.GetComponent<Brick>().dmg;
	}
	
	// Update is called once per frame
	void Update () {
		transform.position += moveDirection*Time.deltaTime*moveSpeed;
		transform.Rotate(new Vector3(0,0,100)*Time.deltaTime);
	}

	void OnTriggerEnter2D(Collider2D other)
	{
		if(other.tag == "Brick")
		{
			// Through its own Brick component this fragment takes the other's dmg, and it deals
			// back the dmg cached in Start.
			transform.GetComponent<Brick>().TakeDmg(other.GetComponent<Brick>().dmg);
			other.GetComponent<Brick>().TakeDmg(dmg);
		}
	}

	public void SetDirection(Vector3 direction)
	{
		moveDirection = direction;
	}
}
