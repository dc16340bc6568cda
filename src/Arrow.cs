/*
 * Plays one random passing-by clip when the player is to the right of this object and within 3
 * units of it.
 */
using UnityEngine;

public class Arrow : MonoBehaviour {
	
	public AudioClip[] arrowPassingBy;
	private AudioSource audioSource;
	private Transform player;

	void Start () 
	{
		audioSource = GetComponent<AudioSource> ();
		player = GameObject.FindGameObjectWithTag ("Player").transform;
	}
	
	void Update () 
	{
		if (player.position.x > transform.position.x && Vector2.Distance(transform.position, player.position) < 3) 
		{
			audioSource.PlayOneShot(arrowPassingBy[Random.Range(0, arrowPassingBy.Length)]);
			// Only this component is destroyed, not the game object, so the check stops and the
			// sound plays once.
			Destroy(this);
		}
	}
}
