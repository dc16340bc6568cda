/*
 * Sets laser to true while the player stays inside this trigger, and to false when the player
 * leaves it.
 */
using UnityEngine;

public class Laser : MonoBehaviour {
	
	public bool laser;
	
	void OnTriggerStay2D(Collider2D other) {
		if (other.CompareTag("Player")) {
			laser = true;
		}
	}

	void OnTriggerExit2D(Collider2D other) {
		if (other.CompareTag("Player")) {
			laser = false;
		}
	}
}
