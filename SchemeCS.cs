/*
 * Gives static scheme checks that return 1 for success and 0 otherwise; only
 * SchemeCheckSingleDirect does work, asking the Java PackageChecker class, with the activity
 * PluginRoot.Init stored, whether the given string passes.
 */
using UnityEngine;


public class SchemeCS  {
    public static AndroidJavaClass m_plugin;
	public static int SchemeInit(){
        return 0;
	}
	
	public static void SchemeQuit(){
	}
	
	public static int SchemeLoad( ref XString str ){
		return 0;
	}
	
	public static int SchemeCheck(){
        return 0;
    }
	public static int SchemeCheckSingle( ref XString str ){
        return 0;
    }
    public static int SchemeCheckSingleDirect(string str)
    {
        // The static field still holds the disposed object after this block ends.
        using (m_plugin = new AndroidJavaClass("jp.intense.joe.PackageChecker"))
        {
            if (m_plugin.CallStatic<bool>("PackageCheckSingle",
                                          PluginRoot.GetUnityActivity(),
                                          str))
            {
                return 1;
            }
        }
        return 0;
    }
}
