/*
 * Escape or P toggles a pause menu by stopping and resuming time. Restart and quit actions are
 * also offered.
 */
using UnityEngine;

public class PauseMenu : MonoBehaviour {
	
	public GameObject pauseMenu;
	private bool paused;

	void Start () 
	{
		
	}
	
	void Update () 
	{

		if (Input.GetKeyDown (KeyCode.Escape) || Input.GetKeyDown (KeyCode.P)) 
		{
			Pause();
		}
	}

	public void Pause()
	{
		paused = !paused;
		if (paused) 
		{
			pauseMenu.SetActive(true);
			Time.timeScale = 0;
		} else
		{
			pauseMenu.SetActive(false);
			Time.timeScale = 1;
		}
	}

	public void Restart()
	{
		// Time scale is reset first because it is global and persists when the scene reloads.
		Time.timeScale = 1;
		Application.LoadLevel(Application.loadedLevel);
	}
	
	public void Quit()
	{
		Application.Quit();
	}
}
