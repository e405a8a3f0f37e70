/*
 * Stores a long-indexed sequence of T in blocks of BlockLength elements, whose CacheEntry objects
 * are handed to the BlockCache in Pool. Read and Write split an index into block and offset, lock
 * that block's entry and notify the pool before touching its data. Bulk copies turn each side into
 * per-block slices; PairedSegmentSequence cuts two such sequences into equal-length pairs, and
 * CopySegments copies each pair under both blocks' locks. EnsureCapacity must size the block array
 * before indices are used.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using SelneNo.Multithreading;

internal sealed class TiledBuffer<T> : IDisposable
{
	public static void CopyBetween(TiledBuffer<T> a, long num, TiledBuffer<T> b, long num2, long num3)
	{
		IEnumerable<ArraySlice3<T>> enumerable = a.GetSegments(num, num3, true);
		IEnumerable<ArraySlice3<T>> enumerable2 = b.GetSegments(num2, num3, false);
		TiledBuffer<T>.CopySegments(enumerable, enumerable2);
	}

	public void CopyFromArray(long num, T[] array, long num2, long num3)
	{
		IEnumerable<ArraySlice3<T>> enumerable = this.GetSegments(num, num3, true);
		IEnumerable<ArraySlice3<T>> enumerable2 = TiledBuffer<T>.WrapArray(array, num2, num3);
		TiledBuffer<T>.CopySegments(enumerable, enumerable2);
	}

	public void CopyToArray(long num, T[] array, long num2, long num3)
	{
		IEnumerable<ArraySlice3<T>> enumerable = TiledBuffer<T>.WrapArray(array, num2, num3);
		IEnumerable<ArraySlice3<T>> enumerable2 = this.GetSegments(num, num3, false);
		TiledBuffer<T>.CopySegments(enumerable, enumerable2);
	}

	/// <summary>
	/// flag true yields SubSequence slices, false yields SharedArraySegment slices; both refer back
	/// to this buffer's blocks.
	/// </summary>
	public IEnumerable<ArraySlice3<T>> GetSegments(long num, long num2, bool flag)
	{
		return new TiledBuffer<T>.SegmentSequence(this, num, num2, flag);
	}

	/// <summary>
	/// Each pair's Start slice supplies the first array and offset given to ArrayUtils.CopyArray
	/// and its End slice the second.
	/// </summary>
	private static void CopySegments(IEnumerable<ArraySlice3<T>> first, IEnumerable<ArraySlice3<T>> second)
	{
		foreach (BoundedPair<T> pair in new TiledBuffer<T>.PairedSegmentSequence(first, second))
		{
			// Both blocks are locked so neither changes during the copy. The End lock is only
			// tried; if another copy holds it, the Start lock is released and both are retried,
			// so copies in opposite directions cannot deadlock.
			object startLock = pair.Start.GetSyncRoot();
			object endLock = pair.End.GetSyncRoot();
			while (true)
			{
				Monitor.Enter(startLock);
				if (Monitor.TryEnter(endLock))
				{
					break;
				}
				Monitor.Exit(startLock);
				Thread.Yield();
			}
			try
			{
				ArrayUtils.CopyArray(pair.Start.GetArray(), pair.Start.Offset, pair.End.GetArray(), pair.End.Offset, pair.Length);
			}
			finally
			{
				Monitor.Exit(endLock);
				Monitor.Exit(startLock);
			}
		}
	}

	private static IEnumerable<ArraySlice3<T>> WrapArray(T[] array, long num, long num2)
	{
		return new ArraySlice3<T>[]
		{
			new ArraySlice<T>(array, num, num2)
		};
	}

	public long GetLength()
	{
		return this.length;
	}

	private void SetLength(long num)
	{
		this.length = num;
	}

	public T Acquire()
	{
		return this.Pool.GetCurrent();
	}

	/// <summary>
	/// After the pool is disposed, every block's data is dropped.
	/// </summary>
	public void Dispose()
	{
		this.Pool.Dispose();
		foreach (CacheEntry<T> entry in this.blocks)
		{
			entry.SetData(null);
		}
	}

	/// <summary>
	/// Clears the pool, drops every block's data and resets its evicted flag; a full collection is
	/// forced only when the pool reports no dirty state.
	/// </summary>
	public void ReleaseBlocks()
	{
		this.Pool.OnCleared();
		foreach (CacheEntry<T> entry in this.blocks)
		{
			entry.SetData(null);
			entry.SetIsEvicted(false);
		}
		if (!this.Pool.IsDirty())
		{
			GC.Collect();
		}
	}

	/// <summary>
	/// When the block has no data loaded, the pool's current value is returned instead of an
	/// element.
	/// </summary>
	public T Read(long index)
	{
		TiledBuffer<T>.CheckIndex(index, this.GetLength());
		int num;
		int num2;
		TiledBuffer<T>.SplitIndex(index, this.BlockLength, out num, out num2);
		CacheEntry<T> entry = this.Pool[num];
		T result;
		lock (entry)
		{
			this.Pool.AddBlock(entry, num);
			result = ((entry.GetData() == null) ? this.Pool.GetCurrent() : entry.GetData()[num2]);
		}
		return result;
	}

	public void Write(long index, T value)
	{
		TiledBuffer<T>.CheckIndex(index, this.GetLength());
		int num;
		int num2;
		TiledBuffer<T>.SplitIndex(index, this.BlockLength, out num, out num2);
		CacheEntry<T> entry = this.Pool[num];
		lock (entry)
		{
			// The pool is told of the block before the element is stored, under the same per-entry
			// lock that Read uses.
			this.Pool.OnBlockAdded(entry, num);
			entry.GetData()[num2] = value;
		}
	}

	public void GetBlockIndex(long num, out int num2, out int num3)
	{
		TiledBuffer<T>.SplitIndex(num, this.BlockLength, out num2, out num3);
	}

	/// <summary>
	/// The block count rounds up: for 1000 elements and BlockLength 256, 1000/256 = 3 plus
	/// Math.Sign(232) = 1 gives 4 blocks, while 1024 gives exactly 4. Length is updated even when
	/// the count is unchanged; growing adds fresh entries, shrinking drops the tail, and the pool
	/// then receives the new array.
	/// </summary>
	public void EnsureCapacity(long num)
	{
		this.SetLength(num);
		int num2 = (int)(num / (long)this.BlockLength) + Math.Sign(num % (long)this.BlockLength);
		if (this.blocks.Length == num2)
		{
			return;
		}
		int i = this.blocks.Length;
		Array.Resize<CacheEntry<T>>(ref this.blocks, num2);
		while (i < num2)
		{
			this.blocks[i] = new CacheEntry<T>();
			i++;
		}
		this.Pool.Resize(this.blocks);
	}

	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	private static void SplitIndex(long num, int num2, out int num3, out int num4)
	{
		num3 = (int)(num / (long)num2);
		num4 = (int)(num % (long)num2);
	}

	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	private static void CheckIndex(long num, long num2)
	{
		// The unsigned comparison also rejects negative indices, since -1 becomes the largest
		// ulong.
		if ((ulong)num >= (ulong)num2)
		{
			throw new ArgumentOutOfRangeException(StringDecoder.DecodeString(312921696), StringDecoder.DecodeString(312921719));
		}
	}

	public readonly BlockCache<T> Pool;

	public readonly int BlockLength;

	private CacheEntry<T>[] blocks;

	private long length;

	/// <summary>
	/// Enumerable that is its own enumerator, so every enumeration of one instance shares its
	/// position; the constructor calls Reset to start at the first block.
	/// </summary>
	private sealed class SegmentSequence : IEnumerable<ArraySlice3<T>>, IEnumerable, IEnumerator<ArraySlice3<T>>, IEnumerator, IDisposable
	{
		public SegmentSequence(TiledBuffer<T> owner, long num, long num2, bool flag)
		{
			owner.GetBlockIndex(num, out this.startBlock, out this.startOffset);
			this.totalCount = num2;
			this.forReading = flag;
			this.buffer = new ReusableBuffer<T>(owner);
			this.Reset();
		}

		public ArraySlice3<T> Current
		{
			get
			{
				return this.current;
			}
		}

		object IEnumerator.Current
		{
			get
			{
				return this.current;
			}
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return this.GetEnumerator();
		}

		public IEnumerator<ArraySlice3<T>> GetEnumerator()
		{
			return this;
		}

		public bool MoveNext()
		{
			if (this.remaining <= 0L)
			{
				return false;
			}
			// The first slice runs from the start offset to the end of its block, later slices
			// from offset 0. For BlockLength 256, start 600 and count 300, this yields 168
			// elements of block 2 from offset 88, then 132 of block 3.
			int num = (int)Math.Min(this.remaining, (long)(this.buffer.Owner.BlockLength - this.blockOffset));
			if (this.forReading)
			{
				this.current = new SubSequence<T>(this.buffer, this.blockIndex, this.blockOffset, num);
			}
			else
			{
				this.current = new SharedArraySegment<T>(this.buffer, this.blockIndex, this.blockOffset, num);
			}
			this.blockIndex++;
			this.blockOffset = 0;
			this.remaining -= (long)num;
			return true;
		}

		public void Reset()
		{
			this.remaining = this.totalCount;
			this.blockIndex = this.startBlock;
			this.blockOffset = this.startOffset;
			this.current = null;
		}

		public void Dispose()
		{
		}

		private readonly int startBlock;

		private readonly int startOffset;

		private readonly long totalCount;

		private readonly bool forReading;

		private readonly ReusableBuffer<T> buffer;

		private ArraySlice3<T> current;

		private long remaining;

		private int blockIndex;

		private int blockOffset;
	}

	/// <summary>
	/// Also its own enumerator; it owns both inner enumerators and disposes them together.
	/// </summary>
	private sealed class PairedSegmentSequence : IEnumerable<BoundedPair<T>>, IEnumerable, IEnumerator<BoundedPair<T>>, IEnumerator, IDisposable
	{
		public PairedSegmentSequence(IEnumerable<ArraySlice3<T>> enumerable, IEnumerable<ArraySlice3<T>> enumerable2)
		{
			this.firstEnumerator = enumerable.GetEnumerator();
			this.secondEnumerator = enumerable2.GetEnumerator();
		}

		public BoundedPair<T> Current
		{
			get
			{
				return this.current;
			}
		}

		object IEnumerator.Current
		{
			get
			{
				return this.current;
			}
		}

		public IEnumerator<BoundedPair<T>> GetEnumerator()
		{
			return this;
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return this.GetEnumerator();
		}

		/// <summary>
		/// On the first call, or after Reset, one slice is taken from each side. An emptied slice
		/// is replaced by its sequence's next one, each pair covers the shorter of the two, and
		/// both remainders are kept. Slices of 168 and 132 against one of 300 give pairs of 168 and
		/// 132, after which the first sequence ends and enumeration stops. Enumeration ends as soon
		/// as either side has nothing more.
		/// </summary>
		public bool MoveNext()
		{
			if (this.current == null)
			{
				if (!this.firstEnumerator.MoveNext() || !this.secondEnumerator.MoveNext())
				{
					return false;
				}
				this.firstSegment = this.firstEnumerator.Current;
				this.secondSegment = this.secondEnumerator.Current;
			}
			if (this.firstSegment == null || this.secondSegment == null)
			{
				return false;
			}
			if (this.firstSegment.Length <= 0L)
			{
				if (!this.firstEnumerator.MoveNext())
				{
					this.firstSegment = null;
					return false;
				}
				this.firstSegment = this.firstEnumerator.Current;
			}
			if (this.secondSegment.Length <= 0L)
			{
				if (!this.secondEnumerator.MoveNext())
				{
					this.secondSegment = null;
					return false;
				}
				this.secondSegment = this.secondEnumerator.Current;
			}
			long count = Math.Min(this.firstSegment.Length, this.secondSegment.Length);
			this.current = new BoundedPair<T>(this.firstSegment.Resize(count), this.secondSegment.Resize(count), count);
			this.firstSegment = this.firstSegment.Slice(count);
			this.secondSegment = this.secondSegment.Slice(count);
			return true;
		}

		public void Reset()
		{
			this.firstEnumerator.Reset();
			this.secondEnumerator.Reset();
			this.current = null;
		}

		public void Dispose()
		{
			this.firstEnumerator.Dispose();
			this.secondEnumerator.Dispose();
		}

		private readonly IEnumerator<ArraySlice3<T>> firstEnumerator;

		private readonly IEnumerator<ArraySlice3<T>> secondEnumerator;

		private BoundedPair<T> current;

		private ArraySlice3<T> firstSegment;

		private ArraySlice3<T> secondSegment;
	}
}
