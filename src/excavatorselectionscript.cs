/*
 * Runs the vehicle selection screen, where exnumber holds the shown vehicle, 1 or 2. Every frame
 * it stores exnumber as the "choice" preference and shows the matching model, bars and price.
 * Clicks on named colliders change the choice, load the next scene, or spend saved cash to unlock
 * vehicle 2. On Android, Escape loads the previous scene index.
 */
using UnityEngine;

public class excavatorselectionscript : MonoBehaviour {

	Ray ray;
	RaycastHit hit;
	/// <summary>
	/// Static flag read by shift.Start to tint the excavator: true after a left click, false after
	/// a right click.
	/// </summary>
	public static bool selection = false;
	int exnumber ;
	public TextMesh price,cash;
	public GameObject red,yellow;
	public GameObject buy;
	public GameObject cashdialog,Okbutton;
	public GameObject yelowbusbar,whitebusbar;
	AndroidJavaClass exitClass;
	AndroidJavaObject exitClassObject;
	public GameObject t;
	public Material mat1,mat2;
	public Material[] materials;
	bool isChanged;
	// Use this for initialization
	void Start () {
		selection = false;
		exnumber = 1;
		if(Application.platform == RuntimePlatform.Android)
		{
			// Android only: at start this creates the native exit dialog through an instance of a
			// Java class.
			exitClass = new AndroidJavaClass("com.unity.exitdialog.MainActivity");
			exitClassObject = exitClass.CallStatic<AndroidJavaObject>("instance");
			exitClassObject.Call("CreateExitDialog");
		}
		print(PlayerPrefs.GetInt("Cash"));
		cash.text = PlayerPrefs.GetInt("Cash").ToString() + "$";
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(Input.GetKeyUp(KeyCode.Escape) && Application.platform == RuntimePlatform.Android   )
		{
			
			Application.LoadLevel(Application.loadedLevel - 1);
			
		}
		// Needs materials to hold at least 45 entries; each press swaps mat1 and mat2.
		if(Input.GetKeyDown ("return") ){
			if ( isChanged )
			{
				materials[ 44 ] = mat1;
			}
			else
			{
				materials[44] = mat2;
			}
			isChanged = !isChanged;
		}
		// "choice" follows the vehicle shown; the levels keep exc[choice].
		PlayerPrefs.SetInt("choice",exnumber);
		Debug.Log("update");
		if(exnumber == 1)
		{
			buy.SetActive(false);
			yellow.SetActive(true);
			yelowbusbar.SetActive(true);
			whitebusbar.SetActive(false);
			red.SetActive(false);
			price.text = "0$";
		}
		else if(exnumber == 2 )
		{
			yellow.SetActive(false);
			yelowbusbar.SetActive(false);
			red.SetActive(true);
			whitebusbar.SetActive(true);
			price.text = "5000$";
			// The buy button is shown only while vehicle 2 is still locked, that is, while
			// redtruckstatus is 0.
			if( PlayerPrefs.GetInt("redtruckstatus") == 0)
			{
				buy.SetActive(true);
			}
		}
		
		ray = Camera.main.ScreenPointToRay(Input.mousePosition); //creates a ray from the camera to the position of the cursor on the screen
		if(Physics.Raycast(ray, out hit) && Input.GetMouseButtonDown(0))
		{
			Debug.Log(hit.collider.name);
			if(hit.collider.name == "left")
			{
				selection = true;
				Debug.Log("left click"+ selection);
				// Keeps exnumber at 2 or below; a right click likewise keeps it at 1 or above.
				if(exnumber < 2)
				{
					exnumber++;
				}
			}
			
			if(hit.collider.name == "right")
			{
				cashdialog.SetActive(false);
				selection = false;
				if(exnumber >1)
				{
					Debug.Log("right click"+ selection);
					exnumber--;
				}
			}
			
			if(hit.collider.name == "select")
			{
				Application.LoadLevel(Application.loadedLevel + 1);
			}
			if(hit.collider.name == "okbutton")
			{
				Debug.Log("clickitok");
				cashdialog.SetActive(false);
			}
			if(hit.collider.name == "buy")
			{
				if(exnumber == 2 && PlayerPrefs.GetInt("redtruckstatus") == 0)
				{
					// Example: 7000 cash drops to 2000 and unlocks the truck, while 4000 cash only
					// opens the cash dialog.
					if(PlayerPrefs.GetInt("Cash") >= 5000)
					{
						PlayerPrefs.SetInt("redtruckstatus",1);
						PlayerPrefs.SetInt("Cash",PlayerPrefs.GetInt("Cash") - 5000);
						cash.text = PlayerPrefs.GetInt("Cash").ToString() + "$";
					}
					else
					{
						cashdialog.SetActive(true);
					}
				
				}
			}
		}
	}
}
