/*
 * Buffers bytes from a consumer in a linked list of chunks and copies them to a wrapped Stream on
 * flush, write or completion. Each chunk's array comes from a configured pool or from
 * ArrayBufferFactory. A consumer calls Get or Lookup for a span, writes into it, then calls
 * Reserve; reserved bytes stay in pendingBytes until they are added to the last chunk's count,
 * either when a new chunk is needed or before a write. The write paths walk the list from
 * firstChunk, send each chunk's written bytes, return the chunk objects to a small cache, flush
 * the stream and clear the list. A lazily created CancellationTokenSource, guarded by syncRoot,
 * lets CompleteWriter or a caller's token stop an async write in progress.
 */
using System;
using System.IO;
using System.Threading;

internal sealed class ChunkedStreamWriter : PipeWriterBase
{
	public ChunkedStreamWriter(Stream stream, BufferOptions options)
	{
		if (stream == null)
			ArgumentGuard2.ThrowArgumentNull(ArgNames.writingStream);
		if (options == null)
			ArgumentGuard2.ThrowArgumentNull(ArgNames.options);
		this.stream = stream;
		bufferSize = options.GetBufferSize();
		// The pool is kept only when it differs from ItemProvider<byte>.GetEmpty(); otherwise it
		// is null.
		pool = options.GetPool() != ItemProvider<byte>.GetEmpty() ? options.GetPool() : null;
		// With no pool this is -1. Get and Lookup reject negative hints, so the check sizeHint <=
		// -1 in CreateChunk never passes and the null pool is never used.
		maxPooledSize = pool != null ? pool.GetCount() : -1;
		chunkCache = new ChunkStack(4);
		leaveOpen = options.GetKeepOpen();
	}

	// Cancellation token is acquired lazily to avoid possible contention.
	private CancellationTokenSource CancellationSource
	{
		get
		{
			CancellationTokenSource created;
			// The lock makes racing callers share one source instead of each creating its own.
			// After a cancellation WriteCoreAsync clears the field, so the next read creates a
			// fresh source.
			lock (syncRoot)
			{
				var source = cancellationSource;
				if (source == null)
				{
					cancellationSource = created = new CancellationTokenSource();
					source = created;
				}
				created = source;
			}
			return created;
		}
	}

	public Stream UnderlyingStream
	{
		get {
			return stream;
		}
	}

	// Called by a consumer to advance past the bytes it has written.
	public override void Reserve(int count)
	{
		// The unsigned cast also rejects negative counts: -1 becomes 4294967295, which is larger
		// than any span length.
		if ((uint)count > (uint)currentSpan.GetLength())
			ArgumentGuard2.ThrowArgumentOutOfRange(ArgNames.bytes);
		// pendingBytes is added to lastChunk's count later. unflushedBytes stays until a write
		// path resets it to zero.
		pendingBytes += count;
		unflushedBytes += count;
		currentSpan = currentSpan.SliceFrom(count);
	}

	// Called by a consumer to acquire a buffer of a required size.
	public override ArrayRange<byte> Get(int sizeHint = 0)
	{
		// After Complete or CompleteAsync, no new buffers are handed out.
		if (completed)
		{
			ArgumentGuard2.ThrowInvalidOperation();
		}

		if (sizeHint < 0)
			ArgumentGuard2.ThrowArgumentOutOfRange(ArgNames.sizeHint);

		// The returned span may be longer than the hint. A hint of 0 still yields at least
		// bufferSize bytes when a chunk is created.
		EnsureCapacity(sizeHint);
		return currentSpan;
	}

	public override ArraySlice<byte> Lookup(int sizeHint = 0)
	{
		if (completed)
		{
			ArgumentGuard2.ThrowInvalidOperation();
		}

		if (sizeHint < 0)
			ArgumentGuard2.ThrowArgumentOutOfRange(ArgNames.sizeHint);

		EnsureCapacity(sizeHint);
		return currentSpan.AsSlice();
	}

	// After commit the consumer can't access any of the committed memory because it can be reused at any moment.
	private void EnsureCapacity(int sizeHint)
	{
		if (firstChunk == null)
		{
			var chunk = CreateChunk(sizeHint);
			firstChunk = lastChunk = chunk;
			pendingBytes = 0;
		}
		else
		{
			var available = currentSpan.GetLength();

			// Any unused space left in the old chunk is abandoned. For example, with a 4096-byte
			// span and 4000 bytes reserved, Get(200) sees 96 < 200, adds 4000 to the old chunk's
			// count and links a new chunk.
			if (available == 0 || available < sizeHint)
			{
				if (pendingBytes > 0)
				{
					var last = lastChunk;
					last.SetCount(last.GetCount() + pendingBytes);
					pendingBytes = 0;
				}

				var chunk = CreateChunk(sizeHint);
				lastChunk.SetNext(chunk);
				lastChunk = chunk;
			}
		}
	}

	private BufferChunk CreateChunk(int sizeHint)
	{
		var chunk = RentChunk();

		var maxSize = maxPooledSize;
		// Hints up to the pool's count go to pool.GetItemAt with the clamped size. Larger hints
		// rent an array of at least the hint's size.
		if (sizeHint <= maxSize)
		{
			// We can reuse the pooled arrays.
			chunk.SetBuffer(pool.GetItemAt(ClampSize(sizeHint, maxSize)));
		}
		else
		{
			var size = ClampSize(sizeHint, int.MaxValue);
			chunk.SetBuffer(ArrayBufferFactory<byte>.GetInstance().Rent(size));
		}

		// Creating a chunk also moves the writer's current span onto that chunk.
		currentSpan = chunk.Span;
		return chunk;
	}

	private int ClampSize(int sizeHint, int maxSize)
	{
		// For example, with bufferSize 4096: a hint of 100 gives 4096, and a hint of 10000 under
		// int.MaxValue gives 10000.
		sizeHint = Math.Max(bufferSize, sizeHint);
		return Math.Min(maxSize, sizeHint);
	}

	private BufferChunk RentChunk()
	{
		BufferChunk chunk;
		if (chunkCache.TryPop(out chunk))
			return chunk;
		return new BufferChunk();
	}

	private void ReturnChunk(BufferChunk chunk)
	{
		chunk.Reset();

		// Avoid leaks.
		if (chunkCache.Count() < 256) chunkCache.Push(chunk);
	}

	public override void CompleteWriter()
	{
		// This only cancels the shared source. It does not mark the writer completed.
		Cancel();
	}

	public override bool IsCompleteAsyncEnabled()
	{
		return true;
	}

	public override void Complete(Exception exception = null)
	{
		if (completed)
			return;
		completed = true;

		try
		{
			// When an exception is given, the chunks are still walked and returned, but no bytes
			// reach the stream.
			WriteCore(exception == null);
		}
		finally
		{
			// This reads the field rather than the property, so no source is created just to be
			// disposed.
			cancellationSource?.Dispose();

			if (!leaveOpen) this.UnderlyingStream.Dispose();
		}
	}

	public override async IStateMachine CompleteAsync(Exception exception = null)
	{
		if (completed)
			return;

		completed = true;

		try
		{
			await WriteCoreAsync(exception == null, ArrayRange<byte>.Empty(), default).ConfigureAwait(false);
		}
		finally
		{
			cancellationSource?.Dispose();

			if (!leaveOpen) this.UnderlyingStream.Dispose();
		}
	}

	public override TaskResult<TextFlags2> FlushAsync(CancellationToken cancellationToken = default)
	{
		// With nothing reserved since the last reset, the stream is left untouched.
		if (unflushedBytes == 0)
			return new TaskResult<TextFlags2>(new TextFlags2(false, false));
		return WriteCoreAsync(true, ArrayRange<byte>.Empty(), cancellationToken);
	}

	public override long GetUnflushedBytes()
	{
		return unflushedBytes;
	}

	public override TaskResult<TextFlags2> WriteAsync(ArraySpan<byte> data, CancellationToken cancellationToken = default)
	{
		// Buffered chunks are written before data, so bytes keep the order in which they were
		// supplied.
		return WriteCoreAsync(true, data, cancellationToken);
	}

	private void Cancel()
	{
		CancellationSource.Cancel();
	}

	private async TaskResult<TextFlags2> WriteCoreAsync(bool writeData, ArraySpan<byte> data, CancellationToken cancellationToken)
	{
		CancellationTokenRegistration registration = default;
		CancellationToken token = default;

		try
		{
			if (cancellationToken.CanBeCanceled)
			{
				// The caller's token cancels the shared source, whose token is the one passed to
				// the stream calls.
				registration = CancellationExtensions.RegisterCallback(cancellationToken, state =>
				{
					((ChunkedStreamWriter)state).Cancel();
				}, this);
			}

			// Commit the rest before writing to the stream.
			if (pendingBytes > 0)
			{
				var last = lastChunk;
				last.SetCount(last.GetCount() + pendingBytes);
				pendingBytes = 0;
			}

			token = CancellationSource.Token;

			var next = firstChunk;
			while (next != null)
			{
				var current = next;
				next = next.Next;
				if (current.GetDataLength() > 0 & writeData)
				{
					await StreamExtensions3.WriteBytesAsync(UnderlyingStream, current.GetWrittenSpan(), token).ConfigureAwait(false);
				}
				ReturnChunk(current);
				// firstChunk advances only after a chunk has been written and returned. If a write
				// throws, the list still starts at the unwritten chunk.
				firstChunk = next;
			}

			if (writeData)
			{
				if (data.GetLength() > 0)
				{
					await StreamExtensions3.WriteBytesAsync(UnderlyingStream, data, token).ConfigureAwait(false);
				}

				// The flush is skipped when nothing was reserved and data is empty.
				if (unflushedBytes > 0 || data.GetLength() > 0)
					await this.UnderlyingStream.FlushAsync(token).ConfigureAwait(false);
			}

			firstChunk = null;
			lastChunk = null;
			currentSpan = default(ArrayRange<byte>);
			unflushedBytes = 0;

			return new TextFlags2(false, false);
		}
		catch (OperationCanceledException) {
			// A cancelled source cannot be reused, so the field is cleared for the lazy getter to
			// replace.
			lock (syncRoot)
				cancellationSource = null;

			// Cancellation through the shared source alone, as from CompleteWriter, returns
			// TextFlags2(true, false) instead of throwing. Cancellation by the caller's own token
			// rethrows.
			if (token.IsCancellationRequested && !cancellationToken.IsCancellationRequested)
				return new TextFlags2(true, false);

			throw;
		}
		finally
		{
			// Disposing a default registration does nothing, so this is harmless when no token was
			// registered.
			registration.Dispose();
		}
	}

	private void WriteCore(bool writeData)
	{
		if (pendingBytes > 0)
		{
			var last = lastChunk;
			last.SetCount(last.GetCount() + pendingBytes);
			pendingBytes = 0;
		}

		var next = firstChunk;
		while (next != null)
		{
			var current = next;
			next = next.Next;
			if (current.GetDataLength() > 0 & writeData)
			{
				StreamExtensions3.WriteBytes(UnderlyingStream, current.GetWrittenSpan());
			}
			ReturnChunk(current);
			firstChunk = next;
		}

		// The synchronous path takes no token and cannot be cancelled.
		if (unflushedBytes > 0 & writeData)
			UnderlyingStream.Flush();

		firstChunk = null;
		lastChunk = null;
		currentSpan = default(ArrayRange<byte>);
		unflushedBytes = 0;
	}

	private readonly int bufferSize; // Minimum chunk size.
	private readonly ItemProvider<byte> pool; // Pooling manager.
	private readonly int maxPooledSize; // Max array size.
	private readonly object syncRoot = new object();
	private BufferChunk firstChunk; // First chunk (partially) written to the stream.
	private BufferChunk lastChunk; // Current chunk (partially) written to the stream.
	private ArrayRange<byte> currentSpan; // The current span.
	private int pendingBytes; // Bytes acquired but not committed to the current chunk yet.
	private int unflushedBytes; // Bytes written since the last flush.
	/// <summary>
	/// This is null until first needed, and it is set back to null after a cancellation.
	/// </summary>
	private CancellationTokenSource cancellationSource; // Write canceled.
	private bool completed; // Writing completed.
	private ChunkStack chunkCache; // Cache of reusable chunks.
	private readonly bool leaveOpen; // Flag for leaveOpen.
	private readonly Stream stream; // Stream that receives data.
}
