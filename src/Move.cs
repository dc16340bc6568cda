/*
 * Slides the object left at a speed scaled by the shared TransitionHandler speed. When
 * destroyObject is set, it removes the object after destroyTime seconds.
 */
using UnityEngine;

public class Move : MonoBehaviour {

	public float speed = 5;
	public bool destroyObject;
	public float destroyTime;
	
	void Start () 
	{
		speed = speed * GameObject.FindGameObjectWithTag ("Canvas").GetComponent<TransitionHandler>().speed;
		if (destroyObject) 
		{
			Destroy(gameObject, destroyTime);
		}
	}

	void Update () 
	{
		transform.Translate(-Vector3.right * Time.deltaTime * speed);
	}
}
