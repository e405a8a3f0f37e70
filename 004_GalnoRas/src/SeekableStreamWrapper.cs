/*
 * Wraps a stream so it can be rewound to the position reading began from. A non-seekable source is
 * first copied into memory, and a seekable one is used directly. Dispose closes the wrapped stream
 * only when it is not the one passed in.
 */
using System;
using System.Diagnostics;
using System.IO;

[MetadataAttribute("Manual porting by design.")]
internal sealed class SeekableStreamWrapper : StreamSource4, IDisposable
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly bool ownsStream;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly long startPosition;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private bool finalized;

	internal SeekableStreamWrapper(Stream stream)
		: base(stream.CanSeek ? stream : BufferStream(stream))
	{
		// Ownership is decided by identity: a differing stream means the memory copy made here,
		// which this wrapper must close.
		ownsStream = GetStream() != stream;
		startPosition = GetStream().Position;
	}

	private static MemoryStream BufferStream(Stream stream)
	{
		MemoryStream memoryStream = new MemoryStream();
		StreamUtils.CopyStream(stream, memoryStream);
		memoryStream.Position = 0L;
		return memoryStream;
	}

	internal void RewindToStart()
	{
		// Once MarkFinalized has been called, rewinding throws instead of moving the position.
		if (finalized)
		{
			throw new InvalidOperationException();
		}
		GetStream().Position = startPosition;
	}

	internal void MarkFinalized()
	{
		finalized = true;
	}

	public void Dispose()
	{
		if (ownsStream)
		{
			GetStream().Close();
		}
	}
}
