using UnityEngine;

/// <summary>
/// Base for bricks with health. Subclasses call Initialize from Start so that currentHP begins at
/// maxHP.
/// </summary>
public class Brick : MonoBehaviour {
	public float maxHP;
	public float dmg;
	public GameObject explosion;
	public GameObject playerHitExplosion;

	private float currentHP;
	private bool exploded;

	protected void Initialize ()
	{
		currentHP = maxHP;
	}

	public void TakeDmg(float amount)
	{
		currentHP -= amount;
		// Any damage that brings HP to zero or below explodes the brick, unless it has already
		// exploded this frame and waits for its destroy. For example, maxHP 3 hit by knives with
		// dmg 1 needs three hits.
		if(currentHP <= 0 && !exploded)
		{
			Explode(ExplodeType.Normal);
		}
	}

	public float GetHP()
	{
		return currentHP;
	}

	public virtual void Explode(ExplodeType type)
	{
		if(explosion != null)
		{
			GameObject newExplosion = null;
			if(type == ExplodeType.Normal || type == ExplodeType.Rotated)
			{
				newExplosion = Instantiate(explosion, transform.position, transform.rotation) as GameObject;
			}
			else if(type == ExplodeType.PlayerHit)
			{
				newExplosion = Instantiate(playerHitExplosion, transform.position, transform.rotation) as GameObject;
			}
			if(type == ExplodeType.Rotated)
			{
				//hack for non aligning particle systems
				newExplosion.transform.Rotate(new Vector3(0,0,90));
			}
			// Effects are grouped under the GameManager's explosionsHolder and removed after 4
			// seconds.
			newExplosion.transform.parent = GameObject.Find("_GameManager").GetComponent<GameManager>().explosionsHolder;
			Destroy(newExplosion, 4);
		}

		// The brick is destroyed even when no explosion prefab is set.
		exploded = true;
		Destroy(gameObject);
	}
}
