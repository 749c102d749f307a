using UnityEngine;

public class VehicleController : MonoBehaviour {
	public GameObject excavator1;
	public GameObject excavator2,dumper;
	public GameObject[]exc;

	// Use this for initialization
	void Start () 
	{
		ActiveExc ();
		GetComponent<AudioListener> ().enabled = true;
		
	}
	
	/// <summary>
	/// Keeps only the exc entry at index "choice" active; an out-of-range choice hides them all.
	/// </summary>
	public void ActiveExc()
	{
		
		for (int i =0; i< exc.Length; i++) 
		{
			if(i != PlayerPrefs.GetInt("choice"))
			{
				exc[i].SetActive(false);
			}
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}
	
	/// <summary>
	/// Hands control from the chosen excavator to the dumper; the dumper must be non-kinematic
	/// before CarController drives it.
	/// </summary>
	public void ChangeCar()
	{
		for (int i =0; i< exc.Length; i++) 
		{
			if(i == PlayerPrefs.GetInt("choice"))
			{
				exc[i].GetComponent<CarController>().enabled = false;
				exc[i].GetComponent<Rotation>().enabled = false;
			}
		}
		
		dumper.rigidbody.isKinematic = false;
		dumper.GetComponent<CarController>().enabled = true;
		dumper.GetComponent<CarController>().Default();
		dumper.GetComponent<Rotation>().enabled = true;
	}
	/// <summary>
	/// The argument is unused; both vehicles get the message.
	/// </summary>
	public void ApplyBreaks(bool a)
	{
		excavator1.SendMessage("ApplyBreaks");
		dumper.SendMessage("ApplyBreaks");
	}
}
