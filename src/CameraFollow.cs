/*
 * Keeps the camera at offset from whichever transform is the target. The four parameterless
 * methods, each reachable by SendMessage, switch that target.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour {
	public Transform target,player,missionScene,digger,dumper;
	public Vector3 offset;

	void SetTar()
	{
		target = missionScene;
	}
	void SetTar2()
	{
		target = player;
	}
	void SetTar3()
	{
		target = digger;
	}
	void ChangeTarget()
	{
		target = dumper;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(target)
		{
			transform.position = target.position + offset;
		}
	}
}
