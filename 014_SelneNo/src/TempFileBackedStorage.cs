/*
 * Base class for storage kept in a temporary file. The constructor picks and creates a directory,
 * names the file inside it with a new GUID and records the data length. Disposal deletes the file
 * if it exists. Subclasses supply the accessors and ReleaseStorage.
 */
using System;
using System.IO;
using SelneNo;
using SelneNo.FlatArray.Exceptions;

internal abstract class TempFileBackedStorage : DisposableObject
{
	protected readonly string tempFilePath;

	private long dataLength;

	protected TempFileBackedStorage(string filePath, long length)
	{
		filePath = ResolveDirectory(filePath);
		EnsureDirectoryExists(filePath);
		// Only the path is chosen here; the file itself is not created.
		tempFilePath = Path.Combine(filePath, Guid.NewGuid().ToString());
		SetDataLength(length);
	}

	public long GetDataLength()
	{
		return dataLength;
	}

	private void SetDataLength(long length)
	{
		dataLength = length;
	}

	public virtual void UpdateLength(long size)
	{
		SetDataLength(size);
	}

	public abstract StructMarshal<T> CreateAccessorForValueTypes<T>(int size) where T : struct;

	public abstract StructMarshal<T> CreateAccessor<T>(SurrogateRegistry registry, long size);

	protected override void ReleaseManagedResources()
	{
		if (File.Exists(tempFilePath))
		{
			File.Delete(tempFilePath);
		}
		base.ReleaseManagedResources();
	}

	protected abstract void ReleaseStorage();

	private void EnsureDirectoryExists(string directory)
	{
		if (Directory.Exists(directory))
		{
			return;
		}
		try
		{
			Directory.CreateDirectory(directory);
		}
		catch (UnauthorizedAccessException innerException)
		{
			// Denied access and a missing path each get their own error code, and any other
			// exception is wrapped through FromException.
			throw new FlatArrayException(FlatArrayExceptionCode.AccessToTemporaryDirectoryDenied, string.Format(StringDecoder.DecodeString(312922558), directory), innerException);
		}
		catch (DirectoryNotFoundException notFoundException)
		{
			throw new FlatArrayException(FlatArrayExceptionCode.TemporaryDirectoryNotFound, string.Format(StringDecoder.DecodeString(312922457), directory), notFoundException);
		}
		catch (Exception ex)
		{
			throw FlatArrayException.FromException(ex);
		}
	}

	private string ResolveDirectory(string basePath)
	{
		// An empty path uses the system temp path, a rooted path is kept as it is, and a relative
		// path such as "cache" goes under the temp path.
		if (string.IsNullOrEmpty(basePath))
		{
			return Path.GetTempPath();
		}
		if (Path.IsPathRooted(basePath))
		{
			return basePath;
		}
		return Path.Combine(Path.GetTempPath(), basePath);
	}
}
