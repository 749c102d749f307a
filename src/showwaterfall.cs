using UnityEngine;

public class showwaterfall : MonoBehaviour {
	
	public GameObject water,waterfall;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
	
	/// <summary>
	/// Needs a collider on this object for OnMouseDown to fire.
	/// </summary>
	void OnMouseDown()
	{
		
		
		waterfall.SetActive(true);
		
	}
}
