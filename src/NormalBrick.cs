using UnityEngine;

/// <summary>
/// Has no health. It walks toward the origin at baseBrickSpeed times moveSpeed, and MoveTowards
/// stops it there without overshooting.
/// </summary>
public class NormalBrick : MonoBehaviour {
	public float moveSpeed = 1;

	private float baseSpeed;
	
	// Use this for initialization
	void Start () {
		baseSpeed = GameObject.Find("_GameManager").GetComponent<GameManager>().settings.baseBrickSpeed;
	}
	
	// Update is called once per frame
	void Update () {
		transform.position = Vector3.MoveTowards(transform.position, Vector3.zero, baseSpeed*moveSpeed*Time.deltaTime);
	}
}
