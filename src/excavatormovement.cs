/*
 * Drives the excavator's digging cycle. Each click on the joystick sprite starts a swing that
 * turns the body out and back, plays the dig animation and counts one pick. After the animation's
 * length the joystick resets. Once the count reaches this scene's required picks, the camera and
 * control pass to the dumper; otherwise a refill prompt appears.
 */
using UnityEngine;
using System.Collections;

public class excavatormovement : MonoBehaviour {
	public GameObject dumperArrow;
	private bool status;
	/// <summary>
	/// Required picks per scene index, copied into howManyTimesPick in Start; scenes 0 to 2 map to
	/// 0.
	/// </summary>
	int[] pictimeCal = { 0, 0, 0, 1, 1, 1, 1, 1,1,1,1,1,1,1,1,1,1,1};
	
	bool isjoystickup;
	
	// Use this for initialization
	float yamount =0;

	RaycastHit hit,hit2;
	public Camera hcamera;
	Ray ray;
	public GameObject excavatorinsand;
	public GameObject sandindumper;
	public GameObject excavatorbody;
	public GameObject joystick;
	public GameObject sandpar;
	public Sprite joyForward;
	public Sprite joyReverse;
	public GameObject fillAgainTextMesh;
	Vector3 fillAgainTextMeshPos;
	public int howManyTimesPick;
	int Counter;
	bool dumped;

	bool isJoyStickPressed ;
	void Start () 
	{
		if(sandpar)
		{
			sandpar.SetActive(false);
		}
		howManyTimesPick = pictimeCal[Application.loadedLevel];
		fillAgainTextMeshPos = fillAgainTextMesh.transform.localPosition;
		yamount = 0;
		isjoystickup = true;
		dumped = false;
		
	}
	// Update is called once per frame
	void Update () 
	{
		// yamount rises by 0.005 per frame and is also the number of degrees turned that frame, so
		// the outward swing lasts about 139 frames before status turns false.
		if(status && yamount <= 0.7f)
		{
			excavatorinsand.SetActive(true);
			yamount += 0.005f;		
			if(yamount > 0.69f)
			{

				// From the second pick on, each completed swing raises the dumper's sand height by
				// 0.5 once; the dumped flag stops it from being added again.
				if(Counter >= 2 && !dumped)
				{
					sandindumper.transform.localScale = new Vector3(sandindumper.transform.localScale.x,sandindumper.transform.localScale.y + 0.5f,sandindumper.transform.localScale.z);
					dumped = true;
				}
				print(yamount );
				status = false;
				excavatorinsand.SetActive(false);
				sandindumper.SetActive(true);
			}
			excavatorbody.transform.Rotate(0,yamount,0);
		}
		// Return swing: turns the body back by the shrinking yamount each frame until yamount goes
		// below zero.
		if(!status)
		{
			if(yamount >= 0)
			{
				yamount -= 0.005f;
				excavatorbody.transform.Rotate(0,-yamount,0);
			}
		}
		ray = hcamera.ScreenPointToRay(Input.mousePosition); //creates a ray from the camera to the position of the cursor on the screen
		if(Physics.Raycast(ray, out hit) && Input.GetMouseButtonDown(0))
		{
			if(hit.collider.gameObject == joystick && !isJoyStickPressed)
			{
				fillAgainTextMesh.transform.localPosition = fillAgainTextMeshPos;
				fillAgainTextMesh.SetActive(false);
				print("new "+hit.collider.gameObject.name);
				status = !status;
				hit.collider.gameObject.GetComponent<SpriteRenderer>().sprite = joyReverse;
				isjoystickup = !isjoystickup;
				// Blocks further presses until SwitchVehicle runs after the animation's length.
				isJoyStickPressed = true;
				animation.Play("Take 001");
				Counter ++;
				StartCoroutine("SwitchVehicle",animation["Take 001"].length);
			}
		}
	}
	IEnumerator SwitchVehicle(float t)
	{
		yield return new WaitForSeconds(t);
		isJoyStickPressed = false;
		joystick.GetComponent<SpriteRenderer>().sprite = joyForward;
		// Equality test: the handoff happens only when the count hits the required number exactly.
		if(Counter == howManyTimesPick)
		{
			dumperArrow.SetActive(true);
			joystick.SetActive(false);
			GameObject.FindWithTag("MainCamera").SendMessageUpwards("ChangeTarget");
			GameObject.FindWithTag("MainCamera").GetComponent<VehicleController>().ChangeCar();
			print("Car Change");
			dumped = true;
		}
		else
		{
			fillAgainTextMesh.SetActive(true);
			dumped = false;
		}
	}
}
