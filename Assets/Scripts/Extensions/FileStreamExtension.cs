/*
 * Copies a FileStream from its current position to its end into a MemoryStream in 8192-byte
 * chunks, then forces a garbage collection.
 */
using UnityEngine;
using System.IO;

public static class FileStreamExtension {
	public static void CopyTo (this FileStream fs, MemoryStream ms)
	{
		if (fs == null) {
			throw new System.ArgumentNullException();
		}

		if (ms == null) {
			ms = new MemoryStream();
		}

		const int size = 8192;

		byte[] b  = new byte[size];
		int readSize = 0;

		while(0 < (readSize = fs.Read(b, 0, size) ))
		{
			// Only readSize bytes are written, so a short final chunk copies just the bytes
			// actually read.
			ms.Write(b, 0, readSize);
		}
	
		System.GC.Collect();
	}
}
