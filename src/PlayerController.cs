/*
 * Drives the player. While the mouse is held, the model turns toward the cursor and throws a knife
 * every attackDelay seconds. Brick contacts cost HP, shorten the HP ring and change the wall
 * sprite. A charge arrives every sayanDelay seconds. GoSuperSayan spends it on a timed spin with
 * the steel beam on, and then normal control resumes.
 */
using UnityEngine;

public class PlayerController : MonoBehaviour {
	public enum PlayerState{
		Normal,
		Super_Sayan
	}

	public Transform playerModel;
	public GameObject knifePrefab;
	public Transform knivesHolder;
	public GameObject steelBeam;
	public GameObject sayanWaves;
	public GameObject sayanFlame;
	public LineRenderer playerHPLine;
	public Transform knifeSpawnPoint;
	public Sprite sayanSpinSprite;
	/// <summary>
	/// Each set holds idle, wind-up and just-thrown frames in slots 0, 1 and 2.
	/// </summary>
	public Sprite[] blackSprite = new Sprite[3];
	public Sprite[] sayanSprite = new Sprite[3];
	/// <summary>
	/// Bands are 90 to 70, 70 to 50, 50 to 30, 30 to 10, and 10 or less percent of maxHP.
	/// </summary>
	public Sprite[] wallSprite = new Sprite[5];
	public SpriteRenderer wall;

	public float maxHP = 100;
	public float attackDelay = 1;
	public float radiusHPLine = 5;
	public float sayanDelay = 30;
	public float sayanDuration = 2;
	public float sayanRotationSpeed = 1;

	private float HP;
	private Vector3 faceDirection = new Vector3(0f, -1f, 0f);
	private PlayerState state;

	private float shootingTimer;
	private float goSayanTimer;
	private float sayanModeTimer;

	private bool canGoSuperSayan;

	private Sprite[] activeSprite;
	private SpriteRenderer spriteComp;
	
	void Start () {
		HP = maxHP;
		// The ring has one vertex per HP point, so losing HP drops trailing vertices. With maxHP
		// 100, vertex i sits at i times 2π/99 from -110 degrees, so vertex 99 closes the ring.
		playerHPLine.SetVertexCount((int)maxHP);
		for(int i=0; i<maxHP; i++)
		{
			float angle = i*2*Mathf.PI/(maxHP-1) - 11f*Mathf.PI/18f;
			float x = radiusHPLine * Mathf.Cos(angle);
			float y = radiusHPLine * Mathf.Sin(angle);
			playerHPLine.SetPosition(i, new Vector3(x, y, 10));
		}

		spriteComp = playerModel.GetComponent<SpriteRenderer>();
		activeSprite = blackSprite;
	}
	
	void Update () {
		shootingTimer += Time.deltaTime;
		goSayanTimer += Time.deltaTime;
		//check if can go super sayan
		if(goSayanTimer >= sayanDelay)
		{
			goSayanTimer = 0;
			canGoSuperSayan = true;
			sayanWaves.SetActive(true);
			// The charged sprite set is applied only in Normal state. When spin mode ends it shows
			// the charge again if one came during the spin.
			if(state == PlayerState.Normal)
			{
				activeSprite = sayanSprite;
			}
		}

		if(state == PlayerState.Normal)
		{
			if(Input.GetMouseButton(0))
			{
				Vector3 mousePos = Input.mousePosition;
				Vector3 mouseWorldPos = Camera.main.ScreenToWorldPoint(mousePos);
				mouseWorldPos.z = 0;
				// Takes the unsigned angle from down to the cursor and signs it with the cross
				// product. A cursor at (1, 0) gives 90 degrees, turning down onto +x, the knife's
				// flight direction.
				float angle = Vector3.Angle(faceDirection, mouseWorldPos);
				if(Vector3.Cross(mouseWorldPos, faceDirection).z > 0)
				{
					angle = -angle;
				}
				playerModel.rotation = Quaternion.Euler(new Vector3(0, 0, angle));
				// With attackDelay 1, a held button throws once a second and shows the wind-up
				// frame from 0.5 s. Time keeps counting while the button is up, so a fresh press
				// can throw at once.
				if(shootingTimer >= attackDelay)
				{
					ThrowKnife();
					shootingTimer = 0;
					spriteComp.sprite = activeSprite[2];
				}else if(shootingTimer >= attackDelay/2f){
					spriteComp.sprite = activeSprite[1];
				}
			}else{
				spriteComp.sprite = activeSprite[0];
			}
		}else if(state == PlayerState.Super_Sayan){
			playerModel.Rotate(new Vector3(0,0,sayanRotationSpeed*100) * Time.deltaTime);
			sayanModeTimer += Time.deltaTime;
			if(sayanModeTimer >= sayanDuration)
			{
				state = PlayerState.Normal;
				activeSprite = canGoSuperSayan ? sayanSprite : blackSprite;
				steelBeam.SetActive(false);
				sayanWaves.SetActive(canGoSuperSayan);
				sayanFlame.SetActive(false);
			}
		}
	}

	void ThrowKnife()
	{
		GameObject newKnife = Instantiate(knifePrefab, knifeSpawnPoint.position, playerModel.rotation) as GameObject;
		newKnife.transform.parent = knivesHolder;
		Destroy(newKnife, 4);
	}

	void OnTriggerEnter2D(Collider2D other)
	{
		if(other.tag == "Brick" || other.tag == "Fragment")
		{
			float dmg = other.GetComponent<Brick>().dmg;
			HP -= dmg;
			// The brick always explodes on contact, so each one costs its dmg only once.
			other.GetComponent<Brick>().Explode(ExplodeType.PlayerHit);
			if(HP <= 0)
			{
				GameObject.Find("_GameManager").GetComponent<GameManager>().GameOver();
			}else{
				// The vertex count truncates HP, so HP 72.5 leaves 72 vertices.
				playerHPLine.SetVertexCount((int)HP);
				float percentage = HP / maxHP * 100f;
				// Above 90 percent the wall sprite is left unchanged. For example, HP 60 of 100
				// selects the second band.
				if(percentage <= 90 && percentage > 70)
				{
					wall.sprite = wallSprite[0];
				}else if(percentage <= 70 && percentage > 50){
					wall.sprite = wallSprite[1];
				}else if(percentage <= 50 && percentage > 30)
				{
					wall.sprite = wallSprite[2];
				}else if(percentage <= 30 && percentage > 10)
				{
					wall.sprite = wallSprite[3];
				}
				else if(percentage <= 10)
				{
					wall.sprite = wallSprite[4];
				}
			}
		}
	}

	public void GoSuperSayan()
	{
		// The call is ignored without a stored charge or while already spinning. Spending the
		// charge restarts sayanModeTimer for a full sayanDuration.
		if(canGoSuperSayan == true && state!=PlayerState.Super_Sayan)
		{
			canGoSuperSayan = false;
			state = PlayerState.Super_Sayan;
			spriteComp.sprite = sayanSpinSprite;
			sayanModeTimer = 0;
			steelBeam.SetActive(true);
			sayanFlame.SetActive(true);
		}
	}
}
