/*
 * Applies app-wide settings on Awake: a 60 fps target, single touch, and an object that survives
 * scene loads. It also initialises PluginRoot at startup and calls PluginRoot.Quit on exit. The
 * statics describe a 720x1280 native screen at 100 pixels per meter, which gives the 7.2 by 12.8
 * meter values and the 0.01 inverse.
 */
using UnityEngine;

public class ApplicationManager : AbstractManager<ApplicationManager> {

	#region static
	
	public const int FPS = 60;
	
	public static float NativeScreenWidth = 720.0f;
	
	public static float NativeScreenHeight = 1280.0f;
	
	public static float ScreenWidthPerMeter = 7.20f;
	
	public static float ScreenHeightPerMeter = 12.80f;
	
	public static float PixelPerMeter = 100.0f;
	
	public static float InversePixelPerMeter = 0.01f;
	
	public static string RuntimePlatformName()
	{
		if( Application.platform == RuntimePlatform.IPhonePlayer )
		{
			return "iOS/";
		}
		return "Android/";
	}
	
	#endregion
	
	private void Awake()
	{
		Application.targetFrameRate = FPS;
		Input.multiTouchEnabled = false;
		
		DontDestroyOnLoad( this.gameObject );
		PluginRoot.Init(); 
	}
	
	void Update()
	{
		if( Input.GetKey( KeyCode.H ) )
		{
			Application.targetFrameRate = FPS;
		}
		if( Input.GetKey( KeyCode.I ) )
		{
			Application.targetFrameRate = 30;
		}
	}
	
	private void OnApplicationQuit()
	{
		PluginRoot.Quit();
	}
}
