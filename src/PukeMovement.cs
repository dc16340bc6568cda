/*
 * Puke projectile. At spawn it picks normal or blood particles, and the matching damage, from the
 * puke meter. It moves its parent forward each physics step. On hitting an enemy it reports the
 * hit, damages the enemy and destroys the parent.
 */
using UnityEngine;

public class PukeMovement : MonoBehaviour {
	
	public Transform parentObj;
	public GameObject[] normalPuke;
	public GameObject[] bloodPuke;
	public GameObject[] pukeParticles;
	private PukeHit pukeHit;
	private int damage;

	void Start () 
	{	
		pukeHit = GameObject.Find ("PukeHit").GetComponent<PukeHit>();

		if (GameObject.FindGameObjectWithTag ("GameController").GetComponent<GameController> ().puke > 0) 
		{
			pukeParticles = normalPuke;
			damage = -1;
		} 
		else 
		{
			pukeParticles = bloodPuke;
			damage = -2;
		}
		
		GameObject puke = Instantiate (pukeParticles[Random.Range(0, pukeParticles.Length)], transform.position, Quaternion.identity) as GameObject;
		// The particle is parented to the inspector-set parentObj before parentObj is replaced by
		// this object's own parent.
		puke.transform.parent = parentObj;
		parentObj = transform.parent;
		// If nothing is hit, the parent, and this object with it, is removed after 5 seconds.
		Destroy (parentObj.gameObject, 5);
	}
	
	void FixedUpdate () 
	{
		parentObj.Translate (transform.forward / 5, Space.World);
	}

	void OnTriggerEnter2D(Collider2D other) 
	{
		if (other.CompareTag("Enemy")) 
		{
			pukeHit.Hit();
			other.GetComponent<EnemyHealth>().AdjustHealth(damage);
			Destroy(parentObj.gameObject);
		}
	}
}
