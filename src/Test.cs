/*
 * Places this object linkNumber over links of the way along the line from bottomObject to
 * controlObject, so link 2 of 4 sits at the midpoint.
 */
using UnityEngine;

public class Test : MonoBehaviour {

	public Transform controlObject;
	public Transform bottomObject;
	public int links;
	public int linkNumber;

	void Start () 
	{
	}

	void Update () 
	{
		transform.position = new Vector2 ((controlObject.position.x - bottomObject.position.x) / links * linkNumber + bottomObject.position.x,
		                                 (controlObject.position.y - bottomObject.position.y) / links * linkNumber + bottomObject.position.y);
	}
}
