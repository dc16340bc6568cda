/*
 * Drives the player from the input axes with a constant downward drift, and reacts to trigger
 * contacts by tag. Food fills the puke meter, health items heal, and bullets and the boss head
 * cause damage.
 */
using UnityEngine;

public class PlayerMovement : MonoBehaviour {

	public float speed = 5;
	public AudioClip[] eatSounds;
	public AudioClip[] hittingPlayer;
	private AudioSource audioSource;
	private GameController gc;
	private Rigidbody2D rb;

	void Start () 
	{
		audioSource = GetComponent<AudioSource> ();
		rb = GetComponent<Rigidbody2D> ();
		gc = GameObject.FindGameObjectWithTag ("GameController").GetComponent<GameController>();
	}
   
	void Update () 
	{
		// Drifts the player down one unit per second by moving the transform directly, on top of
		// the velocity set below.
		transform.position = new Vector2(transform.position.x, transform.position.y - Time.deltaTime);
		// A Lerp from 0 with t of 0.8 simply scales the input: a full axis at speed 5 gives a
		// velocity of 4.
		rb.velocity = new Vector2 (Mathf.Lerp (0, Input.GetAxis ("Horizontal") * speed, 0.8f), Mathf.Lerp (0, Input.GetAxis ("Vertical") * speed, 0.8f));
	}

	void OnTriggerEnter2D(Collider2D other)
	{
		if (other.CompareTag("Fast food"))
		{
			audioSource.PlayOneShot(eatSounds[Random.Range(0, eatSounds.Length)]);
			gc.AdjustPuke(5);
			Destroy(other.gameObject);
		} 
		else if (other.CompareTag("Health"))
		{
			audioSource.PlayOneShot(eatSounds[Random.Range(0, eatSounds.Length)]);
			gc.AdjustHealth(10);
			Destroy(other.gameObject);
		}
		else if (other.CompareTag("Bullet"))
		{
			audioSource.PlayOneShot(hittingPlayer[Random.Range(0, hittingPlayer.Length)]);
			gc.AdjustHealth(-3);
			Destroy(other.gameObject);
		}
		else if (other.CompareTag("Enemy") && other.name == "HEAD")
		{
			audioSource.PlayOneShot(hittingPlayer[Random.Range(0, hittingPlayer.Length)]);
			gc.AdjustHealth(-10);
		}
	}
}
