/*
 * Holds a fixed buffer rented from the shared BufferPool3 through clya. Callers fill it and then
 * report the bytes with Advance, so position counts the filled bytes. The filled bytes go out
 * through CopyTo, or through WriteBytesAsync for an instance built with a target stream. Flush2,
 * Release and Dispose all call eydo; Release and Dispose then hand the array back through clyb and
 * drop the reference.
 */
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Diagnostics.CodeAnalysis;
namespace ZenbeMex;

internal sealed partial class PooledBufferStream : ByteStreamBase2, IDisposable
{
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private byte[] buffer;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private int position;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private readonly Stream stream;

	private PooledBufferStream()
	{
	}

	public PooledBufferStream(int size)
		: this()
	{
		buffer = BufferPool3<byte>.Shared().clya(size);
		position = 0;
	}

	public PooledBufferStream(int size, Stream target)
		: this(size)
	{
		stream = target;
	}

	public int GetPosition()
	{
		return position;
	}

	public int GetCapacity()
	{
		return buffer.Length;
	}

	public int GetRemaining()
	{
		return buffer.Length - position;
	}

	public void Flush2()
	{
		eydo();
	}

	public void Release()
	{
		eydo();
		byte[] array = buffer;
		buffer = null;
		BufferPool3<byte>.Shared().clyb(array, false);
	}

	public void Dispose()
	{
		// The null check makes a second Dispose, or a Dispose after Release, do nothing.
		if (buffer != null)
		{
			eydo();
			byte[] array = buffer;
			buffer = null;
			BufferPool3<byte>.Shared().clyb(array, false);
		}
	}

	public void Reset(int size)
	{
		buffer = BufferPool3<byte>.Shared().clya(size);
		position = 0;
	}

	/// <summary>
	/// The returned instance has no buffer until Reset supplies one.
	/// </summary>
	public static PooledBufferStream Create()
	{
		return new PooledBufferStream();
	}

	public override void Advance(int count)
	{
		// There is no bounds check: count must keep position within the buffer's length, or
		// GetRemaining turns negative.
		position += count;
	}

	internal void CopyTo(Stream target)
	{
		target.Write(buffer, 0, position);
	}

	public override async DeferredValue<WriteResult> WriteBytesAsync(CancellationToken cancellationToken = default(CancellationToken))
	{
		// Needs the target stream from the two-argument constructor. Bytes 0 to position are
		// written before Flush2 runs.
		await stream.WriteAsync(buffer, 0, position, cancellationToken).ConfigureAwait(continueOnCapturedContext: false);
		Flush2();
		return new WriteResult(false, false);
	}

	public override bool CanWrite()
	{
		return true;
	}

	public override long Position()
	{
		return position;
	}

	/// <summary>
	/// Flushing goes through Flush2 or WriteBytesAsync; this override and Close throw
	/// NotSupportedException.
	/// </summary>
	public override void Flush()
	{
		throw new NotSupportedException();
	}

	public override void Close(Exception error = null)
	{
		throw new NotSupportedException();
	}
}
