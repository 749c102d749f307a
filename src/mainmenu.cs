/*
 * Runs the main menu. It loads and shows ads, opens the exit dialog on Escape, and maps clicks on
 * named colliders or referenced objects to play, more apps, feedback and quit.
 */
using UnityEngine;
using System.Collections;


public class mainmenu : MonoBehaviour {
	Ray ray;
	RaycastHit hit;
	public GameObject dialogexit;
	public GameObject fb,exit,play,moreapps;
	public GameObject yes,no;
	AndroidJavaClass exitClass;
	AndroidJavaObject exitClassObject;
	public static bool IsBack;
	public static bool ads =false;
	
	void Awake()
	{
		// Awake initializes the banner and preloads both interstitials, so they are ready before
		// Start and Update try to show them.
		MoPubAds.initBanner( MoPubAds._bannerAdUnitId,MoPubAdPosition.BOTTOM_CENTER );
		MoPubAds.loadAd( MoPubAds._interstitialOnGpEndId );
		MoPubAds.loadAd( MoPubAds._interstitialOnExit );
	
	}
	
	void Start()
	{
		MoPubAds.showBanner();
		// IsBack is static and is set by the play button, so it survives leaving the menu; on
		// later visits to the menu the end-of-game interstitial is shown.
		if( IsBack )
		{
			MoPubAds.showAd(MoPubAds._interstitialOnGpEndId);
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(Input.GetKeyUp(KeyCode.Escape)   )
		{
			MoPubAds.showAd(MoPubAds._interstitialOnExit);
			dialogexit.SetActive(true);
			fb.SetActive(false);
			play.SetActive(false);
			moreapps.SetActive(false);
		}
		ray = Camera.main.ScreenPointToRay(Input.mousePosition); //creates a ray from the camera to the position of the cursor on the screen
		if(Physics.Raycast(ray, out hit) && Input.GetMouseButtonDown(0))
		{
			Debug.Log(hit.collider.name);
			if(hit.collider.name == "play")
			{
				IsBack = true;
				Application.LoadLevel(2);
			}
			if(hit.collider.name == "moreapps" || hit.collider.gameObject == moreapps)
			{
              AGameUtils.moreAppsLink();
			}
			if(hit.collider.name == "feedback" )
			{
				AGameUtils.SendFeedbackMail();

			}
			if(hit.collider.gameObject == yes)
			{
				Application.Quit();
			}
			if(hit.collider.gameObject == no)
			{
				print("quit");
				// Undoes the Escape branch by hiding the exit dialog and restoring the buttons it
				// hid.
				dialogexit.SetActive(false);
				fb.SetActive(true);
				play.SetActive(true);
				moreapps.SetActive(true);
			}
		}
		
	}
	
	IEnumerator changecolor(GameObject gob)
	{
		yield return new WaitForSeconds (0.2f);
		gob.GetComponent<SpriteRenderer> ().color = Color.white;
	}
}
