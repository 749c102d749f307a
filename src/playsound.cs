using UnityEngine;

public class playsound : MonoBehaviour {

	// Use this for initialization
	void Start () {
		transform.audio.Play();
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
}
