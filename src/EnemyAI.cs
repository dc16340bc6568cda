/*
 * Moves an enemy between random points inside a box. At each point it fires one arrow to the left,
 * then picks a new point. After timeOnScreen seconds it heads for a point far to the left at
 * triple speed and is destroyed when it gets there. Any collision shows a short-lived random
 * speech bubble.
 */
using UnityEngine;
using System.Collections;

public class EnemyAI : MonoBehaviour {
	
	public GameObject arrow;
	public GameObject player;
	public GameObject[] speechBubbles;
	public AudioClip[] shootSounds;
	public float speed = 5;
	public float maxX = 8;
	public float maxY = 4;
	public float minX;
	public float minY = -4;
	public float timeOnScreen;
	private float timer = 0.2f;
	private Vector2 targetPos;
	private Vector2 offScreenPos = new Vector2(-25, 0);
	private Animator anim;
	private AudioSource audioSource;
	
	void Start () 
	{
		// Scales speed by the shared TransitionHandler speed, so 5 times 1.2 gives 6.
		speed = speed * GameObject.FindGameObjectWithTag ("Canvas").GetComponent<TransitionHandler>().speed;
		StartCoroutine (FlyAway ());
		// Turns off collisions between layers 0 and 8 for the whole physics scene, not just for
		// this object.
		Physics2D.IgnoreLayerCollision (0, 8, true);
		player = GameObject.FindGameObjectWithTag ("Player");
		targetPos = RandomPos ();
		anim = GetComponent<Animator> ();
		audioSource = GetComponent<AudioSource> ();
	}
	
	void Update () 
	{
		Vector2 position = transform.position;
		// Exact equality works because MoveTowards lands exactly on the target once the step
		// covers the remaining distance.
		if (position != targetPos) 
		{
			anim.SetBool ("Shooting", false);
			Walk (targetPos);
		} 
		else 
		{
			if (targetPos == offScreenPos) 
			{
				// Destroy takes effect at the end of the frame, so the rest of this branch still
				// runs once.
				Destroy (gameObject);
			}
			anim.SetBool ("Shooting", true);
			// The timer starts at 0.2, so an arrow fires about 0.2 seconds after the enemy
			// arrives.
			timer -= Time.deltaTime;
			if (timer <= 0) 
			{
				GameObject bullet = Instantiate (arrow, transform.position, Quaternion.identity) as GameObject;
				bullet.GetComponent<Rigidbody2D>().AddForce(-Vector2.right * 600, ForceMode2D.Force);
				audioSource.PlayOneShot(shootSounds[Random.Range(0, shootSounds.Length)]); 
				Destroy (bullet, 5);
				targetPos = RandomPos ();
				timer = 0.2f;
			}
		}
	}

	void Walk (Vector2 pos) 
	{
		float step = speed * Time.deltaTime;
		transform.position = Vector2.MoveTowards (transform.position, pos, step);
	}

	Vector2 RandomPos () 
	{
		// Also assigns targetPos as a side effect.
		return targetPos = new Vector2 (Random.Range (minX, maxX), Random.Range (minY, maxY));
	}

	IEnumerator FlyAway () 
	{
		yield return new WaitForSeconds(timeOnScreen);
		targetPos = offScreenPos;
		// This tripling applies on top of the scaling done in Start.
		speed = speed * 3;
	}

	void OnCollisionEnter2D(Collision2D col)
	{
		GameObject speechBubble = Instantiate (speechBubbles [Random.Range (0, speechBubbles.Length)], transform.position, transform.rotation) as GameObject;
		speechBubble.transform.parent = transform;
		Destroy (speechBubble, 0.25f);
	}
}
