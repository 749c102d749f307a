/*
 * Scales coordinates from an 800 by 480 reference layout to the current screen; for example,
 * percX(400) on a 1280-pixel-wide screen gives 640. getX and getY compute the same values.
 */
using UnityEngine;

public class Utils  {
	
	public Utils()
	{
		
	}
	
	
	public static float percX(float valX)
	{
		float pVal =  valX/800*100;
		return pVal/100 * Screen.width;
	}
	
	public static float percY(float valY)
	{
		float pVal=  valY/480*100;
		return pVal/100 * Screen.height;
	}
	
	public static float getX(float valX)
	{
		float pVal = valX/800*100;
		return pVal/100*Screen.width;
		
	}
	public static float getY(float valY)
	{
		float pVal = valY/480*100;
		return pVal/100*Screen.height;
		
	}
	
	
	public  bool isBackKeyPressed()
	{
		return Input.GetKeyDown(KeyCode.Escape);
	}
}
