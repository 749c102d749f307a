/*
 * Runs the countdown for each level and the scripted opening of the mission scenes, chosen by the
 * loaded scene index. Start resets the shared static flags and loads this scene's time limit. For
 * scenes 3 to 7 it also starts an intro coroutine that ends by showing the mission dialog.
 * Clicking that dialog's start object hides it and runs a cutscene that finally enables the
 * player's driving components. Update handles the pause and digger clicks and counts time down
 * while not paused. When time runs out it shows the times-up dialog once and freezes the game.
 */
using UnityEngine;
using System.Collections;

public class TimeController : MonoBehaviour {
	/// <summary>
	/// Time limit in seconds per scene, indexed by Application.loadedLevel. Every scene that
	/// carries this component needs an entry here, because Start and Update both index this array
	/// with the scene number.
	/// </summary>
	int[] timeToCompleteLevels = {180,0,0,180,160,140,180,180,180,180,160,140,120,160,150,140,130,120,120,120,120,120,120};
	public GameObject[] blasts;
	public GameObject jailvan,bar;
	public GameObject soundaccident;
	public	GameObject[] robers;
	public GameObject kidboy;
	public GameObject dish;
	public GameObject boy1;
	public GameObject girl1;
	public GameObject gamecontrol;
	public GameObject arrow;
	public GameObject parkingPoint,destination;
	public GameObject startMision;
	public GameObject dumper,mycrane;
	public GameObject staticMan,RigMan;
	public GameObject redCar;
	public GameObject MurderCase;
	public GameObject MissionDialog;
	public TextMesh timeTM;
	public float timeToCompleteLevel;
	/// <summary>
	/// Static so other scripts can read them; Start resets them because static fields keep their
	/// values across scene loads.
	/// </summary>
	public static bool isTimeOver,isGamePaused;
	public GameObject buttonPaused;
	RaycastHit hit;
	Ray ray;
	public GameObject diggerIcon;
	public GameObject pizzaboy,controls;
	static bool digCount;
	public static bool digCount2;
	public static bool levelCompl;
	bool checkIt;
	public Camera cam;
	// Use this for initialization
	void Start () 
	{
		digCount = false;
		digCount2 = false;
		levelCompl = false;
		// Example: in scene 4 the countdown starts at 160 seconds, and the same entry is shown
		// after the slash on screen.
		timeToCompleteLevel = timeToCompleteLevels[Application.loadedLevel];
		checkIt = false;
		counter =1;
		isTimeOver = false;
		isGamePaused = false;

		if(Application.loadedLevel == 3)
		{
			StartCoroutine("murderCase");
		}
		else if(Application.loadedLevel == 4)
		{
			StartCoroutine("kidnap");
		}
		else if(Application.loadedLevel == 5)
		{
			StartCoroutine("rober");
		}
		else if(Application.loadedLevel == 6)
		{
			StartCoroutine("blast");
		}
		else if(Application.loadedLevel == 7)
		{
			StartCoroutine("jailbreak");
		}

	}
	public static int counter =1;
	// Update is called once per frame
	void Update()
	{
		ray = cam.ScreenPointToRay(Input.mousePosition); //creates a ray from the camera to the position of the cursor on the screen
		if( Input.GetMouseButtonDown(0))
		{
			if (Physics.Raycast(ray, out hit))
			{
				if(hit.collider.gameObject == buttonPaused)
				{
					MoPubAds.showBanner();
					GetComponent<GameDialogs>().Dia_Paused(true);
					isGamePaused = true;
					// A time scale of 0 also stalls every WaitForSeconds in the intro and mission
					// coroutines until the scale is raised again.
					Time.timeScale = 0;
				}
				if(hit.collider.gameObject == startMision)
				{
						// Scene 3 runs its own start sequence, which also hides the red car;
						// scenes 4 to 7 share the other sequence.
						MissionDialog.SetActive(false);
					if(Application.loadedLevel == 3)
					{
						StartCoroutine("missionStart");
					}
					else if(Application.loadedLevel == 4)
					{
						StartCoroutine("missionStart2");
					}
					else if(Application.loadedLevel == 5)
					{
						StartCoroutine("missionStart2");
					}
					else if(Application.loadedLevel == 6)
					{
						StartCoroutine("missionStart2");
					}
					else if(Application.loadedLevel == 7)
					{
						StartCoroutine("missionStart2");
					}
				}
				if(hit.collider.tag == "digger")
				{
					diggerIcon.SetActive(false);
					destination.SetActive(true);
					pizzaboy.SetActive(true);
					controls.SetActive(true);
					GameObject.FindWithTag("MainCamera").SendMessageUpwards("SetTar3");
				}
			}
		}
		// Counting stops while paused; once the value drops below zero, the branch below fires.
		if(timeToCompleteLevel >= 0 && !isGamePaused)
		{
			timeToCompleteLevel -= Time.deltaTime;	
		}
		
		// isTimeOver latches, so the times-up dialog is requested once per scene even though the
		// timer stays negative afterwards.
		if(timeToCompleteLevel < 0 && !isTimeOver )
		{
			GameObject.FindWithTag("MainCamera").GetComponent<GameDialogs>().Dia_TimesUp();
			isTimeOver = true;
			Time.timeScale = 0;

		}
		// Casting to int truncates, so 159.7 seconds left of 160 shows as "159/160".
		timeTM.text = ((int)(timeToCompleteLevel)).ToString() +"/"+ timeToCompleteLevels[Application.loadedLevel].ToString();
	}
	IEnumerator missionStart()
	{
		// Cutscene order: the camera retargets and the two characters appear, and six seconds
		// later they vanish. Only then are the player's car components, the arrow and the parking
		// point switched on, so the player cannot drive before this last step.
		yield return new WaitForSeconds(0.5f);
		GameObject.FindWithTag("MainCamera").SendMessageUpwards("SetTar");
		boy1.SetActive(true);
		girl1.SetActive(true);
		yield return new WaitForSeconds (1);
		redCar.SetActive(false);
		MurderCase.SetActive(true);
		yield return new WaitForSeconds (6);
		dish.animation.Play();
		GameObject.FindWithTag("MainCamera").SendMessageUpwards("SetTar2");
		boy1.SetActive(false);
		girl1.SetActive(false);
		GameObject.FindWithTag("Player").GetComponent<Rotation>().enabled = true;
			GameObject.FindWithTag("Player").GetComponent<Detection2>().enabled = true;
			GameObject.FindWithTag("Player").GetComponent<CarController>().enabled = true;
		gamecontrol.SetActive(true);
		arrow.SetActive(true);
		parkingPoint.SetActive(true);
		
		
		
	}
	IEnumerator missionStart2()
	{
		yield return new WaitForSeconds(0.5f);
		GameObject.FindWithTag("MainCamera").SendMessageUpwards("SetTar");
		boy1.SetActive(true);
		girl1.SetActive(true);
		yield return new WaitForSeconds (1);
		MurderCase.SetActive(true);
		yield return new WaitForSeconds (6);
		dish.animation.Play();
		GameObject.FindWithTag("MainCamera").SendMessageUpwards("SetTar2");
		boy1.SetActive(false);
		girl1.SetActive(false);
		GameObject.FindWithTag("Player").GetComponent<Rotation>().enabled = true;
			GameObject.FindWithTag("Player").GetComponent<Detection2>().enabled = true;
			GameObject.FindWithTag("Player").GetComponent<CarController>().enabled = true;
		gamecontrol.SetActive(true);
		arrow.SetActive(true);
		parkingPoint.SetActive(true);
	}
	
	
	
	
	/// <summary>
	/// Intro for scene 3: plays the accident sound, swaps the static figure for the rigged one, and
	/// offers the mission dialog 0.2 + 1.5 + 0.2 + 3 = 4.9 seconds after start.
	/// </summary>
	IEnumerator murderCase()
	{
		yield return new WaitForSeconds(0.2f);
		soundaccident.SetActive(true);
		yield return new WaitForSeconds(1.5f);
		staticMan.animation.Play();
		yield return new WaitForSeconds(0.2f);
		staticMan.SetActive(false);
		RigMan.SetActive(true);
		yield return new WaitForSeconds(3f);
		MissionDialog.SetActive(true);
	}
	
	IEnumerator kidnap()
	{
		// Kidnap intro: after 5 seconds it shows the dialog and hides the kid.
		yield return new WaitForSeconds(5);
		MissionDialog.SetActive(true);
		kidboy.SetActive(false);
	}
	
	IEnumerator rober()
	{
		// Robber intro: after 10 seconds it shows the dialog and hides every robber in the array.
		yield return new WaitForSeconds(10);
		MissionDialog.SetActive(true);
		for (int i =0; i<robers.Length; i++) 
		{
			robers[i].SetActive(false);
		}
	}
	
	IEnumerator blast()
	{
		// Blast effects appear at 3 seconds and the dialog at 6 seconds.
		yield return new WaitForSeconds(3);
		for (int i =0; i<blasts.Length; i++) 
		{
			blasts[i].SetActive(true);
		}
		yield return new WaitForSeconds(3);
		MissionDialog.SetActive(true);
	}
	
	IEnumerator jailbreak()
	{
		// The jail van is visible from 2 to 3.2 seconds, the bar disappears when the van does, and
		// the dialog follows 0.1 seconds later.
		yield return new WaitForSeconds(2);
		jailvan.SetActive(true);
		yield return new WaitForSeconds(1.2f);
		jailvan.SetActive(false);
		bar.SetActive(false);
		yield return new WaitForSeconds(0.1f);
		MissionDialog.SetActive(true);
	}

	/// <summary>
	/// Shows the times-up dialog after t seconds of scaled time.
	/// </summary>
	IEnumerator Delay(float t)
	{
		yield return new WaitForSeconds(t);
		GameObject.FindWithTag("MainCamera").GetComponent<GameDialogs>().Dia_TimesUp();
	}
}
