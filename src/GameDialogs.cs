/*
 * Shows the level's four dialogs on request, and each frame handles a click on a resume or menu
 * button. Closing the pause dialog clears TimeController.isGamePaused and restores time scale 1.
 */
using UnityEngine;

public class GameDialogs : MonoBehaviour {
	public GameObject pausedDialog,timesUpDialog,failedDialog,completeDialog;
	Ray ray;
	RaycastHit hit;

	public void Dia_Paused(bool show)
	{
		pausedDialog.SetActive(show);
		if(!show)
		{
			TimeController.isGamePaused = false;
			Time.timeScale = 1;
		}
	}
	public void Dia_TimesUp()
	{
		timesUpDialog.SetActive(true);
	}
	public void Dia_Failed()
	{
		failedDialog.SetActive(true);
	}
	public void Dia_LevelComplete()
	{
		completeDialog.SetActive(true);
	}
	
	// Update is called once per frame
	void Update () 
	{
		ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		if(Physics.Raycast(ray, out hit) && Input.GetMouseButtonDown(0))
		{
			if(hit.collider.name == "resume")
			{
				Dia_Paused(false);
			}
			if(hit.collider.name == "menu")
			{
				// The scale is reset before leaving because the static scale outlives the scene.
				Time.timeScale = 1;
				Application.LoadLevel(1);
			}
		}
	}
}
