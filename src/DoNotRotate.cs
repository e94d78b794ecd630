/*
 * Copies the main camera's rotation after Update so the object stays level with the view.
 */
using UnityEngine;

public class DoNotRotate : MonoBehaviour {
	void LateUpdate()
	{
		this.transform.rotation = Camera.main.transform.rotation;
	}
}
