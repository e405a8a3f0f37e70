/*
 * Enumerates a PagedArray one element at a time, loading a new block only when the index moves
 * onto a different page. Reset puts the index at -1 with no buffer.
 */
using System;

internal sealed class PageEnumerator<T> : BlockEnumerator<T>
{
	public PageEnumerator(PagedArray<T> enumerable, bool enableDispose) : base(enumerable, enableDispose)
	{
		this.Reset();
	}

	public PageEnumerator(PagedArray<T> enumerable, long index, bool enableDispose) : this(enumerable, enableDispose)
	{
		this.Index(index - 1L);
		this.LoadBlock();
	}

	public override bool MoveNext()
	{
		// Stops at the last element; with length 0 it returns false at once, since -1 >= -1.
		bool flag = this.Index() >= this.source.GetLength() - 1L;
		bool result;
		if (flag)
		{
			result = false;
		}
		else
		{
			long indexInternal = this.Index();
			this.Index(indexInternal + 1L);
			// With PageSize 10, moving from 9 to 10 reloads while 4 to 5 keeps the current block.
			bool flag2 = this.Index() == 0L || this.Index() / this.source.PageSize != (this.Index() - 1L) / this.source.PageSize;
			if (flag2)
			{
				this.LoadBlock();
			}
			result = true;
		}
		return result;
	}

	public override void Reset()
	{
		this.Index(-1L);
		this.SetBuffer(null);
	}
}
