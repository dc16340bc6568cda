/*
 * For each layer, spawns the next background tile once the current tile comes within 2 units of
 * the world origin. The old tile is handed to TransitionHandler.
 */
using UnityEngine;

public class ParalaxBackground : MonoBehaviour {
	
	public Transform[] backgrounds;
	public GameObject[] backgroundPrefabs;
	private TransitionHandler tHandler;

	void Start () 
	{
		tHandler = GameObject.FindGameObjectWithTag ("Canvas").GetComponent<TransitionHandler>();
	}

	void FixedUpdate () 
	{
		for (var i = 0; i < backgrounds.Length; i++) 
		{
			if (Vector2.Distance(backgrounds[i].position, Vector2.zero) < 2) 
			{
				tHandler.curBackgrounds[i] = backgrounds[i];
				// The new tile is placed at this object's position, offset by the old tile's x.
				// The arrays are paired by index.
				GameObject background = Instantiate (backgroundPrefabs[i], transform.position + new Vector3(backgrounds[i].position.x, 0, 0), transform.rotation) as GameObject;
				backgrounds[i] = background.transform;
			}
		}
	}
}
