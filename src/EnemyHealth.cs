using UnityEngine;

public class EnemyHealth : MonoBehaviour {

	public float health = 100;
	public GameObject heart;

	/// <summary>
	/// Negative adj is damage. On reaching zero or below, a heart drops, the kill is counted and the object
	/// is destroyed.
	/// </summary>
	public void AdjustHealth(int adj)
	{
		health += adj;
		if (health <= 0 && health - adj > 0) 
		{
			Instantiate(heart, transform.position, Quaternion.identity);
			GameObject.FindGameObjectWithTag("Canvas").GetComponent<TransitionHandler>().UpdateKillCount();
			// Killing the object named HEAD restarts the boss's Move script and brings back an
			// enemy spawner at the prefab's own position.
			if(transform.name == "HEAD")
			{
				GameObject.Find("Skeleton Boss").GetComponent<Move>().enabled = true;
				Instantiate(GameObject.FindGameObjectWithTag("Canvas").GetComponent<TransitionHandler>().enemySpawnerPrefab,
				            GameObject.FindGameObjectWithTag("Canvas").GetComponent<TransitionHandler>().enemySpawnerPrefab.transform.position,
				            transform.rotation);
			}
			Destroy(gameObject);
		}
	}
}
