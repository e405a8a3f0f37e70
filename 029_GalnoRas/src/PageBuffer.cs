/*
 * Owns a BitmapEncoder that is created at 816 by 1056 when the buffer is constructed. GetBuffer
 * throws once the buffer is disposed, and Dispose releases the encoder only the first time it is
 * called.
 */
using System;

internal sealed class PageBuffer : IDisposable
{
	private BitmapEncoder buffer;

	private bool disposed;

	public PageBuffer()
	{
		this.buffer = BitmapEncoder.mpi(new Dimensions2(816, 1056));
	}

	public BitmapEncoder GetBuffer()
	{
		if (this.disposed)
		{
			throw new ObjectDisposedException(StringTable.Lookup(678705583));
		}
		return this.buffer;
	}

	public void Dispose()
	{
		if (!this.disposed)
		{
			this.ReleaseBuffer(true);
			GC.SuppressFinalize(this);
			this.disposed = true;
		}
	}

	protected void ReleaseBuffer(bool disposing)
	{
		if (disposing)
		{
			this.buffer.Dispose();
			this.buffer = null;
		}
	}
}
