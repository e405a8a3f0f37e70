/*
 * Keeps cached values as files named by key under a base directory, which defaults to the system
 * temp folder. Set writes a stream value's content to the file, and TryGetValue hands back an open
 * FileStream on it. Key listing is not supported.
 */
namespace GalnoRas.Annotation.Cache;

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;

[ComVisible(false)]
public class FileCache : ICache
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly string _path;

	public FileCache()
	{
		_path = Path.GetTempPath();
	}

	public FileCache(string path)
	{
		_path = path;
	}

	public IEnumerable<string> GetKeys(string filter)
	{
		throw new NotSupportedException();
	}

	public void Set(string key, object value)
	{
		FileInfo fileInfo = new FileInfo(Path.Combine(_path, key));
		fileInfo.Directory.Create();
		// Create makes a new file or empties an existing one, so any value that is not a Stream
		// leaves an empty file under the key.
		FileStream fileStream = fileInfo.Create();
		global::System.IO.Stream stream = value as Stream;
		if (stream == null)
		{
			fileStream.Close();
			return;
		}
		try
		{
			// Rewinds so the whole source is copied even if it was already read. Setting Position
			// throws on a source that cannot seek.
			stream.Position = 0L;
			DocumentTypeDetector.CopyStream(stream, fileStream);
		}
		finally
		{
			fileStream.Close();
		}
	}

	public bool TryGetValue(string key, out object value)
	{
		value = null;
		FileInfo fileInfo = new FileInfo(Path.Combine(_path, key));
		if (!fileInfo.Exists)
		{
			return false;
		}
		// The caller owns this open stream and must dispose it.
		value = fileInfo.Open(FileMode.Open);
		return true;
	}
}
