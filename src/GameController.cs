/*
 * Keeps the player's health and puke meters on a 0 to 100 scale and mirrors them to fill images.
 * When health reaches zero it clears the scene and shows the game-over menu.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameController : MonoBehaviour {

	public float health = 100;
	public float puke = 100;
	public Image hpImage;
	public Image pukeImage;
	public GameObject gameOverMenu;
	public GameObject pauseMenu;
	public GameObject meters;
	public GameObject bloodExplosion;

	public void AdjustHealth(float adj)
	{
		health += adj;
		// Health is capped at 100 only on the high side. Zero or below calls GameOver.
		if (health > 100) 
		{
			health = 100;
		} 
		else if (health <= 0) 
		{
			GameOver();
		}
		// Maps 0 to 100 onto the 0 to 1 fill range, so 45 gives 0.45.
		hpImage.fillAmount = health / 100;
	}

	public void AdjustPuke(float adj)
	{
		puke += adj;
		if (puke > 100) 
		{
			puke = 100;
		}
		if (puke < 0) 
		{
			puke = 0;
		}
		pukeImage.fillAmount = puke / 100;
	}

	void GameOver ()
	{
		// The player is fetched before anything is destroyed, so its position can still place the
		// final blood explosion.
		GameObject player = GameObject.FindGameObjectWithTag ("Player");	
		Destroy (meters);
		Destroy (pauseMenu);
		Destroy (GameObject.FindGameObjectWithTag ("Spawner"));

		GameObject[] enemies = GameObject.FindGameObjectsWithTag ("Enemy");
		for (int i = 0; i < enemies.Length; i++) 
		{
			Instantiate(bloodExplosion, enemies[i].transform.position, Quaternion.identity);
			Destroy(enemies[i]);
		}
		GameObject[] foods = GameObject.FindGameObjectsWithTag ("Fast food");
		for (int i = 0; i < foods.Length; i++) 
		{
			Destroy(foods[i]);
		}

		Destroy (GameObject.FindGameObjectWithTag ("AudioLoop"));
		Instantiate (bloodExplosion, player.transform.position, Quaternion.identity);
		Destroy (player);
		gameOverMenu.SetActive (true);
	}
}
