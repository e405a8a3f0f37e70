/*
 * Serializes data to bytes and stores them in a new EmbeddedPart named fileName. Before storing,
 * it XORs the first 32 bytes with a 16-byte key taken from the GUID that forms the file name
 * without its extension.
 */
using System;
using System.IO;

internal sealed class EncryptedFileWriter
{
	public static EmbeddedPart SaveEncrypted(CmapTableData data, string fileName)
	{
		byte[] array = null;
		MemoryStream memoryStream = new MemoryStream();
		try
		{
			// The bytes are read from the memory stream before it is disposed in the finally
			// block.
			data.Save(memoryStream, true, false);
			byte[] array2 = StreamHelper.ReadStreamBytes(memoryStream, false);
			array = array2;
		}
		finally
		{
			((IDisposable)memoryStream).Dispose();
		}
		return CreatePart(array, fileName);
	}

	private static EmbeddedPart CreatePart(byte[] data, string fileName)
	{
		byte[] buffer = XorWithKey(data, fileName);
		EmbeddedPart obj = new EmbeddedPart(fileName, StringPool.Lookup(-187841249));
		obj.GetStream().Write(buffer, 0, buffer.Length);
		return obj;
	}

	/// <summary>
	/// Changes the array in place and returns it. The data must hold at least 32 bytes. The key is
	/// applied in reverse order, twice over: i=0 uses key[15], i=15 uses key[0], and i=16 uses
	/// key[15] again.
	/// </summary>
	private static byte[] XorWithKey(byte[] data, string fileName)
	{
		byte[] array = GetKey(fileName);
		for (int i = 0; i < 32; i++)
		{
			int num = array.Length - i % array.Length - 1;
			data[i] ^= array[num];
		}
		return data;
	}

	private static byte[] GetKey(string fileName)
	{
		string fileNameWithoutExtension = Path.GetFileNameWithoutExtension(fileName);
		// Throws when the name without its extension does not parse as a GUID.
		Guid guid = new Guid(fileNameWithoutExtension);
		string text = guid.ToString(StringPool.Lookup(-187809244));
		byte[] array = new byte[16];
		for (int i = 0; i < array.Length; i++)
		{
			// Reads the GUID text as 16 two-character hex pairs, taken from the start of the text.
			array[i] = (byte)StringConverter.ParseHexInt(text.Substring(i * 2, 2));
		}
		return array;
	}
}
