/*
 * Static helpers for reading and deleting files, and for finding the per-platform folders they
 * live in. Resource loads copy out the text or bytes and unload the TextAsset before returning,
 * and return null when nothing is found. Folder reads, existence checks and deletes append a
 * caller-given relative name to GetSandboxRootPath or GetCachePath. Both of those end in "/", so
 * names should not begin with one. In the editor, both folders are created on first use inside a
 * Save folder next to Assets.
 */
using System.Linq;
using System.Collections.Generic;

using UnityEngine;

using System.IO;

public class FileManager
{
	/// <summary>
	/// ファイル群 Resourcesフォルダから データの取り出し
	/// </summary>
	public static StringReader LoadTextFromResources( string filePath )
	{
		TextAsset tex = Resources.Load( filePath, typeof( TextAsset ) ) as TextAsset;

		if( tex == null )
		{
			return null;
		}

		// The reader wraps a string that has already been read, so it stays usable after the asset
		// is unloaded below.
		StringReader reader = new StringReader( tex.text );

		Resources.UnloadAsset( tex );
		tex = null;

		return reader;
	}
	
	/// <summary>
	/// ファイル群 Resourcesフォルダから データの取り出し
	/// </summary>
	public static byte[] LoadFromResources( string filePath )
	{
		TextAsset tex = Resources.Load( filePath, typeof( TextAsset ) ) as TextAsset;

		if( tex == null )
		{
			return null;
		}

		// The bytes are cloned before the unload, so the returned array does not depend on the
		// asset.
		byte[] bytes = tex.bytes.Clone() as byte[];

		Resources.UnloadAsset( tex );
		tex = null;

		return bytes;
	}
	
	/// <summary>
	/// ファイルの存在確認あれば値を返す
	/// </summary>
	public static byte[] LoadFromFolder( string filePath )
	{
		string path = GetSandboxRootPath() + filePath;
		// Unlike the resource loads, this throws FileNotFoundException with the full path instead
		// of returning null.
		if( !File.Exists( path ) )
		{
			throw new FileNotFoundException( path );
		}
		
		FileStream fileStream = new FileStream( path, FileMode.Open );		
		MemoryStream outStream = new MemoryStream();
		// The whole file is read into memory.
		fileStream.CopyTo( outStream );
		
		byte[] bytes = outStream.ToArray();
		
		outStream.Dispose();
		fileStream.Dispose();
		
		return bytes;
	}

	/// <summary>
	/// SandBox以下のパスを自動で判定しながら返す
	/// </summary>
	public static string GetSandboxRootPath()
	{
		//アクセス先のドライブ名
		string rootPath = string.Empty;
		
		switch( Application.platform )
		{
		case RuntimePlatform.IPhonePlayer:
			rootPath =  Application.persistentDataPath + "/";
			break;
				
		case RuntimePlatform.Android:
			rootPath = Application.persistentDataPath + "/";
			break;
			
		case RuntimePlatform.OSXEditor:
		case RuntimePlatform.WindowsEditor:
			rootPath = Application.dataPath + "/../Save/";
			if( !Directory.Exists( rootPath )  )
			{
				Directory.CreateDirectory( rootPath );
			}
			break;
			
		default:
			rootPath = Application.dataPath + "/";
				break;
		}
		
		return rootPath;
	}
	
	/// <summary>
	/// キャッシュ領域のパスを返す
	/// </summary>
	public static string GetCachePath()
	{
		//アクセス先のドライブ名
		string rootPath = string.Empty;
		
		switch( Application.platform )
		{
		case RuntimePlatform.IPhonePlayer:
			rootPath =  Application.temporaryCachePath + "/";
			break;
				
		// Android uses the same persistentDataPath as the save root, so cache and save files share
		// one folder there; iOS uses the temporary cache folder.
		case RuntimePlatform.Android:
			rootPath = Application.persistentDataPath + "/";
			break;
			
		case RuntimePlatform.OSXEditor:
		case RuntimePlatform.WindowsEditor:
			rootPath = Application.dataPath + "/../Save/Cache/";
			if( !Directory.Exists( rootPath ) )
			{
				Directory.CreateDirectory( rootPath );
			}
			break;
			
		default:
			rootPath = Application.dataPath + "/";
			break;
		}
		
		return rootPath;
	}

	/// <summary>
	/// StreamingAssets以下のパスを自動で判定しながら返す
	/// </summary>
	public static string GetStreamingPath()
	{
		//アクセス先のドライブ名
		string rootPath = string.Empty;
		
		switch( Application.platform )
		{
		case RuntimePlatform.IPhonePlayer:
			rootPath =  "file://" + Application.streamingAssetsPath + "/iOS/";
			break;
				
		case RuntimePlatform.Android:
			rootPath = Application.streamingAssetsPath + "/Android/";
			break;
			
		case RuntimePlatform.OSXEditor:
		case RuntimePlatform.WindowsEditor:
			rootPath = "file://" + Application.streamingAssetsPath + "/Android/";	
			break;
			
		default:
			rootPath = Application.dataPath + "/";
			break;
		}
		
		return rootPath;
	}

	/// <summary>
	/// ファイルの存在確認
	/// </summary>
	public static bool Exists( string fileName )
	{
		string path = GetSandboxRootPath() + fileName;
		return File.Exists( path );
 	}
	/// <summary>
	/// ファイルの存在確認
	/// </summary>
	public static bool ExistsCache( string fileName )
	{
		string path = GetCachePath() + fileName;
		return File.Exists( path );
	}

	/// <summary>
	/// ファイルの削除
	/// </summary>
	public static void Delete( string fileName )
	{
		string path = GetSandboxRootPath() + fileName;
		// A missing file is skipped without error.
		if( File.Exists( path ) )
		{
			File.Delete( path );
		}
	}
	public static void DeleteCache( string fileName )
	{
		string path = GetCachePath() + fileName;
		if( File.Exists( path ) )
		{
			File.Delete( path );
		}
	}
}
