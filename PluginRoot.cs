using UnityEngine;

public class PluginRoot : MonoBehaviour {
	public static AndroidJavaClass m_unityClass;
	public static AndroidJavaObject m_unityActivity;

	public static void Init()
	{
#if UNITY_ANDROID
		if (Application.platform == RuntimePlatform.Android)
		{
			m_unityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			m_unityActivity = m_unityClass.GetStatic<AndroidJavaObject>("currentActivity");
		}
#endif
	}
	public static void Quit()
	{
		if (m_unityClass != null)
		{
			m_unityClass.Dispose();
			m_unityClass = null;
		}
		if (m_unityActivity != null)
		{
			m_unityActivity.Dispose();
			m_unityActivity = null;
		}
	}
	public static AndroidJavaObject GetUnityClass()
	{
		return m_unityClass;
	}
	public static AndroidJavaObject GetUnityActivity()
	{
		return m_unityActivity;
	}
}
