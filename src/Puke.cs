/*
 * Handles the hold-to-puke attack. On press it starts an animation and a looping sound, normal or
 * blood depending on whether the puke meter is above zero. While held it drains puke, or health
 * once puke is empty, aims at the mouse and spawns a projectile each frame with growing random
 * spread. On release it mutes the loop and resets the spread. Every stage is skipped unless the
 * time scale is exactly 1.
 */
using UnityEngine;

public class Puke : MonoBehaviour {
	
	public float decreaseSpeed = 5;
	public float pukeSpread;
	public Vector2 mousePos;
	public GameObject puke;
	public AudioClip[] startBloodPuke;
	public AudioClip[] startNormalPuke;
	public AudioClip bloodPukeLoop;
	public AudioClip normalPukeLoop;
	public Animator playerAnimator;
	private AudioSource audioSource;
	private AudioSource pukeLoop;
	private GameController gc;

	void Start () 
	{
		audioSource = GetComponent<AudioSource> ();
		pukeLoop = GameObject.Find ("PukeLoop").GetComponent<AudioSource>();
		gc = GameObject.FindGameObjectWithTag ("GameController").GetComponent<GameController>();
	}
	
	void Update () 
	{
	
		if (Input.GetMouseButtonDown(0) && Time.timeScale == 1) 
		{
			playerAnimator.SetBool ("Puking", true);
			pukeLoop.mute = false;
			if (gc.puke > 0) 
			{
				audioSource.PlayOneShot(startNormalPuke[Random.Range(0, startNormalPuke.Length)]);
				pukeLoop.clip = normalPukeLoop;
				pukeLoop.Play();
			} 
			else 
			{
				audioSource.PlayOneShot(startBloodPuke[Random.Range(0, startBloodPuke.Length)]);
				pukeLoop.clip = bloodPukeLoop;
				pukeLoop.Play();
			}
		}
		if (Input.GetMouseButton (0) && Time.timeScale == 1) 
		{
			pukeSpread += Time.deltaTime;
			if (gc.puke > 0) 
			{
				// The drain grows with hold time: with decreaseSpeed 5, after 3 seconds held the
				// rate is 5 + 3/3 = 6 per second.
				gc.AdjustPuke (-Time.deltaTime * (decreaseSpeed + pukeSpread / 3));
			} 
			else 
			{
				gc.AdjustHealth (-Time.deltaTime * 2);
			}
			
			mousePos = Camera.main.ScreenToWorldPoint (Input.mousePosition);
			// The aim point is raised by a third of the distance to the mouse, so a mouse 6 units
			// away lifts it by 2 units.
			transform.LookAt (new Vector3 (mousePos.x, mousePos.y + Vector2.Distance (mousePos, transform.position) / 3, 0));

			GameObject pukePrefab = Instantiate (puke, transform.position, transform.rotation) as GameObject;
			// Tilts each projectile randomly by up to five times the spread in either direction.
			pukePrefab.transform.eulerAngles = new Vector3 (transform.eulerAngles.x + Random.Range (-pukeSpread, pukeSpread) * 5, transform.eulerAngles.y, transform.eulerAngles.z);
		}
		if (Input.GetMouseButtonUp (0) && Time.timeScale == 1) 
		{
			playerAnimator.SetBool ("Puking", false);
			pukeLoop.mute = true;
			pukeSpread = 0;
		}
	}
}
