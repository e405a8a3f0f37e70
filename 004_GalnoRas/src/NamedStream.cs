/*
 * Pairs a file name with an open FileStream, built by Open from TempFileAllocator.CreateTempFile.
 * Writes go straight to the file, and ToByteArray reads it all back. GetContentType returns the
 * stored file name. Flush and Dispose both release the stream and set the field to null, after
 * which Write and ToByteArray can no longer be used.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;

internal sealed class NamedStream : BlockWriter, IDisposable
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private string fileName;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private FileStream fileStream;

	public NamedStream(string name, FileStream stream)
	{
		fileName = name;
		fileStream = stream;
	}

	[SpecialName]
	public string GetContentType()
	{
		return fileName;
	}

	[SpecialName]
	public bool CanWrite()
	{
		return false;
	}

	public void Write(byte[] buffer, int offset, int count)
	{
		fileStream.Write(buffer, offset, count);
	}

	public byte[] ToByteArray()
	{
		long num = fileStream.Length;
		byte[] array = new byte[num];
		// The current position is saved and restored so that reading the whole file does not move
		// where the next Write lands.
		long position = fileStream.Position;
		fileStream.Position = 0L;
		fileStream.Read(array, 0, (int)num);
		fileStream.Position = position;
		return array;
	}

	public void Flush()
	{
		if (fileStream != null)
		{
			fileStream.Close();
			fileStream.Dispose();
			fileStream = null;
		}
	}

	public void Dispose()
	{
		Release();
		GC.SuppressFinalize(this);
	}

	public static NamedStream Open(TempFileAllocator allocator, string extension)
	{
		KeyValuePair<string, FileStream> keyValuePair = allocator.CreateTempFile(extension);
		return new NamedStream(keyValuePair.Key, keyValuePair.Value);
	}

	private void Release()
	{
		fileName = null;
		if (fileStream != null)
		{
			fileStream.Dispose();
			fileStream = null;
		}
	}
}
