using UnityEngine;

public class rotationexcavator : MonoBehaviour {
	public Texture trexdifuse1;
	public Texture t2;
	
	// Use this for initialization
	void Start () 
	{
	
	}
	void Changemat()
	{
	}
	// Update is called once per frame
	void Update () 
	{
		// 18 degrees per second, one full turn every 20 seconds.
		transform.Rotate(0,18*Time.deltaTime,0);
	}
}
