/*
 * Base enumerator over a chunked buffer. Subclasses implement MoveNext and Reset by setting the
 * absolute position with SetPosition and then calling LoadPage. LoadPage fetches the chunk that
 * holds that position and records read or write access on the backing store. Current and
 * SetCurrent then index into that chunk.
 */
using System;
using System.Collections;
using System.Collections.Generic;

internal abstract class PagedEnumerator<T> : IEnumerator<T>, IDisposable, IEnumerator
{
	protected readonly ChunkedBuffer<T> source;

	private readonly bool isReadOnly;

	private long position;

	private T[] page;

	public abstract bool MoveNext();

	public abstract void Reset();

	protected PagedEnumerator(ChunkedBuffer<T> source, bool isReadOnly)
	{
		this.source = source;
		this.isReadOnly = isReadOnly;
	}

	public long Position()
	{
		return position;
	}

	protected void SetPosition(long value)
	{
		position = value;
	}

	public T Current
	{
		get
		{
			if (Page() == null)
			{
				return source.GetDefaultValue();
			}
			// With chunkSize 1024 and position 2500, LoadPage picks chunk 2 and this line reads
			// slot 452.
			return Page()[Position() % source.chunkSize];
		}
	}

	public void SetCurrent(T value)
	{
		// The read-only check comes first, so writes throw even when no page is loaded. Without a
		// page, a write is a silent no-op.
		if (isReadOnly)
		{
			throw new NotSupportedException(StringTable.DecodeString(2109699228));
		}
		if (Page() == null)
		{
			return;
		}
		Page()[Position() % source.chunkSize] = value;
	}

	object IEnumerator.Current
	{
		get
		{
			return Current;
		}
	}

	protected T[] Page()
	{
		return page;
	}

	protected void SetPage(T[] value)
	{
		page = value;
	}

	public void Dispose()
	{
	}

	protected void LoadPage()
	{
		// A position before 0, or at or past the length, clears the page, so Current falls back to
		// the buffer's default value.
		if (Position() < 0L || Position() >= source.GetLength())
		{
			SetPage(null);
			return;
		}
		int index = (int)(Position() / source.chunkSize);
		BufferHolder<T> holder = source.backingStore[index];
		if (isReadOnly)
		{
			source.backingStore.AccessForRead(holder, index);
		}
		else
		{
			source.backingStore.AccessForWrite(holder, index);
		}
		SetPage(holder.GetItems());
	}
}
