// Stand-in for the KTAlertView iOS alert plug-in: prints the alert instead of showing it.
using UnityEngine;

public class KTAlertView {
	public static readonly KTAlertView sharedInstance = new KTAlertView();

	public void ShowAlertViewCS(string title, string message, string cancel, string[] buttons, int tag)
	{
		Debug.Log("Alert " + tag + ": " + title + " - " + message + " [" + cancel + (buttons != null && buttons.Length > 0 ? ", " + string.Join(", ", buttons) : "") + "]");
	}
}
