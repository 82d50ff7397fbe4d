/*
 * Writes an object as XML to a file under the sandbox root and reads it back, using
 * GameDefine.Encode both ways. Save can skip a file that already exists. Load starts from
 * defaultData and keeps it when the file is missing or its XML cannot be deserialized.
 */
using System.IO;
using System.Xml.Serialization;

/// <summary>
/// データをXMLでファイルに保存・読み込みするクラス.
/// </summary>
public class SerializeHelper
{
	/// <summary>
	/// データをXMLで保存する overwriteがfalseなら既存のファイルは上書きしない
	/// </summary>
	public static void Save<T>(T data, string fileName, bool overwrite)
	{
		if(!overwrite && FileManager.Exists(fileName))
		{
			return;
		}

		var serializer = new XmlSerializer(typeof(T));
		using(var writer = new StreamWriter(FileManager.GetSandboxRootPath() + fileName, false, GameDefine.Encode))
		{
			serializer.Serialize(writer, data);
		}
	}

	/// <summary>
	/// XMLからデータを読み込む ファイルが無い・読めない場合はdefaultDataを返す
	/// </summary>
	public static void Load<T>(out T data, string fileName, T defaultData)
	{
		data = defaultData;
		if(!FileManager.Exists(fileName))
		{
			return;
		}

		var serializer = new XmlSerializer(typeof(T));
		using(var reader = new StreamReader(new MemoryStream(FileManager.LoadFromFolder(fileName)), GameDefine.Encode))
		{
			try
			{
				// XmlSerializer reports malformed XML as InvalidOperationException, so a damaged
				// file falls back to defaultData; reading the file itself happens outside this
				// try.
				data = (T)serializer.Deserialize(reader);
			}
			catch(System.InvalidOperationException)
			{
				data = defaultData;
			}
		}
	}
}
