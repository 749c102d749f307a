using UnityEngine;

public class CarController : MonoBehaviour {
	public static bool apply_brakes;
	public float speed = 5;

	// Static, so it is reset here like TimeController's flags.
	void Start () 
	{
		Default();
	}
	
	// Update is called once per frame
	void Update () 
	{
		if( !apply_brakes )
		{
			rigidbody.velocity = transform.forward * Input.GetAxis("Vertical") * speed;
		}
	}
	public void ApplyBreaks()
	{
		rigidbody.velocity = Vector3.zero;
		apply_brakes = true;
	}
	public void Default()
	{
		rigidbody.velocity = Vector3.zero;
		apply_brakes = false;
	}
}
