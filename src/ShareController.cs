/*
 * Keeps the first awakened instance as a static shared instance. ShowView passes this object's
 * name and the message to native iOS code, and does nothing on other platforms.
 */
using UnityEngine;
using System.Runtime.InteropServices;

public class ShareController : MonoBehaviour
{	
	/// <summary>
	/// "__Internal" binds to native code linked statically into the iOS build, so the call is made
	/// only on the iPhone player.
	/// </summary>
	[DllImport("__Internal")]
	private static extern void showShareView(string gameobjectName, string message);
	
	private static ShareController sharedInstance;
	
	// Use this for initialization
	private void Awake()
	{
		if(sharedInstance == null)
		{
			sharedInstance = this;
		}
	}
	
	// Use this for initialization
	private void Start()
	{
	}
	
	public static ShareController SharedController()
	{
		return sharedInstance;
	}
	
	public void ShowView(string message)
	{
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			showShareView(gameObject.name, message);
		}
	}
}
