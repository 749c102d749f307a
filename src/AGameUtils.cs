/*
 * Opens the store search or the feedback mail through Application.OpenURL, reading both addresses
 * from public static fields.
 */
using UnityEngine;

public class AGameUtils {
	public static string moreAppsUrl = "market://search?q=excavator";
	public static string feedbackMail = "mailto:feedback@example.com?subject=Feedback";

	public static void moreAppsLink()
	{
		Application.OpenURL(moreAppsUrl);
	}
	public static void SendFeedbackMail()
	{
		Application.OpenURL(feedbackMail);
	}
}
