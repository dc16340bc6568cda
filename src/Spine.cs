using UnityEngine;

public class Spine : MonoBehaviour {
	
	public Transform parentObj;
	public Transform[] spineLinks;

	public Transform controlObject;
	public Transform bottomObject;

	void Start () 
	{
		for (int i = 0; i < spineLinks.Length; i++) 
		{
			// Later links draw on top of earlier ones.
			spineLinks[i].GetComponent<SpriteRenderer>().sortingOrder = i;
		}
	}

	void FixedUpdate () 
	{
		for (var i = 0; i < spineLinks.Length; i++) 
		{
			// Spreads the links evenly between the bottom and the control point; link i takes i
			// over the link count of the way.
			spineLinks[i].position = new Vector2((controlObject.position.x - bottomObject.position.x) / spineLinks.Length * i + parentObj.position.x,
			                                     (controlObject.position.y - bottomObject.position.y) / spineLinks.Length * i
			                                     + parentObj.position.y);
		}
	}
}
