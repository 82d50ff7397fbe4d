/*
 * Asks a native scheme check whether the app with a bundle ID is installed. Android and iOS use
 * different SchemeCS entry points, and on both a result of 1 means installed. Every other platform
 * returns false.
 */
using UnityEngine;

/// <summary>
/// 指定されたアプリがインストールされているかを調べるクラス.
/// </summary>
public static class BundleIDChecker {
	/// <summary>
	/// アプリがインストールされているかどうか.
	/// </summary>
	/// <param name="bundleId">調べるアプリのバンドルID.</param>
	/// <returns>インストールされていればtrue.</returns>
	public static bool CheckScheme(string bundleId) {
		if (Application.platform == RuntimePlatform.Android) {
			return SchemeCS.SchemeCheckSingleDirect(bundleId) == 1;
		}
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			// On iOS the ID is wrapped in an XString and passed by reference.
			var xstring = new XString(bundleId);
			return SchemeCS.SchemeCheckSingle(ref xstring) == 1;
		}
		return false;
	}
}
