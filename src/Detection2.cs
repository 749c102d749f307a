/*
 * When its vehicle enters a trigger, the parking point brakes it and swaps the arrow for the
 * digger icon, while the destination completes the level and stops time.
 */
using UnityEngine;

public class Detection2 : MonoBehaviour {
	TimeController tc;

	void Start () 
	{
		tc = GameObject.FindWithTag("MainCamera").GetComponent<TimeController>();
	}
	void OnTriggerEnter( Collider other )
	{
		if(other.gameObject == tc.parkingPoint)
		{
			tc.GetComponent<VehicleController>().ApplyBreaks(true);
			tc.arrow.SetActive(false);
			tc.parkingPoint.SetActive(false);
			tc.diggerIcon.SetActive(true);
		}
		if(other.gameObject == tc.destination)
		{
			TimeController.levelCompl = true;
			Time.timeScale = 0;
			tc.GetComponent<GameDialogs>().Dia_LevelComplete();
		}
	}
}
