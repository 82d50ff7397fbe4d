/*
 * Loads a KEY=/VALUE= text table from Resources/Languages into a hashtable once on Awake, and
 * serves lookups from it. Awake replaces the system language with Japanese, so the Japanese table
 * is the only one read.
 */
using UnityEngine;

public class LocalizedTextManager :  AbstractManager<LocalizedTextManager> {
	
	private const string KeyCode = "KEY=";
	
	private const string ValueCode = "VALUE=";
	
	private System.Collections.Hashtable mLocalizedTable;
	
	protected void Awake()
	{
		SystemLanguage language = Application.systemLanguage;
		//test
		language = SystemLanguage.Japanese;
		mLocalizedTable = new System.Collections.Hashtable();
		LoadLanguage( language );
	}
	
	private void LoadLanguage( SystemLanguage language )
	{
		string key = "Languages/" + language.ToString();
		
		TextAsset asset = Resources.Load( key, typeof( TextAsset ) ) as TextAsset;
		
		if( asset == null )
		{
			return;
		}
		
		System.IO.StringReader reader = new System.IO.StringReader( asset.text );
		
		string tempKey = null;
		string tempValue = null;
		string line = null;
		
		int keyCode = KeyCode.Length;
		int valueCode = ValueCode.Length;
		
		while( ( line = reader.ReadLine() ) != null )
		{
			// A pair is stored once both parts have been seen, in either order, and both are then
			// cleared. A second KEY before any VALUE replaces the pending key, and lines of any
			// other form are ignored.
			if( line.StartsWith( KeyCode ) )
			{
				tempKey = line.Substring( keyCode, line.Length - keyCode );
			}
			else if( line.StartsWith( ValueCode ) )
			{
				tempValue = line.Substring( valueCode, line.Length - valueCode );
				//改行する
				tempValue = tempValue.Replace("<br>", "\n");
			}
			
			if( tempKey != null && tempValue != null )
			{
				// A duplicate key keeps its first value.
				if( !mLocalizedTable.ContainsKey( tempKey ) )
				{
					mLocalizedTable.Add( tempKey, tempValue );	
				}
				
				tempValue = null;
				tempKey = null;
			}
		}
		
		reader.Close();
		
		Resources.UnloadAsset( asset );
	}
	
	public string GetText( string key )
	{
		if( mLocalizedTable.ContainsKey( key ) )
		{
			return (string)mLocalizedTable[ key ];
		}
		// A missing key, or a missing language file, gives an empty string rather than null.
		return string.Empty;
	}
	
	public static string GetLocalizedText( string key )
	{
		return GetInstance().GetText( key );
	}
}
