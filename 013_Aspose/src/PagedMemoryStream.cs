/*
 * An in-memory read, write and seek stream that keeps its bytes in fixed-size pages rather than
 * one array, so growing never copies existing data. Locate maps a byte offset to a page and an
 * in-page offset. EnsureCapacity appends zeroed pages until an offset is covered. Read, Write,
 * SetLength and WriteTo walk the pages chunk by chunk through these two helpers. Position may pass
 * Length: reads there return nothing, and a later write allocates the gap, which reads as zeros.
 * Dispose drops the pages, and the Can* properties then report false.
 */
using System;
using System.Collections.Generic;
using System.IO;
internal sealed class PagedMemoryStream : Stream
{
	private readonly List<byte[]> pages = new List<byte[]>();

	private readonly int pageSize;

	/// <summary>
	/// A reused one-byte buffer, so ReadByte allocates nothing per call.
	/// </summary>
	private readonly byte[] singleByte = new byte[1];

	/// <summary>
	/// The logical size. Pages can reach further, because they are allocated whole and shrinking
	/// keeps them.
	/// </summary>
	private long length;

	private long position;

	private bool disposed;

	public override bool CanRead => !this.disposed;

	public override bool CanSeek => !this.disposed;

	public override bool CanWrite => !this.disposed;

	public override long Length
	{
		get
		{
			this.ThrowIfDisposed();
			return this.length;
		}
	}

	public override long Position
	{
		get
		{
			this.ThrowIfDisposed();
			return this.position;
		}
		set
		{
			Seek(value, SeekOrigin.Begin);
		}
	}

	public PagedMemoryStream(int pageSize = 32768)
	{
		if (pageSize <= 0)
		{
			throw new ArgumentOutOfRangeException(StringTable.d(2013415306));
		}

		this.pageSize = pageSize;
		this.pages = new List<byte[]>();
	}

	public override void Flush()
	{
		this.ThrowIfDisposed();
	}

	public override int ReadByte()
	{
		if (this.Read(this.singleByte, 0, 1) != 1)
		{
			return -1;
		}

		return this.singleByte[0];
	}

	public override int Read(byte[] buffer, int offset, int count)
	{
		this.ThrowIfDisposed();
		ValidateArguments(buffer, offset, count);
		long current = this.position;
		int chunk;
		// This is clamped to the bytes left before length, so at or past the end it is zero or
		// negative and nothing is read. With page size 4, position 3 and count 3, the loop copies
		// 1 byte from page 0 and then 2 bytes from page 1.
		long remaining = Math.Min(count, this.length - current);
		var total = 0;
		while (remaining > 0)
		{
			byte[] page;
			int pageOffset;
			this.Locate(current, out page, out pageOffset);
			chunk = (int)Math.Min(remaining, page.Length - pageOffset);
			Buffer.BlockCopy(page, pageOffset, buffer, offset, chunk);
			remaining -= chunk;
			offset += chunk;
			total += chunk;
			current += chunk;
		}

		this.position = current;
		return total;
	}

	public override void Write(byte[] buffer, int offset, int count)
	{
		this.ThrowIfDisposed();
		ValidateArguments(buffer, offset, count);
		long current = this.position;
		int chunk;
		long end = current + count;
		// Pages up to the end of the write are allocated first, so Locate always finds a page
		// inside the loop.
		this.EnsureCapacity(end);
		int remaining = count;
		while (remaining > 0)
		{
			byte[] page;
			int pageOffset;
			this.Locate(current, out page, out pageOffset);
			chunk = Math.Min(remaining, page.Length - pageOffset);
			Buffer.BlockCopy(buffer, offset, page, pageOffset, chunk);
			offset += chunk;
			remaining -= chunk;
			current += chunk;
		}

		this.position = current;
		// Length only grows here, so overwriting earlier bytes leaves it unchanged.
		if (end > this.length)
		{
			this.length = end;
		}
	}

	public override long Seek(long offset, SeekOrigin origin)
	{
		this.ThrowIfDisposed();
		long target;
		switch (origin)
		{
		case SeekOrigin.Begin:
		{
			target = offset;
			break;
		}

		case SeekOrigin.Current:
		{
			target = this.position + offset;
			break;
		}

		case SeekOrigin.End:
		{
			target = this.length + offset;
			break;
		}

		default:
			{
				throw new ArgumentOutOfRangeException(StringTable.d(2013415025));
			}
		}

		// Targets past the end are accepted; only negative ones are rejected.
		if (target < 0)
		{
			throw new IOException(StringTable.d(2013415012));
		}

		return this.position = target;
	}

	public override void SetLength(long value)
	{
		this.ThrowIfDisposed();
		if (value < 0)
		{
			throw new ArgumentOutOfRangeException(StringTable.d(2013414960));
		}

		// Shrinking keeps the pages but zeroes bytes past the new length, so they read as zero
		// if the stream grows again.
		long clearFrom = value;
		while (clearFrom < this.length)
		{
			byte[] page;
			int pageOffset;
			this.Locate(clearFrom, out page, out pageOffset);
			int chunk = (int)Math.Min(this.length - clearFrom, page.Length - pageOffset);
			Array.Clear(page, pageOffset, chunk);
			clearFrom += chunk;
		}

		// Growing allocates pages up to the new length, and the position is pulled back so it
		// never exceeds a shrunk length.
		this.EnsureCapacity(value);
		this.length = value;
		if (this.position > value)
		{
			this.position = value;
		}
	}

	public void WriteTo(Stream destination)
	{
		this.ThrowIfDisposed();
		if (destination == null)
		{
			throw new ArgumentNullException(StringTable.d(2013414951));
		}

		// Copies from the current position, not from the start, and leaves the position at the
		// end.
		long current = this.position;
		long remaining = this.length - current;
		while (remaining > 0)
		{
			byte[] page;
			int pageOffset;
			this.Locate(current, out page, out pageOffset);
			long chunk = Math.Min(remaining, page.Length - pageOffset);
			destination.Write(page, pageOffset, (int)chunk);
			remaining -= chunk;
			current += chunk;
		}

		this.position = current;
	}

	protected override void Dispose(bool disposing)
	{
		// Repeated calls return early, so the pages are cleared only once.
		if (this.disposed)
		{
			return;
		}

		this.pages.Clear();
		this.disposed = true;
		base.Dispose(disposing);
	}

	private static void ValidateArguments(byte[] buffer, int offset, int count)
	{
		if (buffer == null)
		{
			throw new ArgumentNullException(StringTable.d(2013414954));
		}

		if (offset > buffer.Length)
		{
			throw new ArgumentOutOfRangeException(StringTable.d(2013414929));
		}

		if (count > buffer.Length - offset)
		{
			throw new ArgumentOutOfRangeException(StringTable.d(2013414916));
		}
	}

	private void EnsureCapacity(long capacity)
	{
		int size = this.pageSize;
		// This rounds up, so a capacity of 70000 with 32768-byte pages needs 3 pages and a
		// capacity of 0 needs none. Pages are never removed here.
		int pageCount = (int)Math.Ceiling((double)capacity / (double)size);
		while (this.pages.Count < pageCount)
		{
			this.pages.Add(new byte[size]);
		}
	}

	private void Locate(long offset, out byte[] page, out int pageOffset)
	{
		// Offset 70000 with a page size of 32768 gives page 2 and in-page offset 4464. The caller
		// must have ensured that page exists.
		int index = (int)(offset / this.pageSize);
		page = this.pages[index];
		pageOffset = (int)(offset % this.pageSize);
	}

	private void ThrowIfDisposed()
	{
		if (this.disposed)
		{
			throw new ObjectDisposedException(StringTable.d(2013414923));
		}
	}
}
