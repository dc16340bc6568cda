/*
 * Moves the object along its local right axis at 5 units per second.
 */
using UnityEngine;

public class BulletMovement : MonoBehaviour {

	void Update () 
	{
		transform.position += transform.right * Time.deltaTime * 5;
	}
}
