using UnityEngine;

/// <summary>
///      Utilize Unity Remote (http://unity3d.com/unity/faq/unity-remote)
///      
///      Device Test:
///          In the Player Settings for Android, be sure "Internet Access" is set to "Required". 
///          If you forget this your application will compile, but fail to connect to Google Analytics on your device.
///          This is because there are no specific Manifest ACL entries, and all network access is blocked by the Android OS.
///
///      This script is a sample of using the GA code. It has a very basic lifecycle management system that can 
///      be used as a reference for the other functionality.  If you are using this anywhere, make sure you've added a GA specific gameObject
///      to your scene and assigned the settings via the unity graphical editor
/// </summary>


public class GoogleAnalyticsTracking : MonoBehaviour
{

	/// <summary>
	/// Unity does not serialize static fields, so this must be assigned in code before Start.
	/// </summary>
	[SerializeField] public static GoogleAnalyticsV4 googleAnalytics;


	private void Awake()
	{
		googleAnalytics = FindObjectOfType<GoogleAnalyticsV4>();
	}


	// Use this for initialization
	private void Start()
	{
		// The session begins when this component starts.
		googleAnalytics.StartSession();
	}


	public static void LogScreen(string name)
	{
		googleAnalytics.LogScreen(name);
	}


	public static void LogEvent(string name)
	{
		googleAnalytics.LogScreen(name);
	}


	private void Update()
	{
	}
}
