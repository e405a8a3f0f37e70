/*
 * Exposes an AsyncStreamSource as a forward-only, read-only Stream. Read and ReadAsync each fetch
 * one chunk from the source and hand it to CopyChunk. CopyChunk copies what fits, reports the
 * copied end through ReleaseBuffer, and turns cancellation or completion into an exception or a
 * zero result. Disposing while not marked closed calls Fail(null) on the source.
 */
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

internal sealed class AsyncReadStream : Stream
{
	private readonly AsyncStreamSource source;
	private bool closed;

	public AsyncReadStream(AsyncStreamSource source, bool closed)
	{
		this.source = source;
		SetClosed(closed);
	}

	protected override void Dispose(bool disposing)
	{
		if (!IsClosed())
		{
			source.Fail(null);
		}
		base.Dispose(disposing);
	}

	public override bool CanRead
	{
		get { return true; }
	}

	public override bool CanSeek
	{
		get { return false; }
	}

	public override bool CanWrite
	{
		get { return false; }
	}

	public override long Length
	{
		get { throw new NotSupportedException(); }
	}

	public override long Position
	{
		get { throw new NotSupportedException(); }
		set { throw new NotSupportedException(); }
	}

	internal bool IsClosed()
	{
		return closed;
	}

	internal void SetClosed(bool value)
	{
		closed = value;
	}

	public override void Flush()
	{
	}

	public override int Read(byte[] buffer, int offset, int count)
	{
		if (buffer == null)
		{
			ArgumentGuard2.ThrowArgumentNull(ArgNames.buffer);
		}
		return ReadCore(new ArraySlice<byte>(buffer, offset, count));
	}

	private int ReadCore(ArraySlice<byte> buffer)
	{
		// Synchronous reads pass no cancellation token, so they cannot be canceled from here.
		TaskResult<ReadChunk> pending = source.ReadItemAsync(default(CancellationToken));
		ReadChunk chunk;
		// A result that has already finished is read directly. Otherwise the thread blocks on the
		// task, and GetAwaiter().GetResult() rethrows the original exception rather than an
		// AggregateException.
		if (!pending.IsCompletedSuccessfully())
		{
			chunk = pending.AsTask().GetAwaiter().GetResult();
		}
		else
		{
			chunk = pending.GetResult();
		}
		return CopyChunk(chunk, buffer);
	}

	public override long Seek(long offset, SeekOrigin origin)
	{
		throw new NotSupportedException();
	}

	public override void SetLength(long value)
	{
		throw new NotSupportedException();
	}

	public override void Write(byte[] buffer, int offset, int count)
	{
		throw new NotSupportedException();
	}

	public sealed override IAsyncResult BeginRead(byte[] buffer, int offset, int count, AsyncCallback callback, object state)
	{
		// Bridges the older Begin/End pattern onto ReadAsync, carrying callback and state into the
		// returned IAsyncResult.
		return TaskAsyncExtensions.ToAsyncResult(ReadAsync(buffer, offset, count, default(CancellationToken)), callback, state);
	}

	public override Task<int> ReadAsync(byte[] buffer, int offset, int count, CancellationToken cancellationToken)
	{
		if (buffer == null)
		{
			ArgumentGuard2.ThrowArgumentNull(ArgNames.buffer);
		}
		return ReadCoreAsync(new ArrayRange<byte>(buffer, offset, count), cancellationToken).AsTask();
	}

	private async TaskResult<int> ReadCoreAsync(ArrayRange<byte> buffer, CancellationToken cancellationToken)
	{
		ReadChunk chunk = await source.ReadItemAsync(cancellationToken).ConfigureAwait(false);
		return CopyChunk(chunk, buffer.AsSlice());
	}

	private int CopyChunk(ReadChunk chunk, ArraySlice<byte> buffer)
	{
		if (chunk.IsCanceled())
		{
			ArgumentGuard2.ThrowOperationCanceled();
		}
		ByteSequence2<byte> data = chunk.GetBuffer();
		long available = data.GetLength();
		// Starts at the chunk start, so if nothing is copied, ReleaseBuffer is told nothing was
		// consumed.
		ReleaseToken consumed = data.GetStart();
		try
		{
			if (available != 0L)
			{
				// Copies at most the buffer's length. With 10 bytes available and a 4-byte buffer,
				// count is 4 and consumed moves to the end of those 4 bytes.
				int count = (int)Math.Min(available, (long)buffer.GetLength());
				ByteSequence2<byte> part = count == available ? data : data.Slice(0, count);
				consumed = part.GetEnd();
				MemoryCopier.CopyTo<byte>(in part, buffer);
				return count;
			}
			// An empty chunk means end of stream only when the source reports completion. An empty
			// chunk that is not complete falls through to ThrowInvalidOperation after the release.
			if (chunk.IsCompleted())
			{
				return 0;
			}
		}
		finally
		{
			source.ReleaseBuffer(consumed);
		}
		ArgumentGuard2.ThrowInvalidOperation();
		return 0;
	}

	public override Task CopyToAsync(Stream destination, int bufferSize, CancellationToken cancellationToken)
	{
		CopyValidator.ValidateCopyToArguments(this, destination, bufferSize);
		// Skips the chunk-by-chunk path and lets the source copy straight into destination.
		return source.CopyStreamAsync(destination, cancellationToken);
	}
}
