/*
 * Fails the level when this object touches a collider tagged ground: after 0.5 seconds it freezes
 * time and asks the main camera's GameDialogs for the failed dialog.
 */
using UnityEngine;
using System.Collections;

public class woodcol : MonoBehaviour {
	Camera cam;
	bool b;
	// Use this for initialization
	void Start () 
	{
		cam = GameObject.FindWithTag ("MainCamera").camera;
		b = false;
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
	void OnCollisionEnter( Collision col )
	{
		
		if( col.collider.tag == "ground" )
		{
			StartCoroutine("levelFailed");
		}
	}
	IEnumerator levelFailed()
	{
		yield return new WaitForSeconds(0.5f);
		Time.timeScale = 0;
		print("level failed");
		cam.GetComponent<GameDialogs>().Dia_Failed();
	}
}
