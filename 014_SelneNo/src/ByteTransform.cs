using System;

/// <summary>
/// Base for one-shot byte transforms: data is written in blocks, then the final block is taken.
/// </summary>
internal abstract class ByteTransform : IDisposable
{
	/// <summary>
	/// Current buffer length
	/// </summary>
	protected int position;

	protected internal byte[] buffer;

	/// <summary>
	/// indicates whether this has been disposed
	/// </summary>
	private bool disposed;

	protected abstract void WriteBlock(byte[] data, int offset, int count);

	protected abstract byte[] FinalBlock();

	/// <summary>
	/// Resets this to its initial state
	/// </summary>
	internal abstract void Reset();

	protected ByteTransform()
	{
	}

	internal void Close()
	{
		((IDisposable)this).Dispose();
	}

	/// <summary>
	/// Feeds the whole array as one block and returns the finished output; bts must not be null.
	/// </summary>
	internal byte[] Transform(byte[] bts)
	{
		WriteBlock(bts, 0, bts.Length);
		return FinalBlock();
	}

	/// <summary>
	/// Clean up managed and unmanaged resources
	/// </summary>
	protected virtual void ReleaseResources(bool disposing)
	{
		// The buffer is zeroed before it is released so its contents do not stay in memory.
		if (disposing)
		{
			if (buffer != null)
			{
				Array.Clear(buffer, 0, buffer.Length);
			}
			this.buffer = null;
			this.disposed = true;
		}
	}

	void IDisposable.Dispose()
	{
		ReleaseResources(true);
		GC.SuppressFinalize(this);
	}

	/// <summary>
	/// Throws once the object is disposed, because buffer is null by then.
	/// </summary>
	internal virtual byte[] CopyBuffer()
	{
		return (byte[])buffer.Clone();
	}

	/// <summary>
	/// Returns a buffered length
	/// </summary>
	/// <returns>Buffered bytes</returns>
	internal virtual int GetBytesWritten()
	{
		return position;
	}
}
