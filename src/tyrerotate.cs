using UnityEngine;

public class tyrerotate : MonoBehaviour {

	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Turns 4 degrees per frame, so spin speed follows frame rate; the flag is shared by all
		// wheels.
		if( !CarController.apply_brakes )
		{
		transform.Rotate(4,0,0);
		}
	}
}
