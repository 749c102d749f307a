using UnityEngine;

public class Rotation : MonoBehaviour {
	public float speed = 60;

	// Update is called once per frame
	void Update () 
	{
		transform.Rotate(0,Input.GetAxis("Horizontal")*speed*Time.deltaTime,0);
	}
}
