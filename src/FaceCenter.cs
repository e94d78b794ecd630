using UnityEngine;

/// <summary>
/// Turns the object so its local down axis points at the origin, and the cross product's sign picks
/// the turn direction.
/// </summary>
public class FaceCenter : MonoBehaviour {
	private Vector3 faceDirection = new Vector3(0f, -1f, 0f);

	void LateUpdate()
	{
		float angle = Vector3.Angle(faceDirection, -transform.position);
		if(Vector3.Cross(-transform.position, faceDirection).z > 0)
		{
			angle = -angle;
		}
		transform.rotation = Quaternion.Euler(new Vector3(0,0,angle));
	}
}
