/*
 * Runs a boss attack cycle with two self-restarting coroutines. DoStuff starts an aim-then-fire
 * laser, hides the laser after 5 seconds, and plays a headbash a second later. It then opens a
 * 6-second bullet window and starts over. BulletShower checks every 0.1 seconds and fires a bullet
 * from bs while that window is open. Update turns the sprite toward the player only during the
 * laser's aiming phase.
 */
using UnityEngine;
using System.Collections;

public class SkeletonAI : MonoBehaviour {

	public Transform eyePos;
	public Transform laser;
	public Transform bs;
	public GameObject spriteThing;
	public GameObject bullet;
	public GameObject pentagram;
	public Sprite aimSprite;
	public Sprite shootSprite;
	private Transform player;
	private bool aiming = false;
	private bool shooting = false;
	private Animator anim;
	private Laser laserScript;
	private GameController gc;

	void Start () 
	{
		laserScript = laser.GetComponent<Laser>();
		// The laser stays hidden until WaitForShoot shows it.
		laser.gameObject.SetActive (false);
		gc = GameObject.FindGameObjectWithTag ("GameController").GetComponent<GameController>();
		anim = GetComponent<Animator>();
		player = GameObject.FindGameObjectWithTag ("Player").transform;
		StartCoroutine (DoStuff ());
		StartCoroutine (BulletShower ());
	}

	void Update () 
	{
		if (aiming) 
		{
			Aim ();
		}
	}

	void Aim ()
	{
		// Atan2 of the offset to the player gives its angle, so a player straight above yields 90
		// degrees.
		float radians = Mathf.Atan2(player.position.y - spriteThing.transform.position.y, player.position.x - spriteThing.transform.position.x);
		float angle = Mathf.Rad2Deg * radians;
		// At 60 frames per second t is about 1.7, which Slerp clamps to 1, so the turn is
		// effectively instant.
		spriteThing.transform.rotation = Quaternion.Slerp(spriteThing.transform.rotation, Quaternion.Euler (0, 0, angle), Time.deltaTime * 100);
	}

	IEnumerator DoStuff ()
	{
		StartCoroutine (WaitForShoot ());
		// Timeline: aiming runs from 0 to 3 seconds, the beam fires at 3.5, and the laser is
		// hidden at 5.
		yield return new WaitForSeconds (5);
		laser.gameObject.SetActive (false);
		yield return new WaitForSeconds (1);
		StartCoroutine (Headbash ());
		yield return new WaitForSeconds (3);
		shooting = true;
		yield return new WaitForSeconds (6);
		shooting = false;
		// Each pass starts a new instance of itself instead of looping, so one cycle lasts 5 + 1 +
		// 3 + 6 = 15 seconds.
		StartCoroutine (DoStuff ());
	}

	IEnumerator WaitForShoot ()
	{
		laser.localScale = new Vector3 (337.9f, 5, 1);
		laser.GetComponent<SpriteRenderer> ().sprite = aimSprite;
		laserScript.enabled = true;
		laser.gameObject.SetActive (true);
		laser.GetComponent<SpriteRenderer> ().color = Color.green;
		aiming = true;
		yield return new WaitForSeconds (3);
		GameObject penta = Instantiate (pentagram, eyePos.position, transform.rotation) as GameObject;
		laser.GetComponent<SpriteRenderer> ().color = Color.yellow;
		aiming = false;
		// The flag is cleared when the aim locks, so the check after the wait reflects only
		// contact with the fired beam.
		laserScript.laser = false;
		yield return new WaitForSeconds (0.5f);
		Destroy (penta);
		laser.GetComponent<SpriteRenderer> ().sprite = shootSprite;
		// Widens the beam, for example its y scale grows from 5 to 555.
		laser.localScale += new Vector3 (1, 1, 1) * 550;
		if (laserScript.laser) 
		{
			PlayerMovement pm = player.GetComponent<PlayerMovement>();
			player.GetComponent<AudioSource>().PlayOneShot(pm.hittingPlayer[Random.Range(0, pm.hittingPlayer.Length)]);
			gc.AdjustHealth (-10);
			laserScript.laser = false;
			laserScript.enabled = false;
		}
	}

	IEnumerator Headbash ()
	{
		anim.SetBool ("Headbash", true);
		yield return new WaitForSeconds (1);
		anim.SetBool ("Headbash", false);
	}

	IEnumerator BulletShower () 
	{
		yield return new WaitForSeconds (0.1f);
		if (shooting) 
		{
			GameObject go = Instantiate (bullet, bs.position, bs.rotation) as GameObject;
			go.transform.eulerAngles = bs.eulerAngles;
			Destroy (go, 5);
		}
		StartCoroutine (BulletShower ());
	}
}
