/*
 * Shared constants: 10 stages and 11 stories, plus the package names, store IDs and download links
 * for a companion app on Android and iOS. UTF-8 is the text encoding used for mail. Nothing here
 * is computed, so changing a value changes it for every caller that reads it.
 */
using System.Text;

using System.Xml.Serialization;

using System.Security.Cryptography;


using UnityEngine;

public static class GameDefine
{
	///<summary>ステージ最大数</summary>
	public const int MaxStageCount = 10;
	///<summary>ストーリー最大数</summary>
	public const int MaxStoryCount = 11;

	
	/// <summary>
	/// アニマルアパート(アンドロイド用)リンク名
	/// </summary>
	public const string LinkAppliAndroidName = "com.example.linkedapp";
	
	/// <summary>
	/// アニマルアパート(アイフォーン用)リンク名
	/// </summary>
	public const string LinkAppliIphoneName = "com.example.linkedapp.ios";
	
	/// <summary>
	/// アニマルアパート(アンドロイド用)リンクID
	/// </summary>
	public const string LinkAppliAndroidID = "com.example.linkedapp";
	
	/// <summary>
	/// アニマルアパート(アイフォーン用)リンクID
	/// </summary>
	public const string LinkAppliIphoneID = "000000000";
	/// <summary>
	/// アニマルアパート(アンドロイド用)表示用DL用リンクURL
	/// </summary>
	public const string LinkAppliAndroidDownloadURL = "https://play.google.com/store/apps/details?id=com.example.linkedapp";
	
	/// <summary>
	/// アニマルアパート(アイフォーン用)ダウンロード用リンクURL
	/// </summary>
	public const string LinkAppliIPhoneDownloadURL = "https://itunes.apple.com/us/app/linked-app/id000000000?l=ja&ls=1&mt=8";
	
	/// <summary>メール文字コード</summary>
	public static readonly System.Text.Encoding Encode = System.Text.Encoding.UTF8;
}
