/*
 * Wraps a ReaderWriterLock with acquire and release calls that each wait up to int.MaxValue
 * milliseconds; every acquire has to be paired with its release on the same thread.
 */
using System.Threading;

internal sealed class ReaderWriterLockWrapper
{
	private readonly ReaderWriterLock rwLock = new ReaderWriterLock();

	public void AcquireWriteLock()
	{
		this.rwLock.AcquireWriterLock(int.MaxValue);
	}

	public void ReleaseWriteLock()
	{
		this.rwLock.ReleaseWriterLock();
	}

	public void AcquireReadLock()
	{
		this.rwLock.AcquireReaderLock(int.MaxValue);
	}

	public void ReleaseReadLock()
	{
		this.rwLock.ReleaseReaderLock();
	}
}
