/*
 * Plays a random clip from hitSounds through the object's AudioSource whenever Hit runs.
 */
using UnityEngine;

public class PukeHit : MonoBehaviour {

	public AudioClip[] hitSounds;
	private AudioSource audioSource;

	void Start () 
	{
		audioSource = GetComponent<AudioSource> ();
	}

	public void Hit ()
	{
		audioSource.PlayOneShot(hitSounds[Random.Range(0, hitSounds.Length)]);
	}
}
