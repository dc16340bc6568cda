/*
 * Spawns a random prefab from objectsToSpawn at this position every timeBetweenSpawns seconds,
 * with each wait starting a fresh coroutine for the next spawn.
 */
using UnityEngine;
using System.Collections;

public class Spawner : MonoBehaviour {

	public float timeBetweenSpawns;
	public GameObject[] objectsToSpawn;

	void Start () 
	{
		StartCoroutine (SpawnObject ());
	}

	IEnumerator SpawnObject ()
	{
		yield return new WaitForSeconds (timeBetweenSpawns);
		Instantiate (objectsToSpawn[Random.Range(0, objectsToSpawn.Length)], transform.position, Quaternion.identity);
		StartCoroutine (SpawnObject ());
	}
}
