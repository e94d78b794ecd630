/*
 * Flies straight along its spawn rotation's down axis. On touching a brick or fragment it damages
 * it, leaves an effect and destroys itself.
 */
using UnityEngine;

public class Knife : MonoBehaviour {
	public float moveSpeed = 2;
	public GameObject knifeExplosion;
	public float dmg = 1;

	private float baseSpeed;
	private Vector3 faceDirection = new Vector3(0f, -1f, 0f);
	private Vector3 direction;

	void Start () {
		baseSpeed = GameObject.Find("_GameManager").GetComponent<GameManager>().settings.baseBrickSpeed;
		// The direction is fixed at Start; a spawn rotation of 90 degrees about z sends the knife
		// along +x.
		direction = (transform.rotation*faceDirection).normalized;
	}
	
	void Update () {
		transform.Translate(direction * baseSpeed*moveSpeed*Time.deltaTime, Space.World);
	}

	void OnTriggerEnter2D(Collider2D other)
	{
		if(other.tag == "Brick" || other.tag == "Fragment")
		{
			other.GetComponent<Brick>().TakeDmg(dmg);
			GameObject newExplosion = Instantiate(knifeExplosion, transform.position, transform.rotation) as GameObject;
			Destroy(newExplosion, 4);
			Destroy(gameObject);
		}
	}
}
