using UnityEngine;

/// <summary>
/// Spins in place until the spawner calls SetMoving, then walks inward.
/// </summary>
public class Morcosmall : MonoBehaviour {
	public float moveSpeed = 1;

	private float baseSpeed;
	private bool isMoving;
	private bool isRotating = true;

	// Use this for initialization
	void Start () {
		baseSpeed = GameObject.Find("_GameManager").GetComponent<GameManager>().settings.baseBrickSpeed;
		// FaceCenter is off during the spin so it does not override the rotation. The spawner
		// turns it back on.
		GetComponent<FaceCenter>().enabled = false;
	}
	
	// Update is called once per frame
	void Update () {
		if(isRotating)
		{
			transform.Rotate(new Vector3(0,0,700)*Time.deltaTime);
		}
		if(isMoving)
		{
			transform.position = Vector3.MoveTowards(transform.position, Vector3.zero, baseSpeed*moveSpeed*Time.deltaTime);
		}
	}

	public void SetMoving(){
		isMoving = true;
	}

	public void StopRotating(){
		isRotating = false;
	}

	void OnDestroy()
	{
		// Needs a child named FentebexTrail. It is detached so the trail lingers 4 seconds after
		// the brick is gone.
		Transform fentebexTrail = transform.Find("FentebexTrail");
		fentebexTrail.parent = null;
		Destroy(fentebexTrail.gameObject, 4);
	}
}
