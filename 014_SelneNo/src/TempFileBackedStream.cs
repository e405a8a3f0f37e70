/*
 * Stream that keeps data in a chunked memory stream until its size would pass a threshold, then
 * moves everything into a temporary file and carries on there. Every read, seek and property goes
 * to whichever backing stream is current. Only Write and SetLength can trigger the switch, and it
 * happens at most once.
 */
using System;
using System.IO;

internal sealed class TempFileBackedStream : Stream
{
	private readonly long thresholdBytes;

	private readonly string filePath;

	private ChunkedMemoryStream memoryStream = new ChunkedMemoryStream(32768);

	private FileStream fileStream;

	private bool disposed;

	public override bool CanRead => GetCurrentStream().CanRead;

	public override bool CanSeek => GetCurrentStream().CanSeek;

	public override bool CanWrite => GetCurrentStream().CanWrite;

	public override long Length => GetCurrentStream().Length;

	public override long Position
	{
		get
		{
			return GetCurrentStream().Position;
		}
		set
		{
			GetCurrentStream().Position = value;
		}
	}

	/// <summary>
	/// Non-positive thresholds are rejected; the file name is random and placed in the given
	/// directory or the system temp folder, but no file exists until the switch.
	/// </summary>
	public TempFileBackedStream(int fallbackThresholdBytes, string fallbackDirectory = null)
	{
		if (fallbackThresholdBytes <= 0)
		{
			throw new ArgumentOutOfRangeException(StringTable.GetString(1522774173), StringTable.GetString(1522774150));
		}
		thresholdBytes = fallbackThresholdBytes;
		filePath = Path.Combine(fallbackDirectory ?? Path.GetTempPath(), Path.GetRandomFileName());
	}

	private Stream GetCurrentStream()
	{
		return (Stream)memoryStream ?? fileStream;
	}

	public override void Flush()
	{
		GetCurrentStream().Flush();
	}

	public override int ReadByte()
	{
		return GetCurrentStream().ReadByte();
	}

	public override int Read(byte[] buffer, int offset, int count)
	{
		return GetCurrentStream().Read(buffer, offset, count);
	}

	public override long Seek(long offset, SeekOrigin origin)
	{
		return GetCurrentStream().Seek(offset, origin);
	}

	public override void SetLength(long value)
	{
		SwitchToFileIfNeeded(value);
		GetCurrentStream().SetLength(value);
	}

	public override void Write(byte[] buffer, int offset, int count)
	{
		// The check uses the end of this write, not Length: with threshold 100, writing 20 bytes
		// at position 90 reaches 110 and switches, while a write ending exactly at 100 stays in
		// memory.
		SwitchToFileIfNeeded(GetCurrentStream().Position + count);
		GetCurrentStream().Write(buffer, offset, count);
	}

	public void CopyFrom(Stream output)
	{
		ChunkedMemoryStream val = memoryStream;
		if (val != null)
		{
			// In memory mode the whole buffer is written regardless of Position; in file mode
			// copying starts from the beginning and Position is restored afterwards.
			val.WriteTo(output);
		}
		else
		{
			Stream current = GetCurrentStream();
			long position = current.Position;
			current.Position = 0L;
			GeneralUtils.CopyStream(current, output);
			current.Position = position;
		}
	}

	protected override void Dispose(bool disposing)
	{
		if (!disposed)
		{
			GetCurrentStream().Dispose();
			disposed = true;
			base.Dispose(disposing);
		}
	}

	private void SwitchToFileIfNeeded(long size)
	{
		if (fileStream == null && size > thresholdBytes)
		{
			// DeleteOnClose removes the file when it is disposed; the memory contents are copied
			// over, the old position is restored, and the memory stream is dropped so
			// GetCurrentStream returns the file.
			fileStream = new FileStream(filePath, FileMode.Create, FileAccess.ReadWrite, FileShare.None, 4096, FileOptions.DeleteOnClose);
			ChunkedMemoryStream val = memoryStream;
			long position = val.Position;
			val.Position = 0L;
			val.WriteTo(fileStream);
			fileStream.Position = position;
			val.Dispose();
			memoryStream = null;
		}
	}
}
