using UnityEngine;
using UnityEngine.UI;

public class TransitionHandler : MonoBehaviour {

	// Global speed multiplier that enemies and scrolling objects take at their start.
	public float speed = 1;
	// The current piece of each background layer, recorded by ParalaxBackground.
	public Transform[] curBackgrounds;
	public GameObject enemySpawnerPrefab;
	public Text killCountText;
	private int killCount;

	public void UpdateKillCount ()
	{
		killCount++;
		killCountText.text = killCount.ToString ();
	}
}
