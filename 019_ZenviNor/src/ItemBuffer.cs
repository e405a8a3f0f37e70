/*
 * Base for a buffer that keeps an array of ChunkBuffer handlers, a running byte total and a
 * temporary file, with its length read from and written to the host settings' timeout value.
 * Subclasses supply InsertItem, Flush and EnsureCapacity. SetLength calls EnsureCapacity before
 * storing a shrunken length, and ReplaceItems lowers the byte total for dropped handlers and
 * repositions the observer.
 */
using System;

internal abstract class ItemBuffer<T> : IDisposable
{
	protected readonly QueueSettings Host;
	private readonly int size;
	private readonly object syncRoot = new object();
	private TempFile tempFile;
	private bool released = false;
	private T value;
	private bool enabled;
	private ChunkBuffer<T>[] items;
	private SegmentAccessor<T> observer;
	private long totalSize;

	/// <summary>
	/// A null handler array throws; the running total starts at zero.
	/// </summary>
	protected ItemBuffer(QueueSettings source, ChunkBuffer<T>[] tHandlers, int size)
	{
		if (tHandlers == null)
		{
			throw new ArgumentNullException(ResourceStrings2.GetString(-923760938), ResourceStrings2.GetString(-923760933));
		}
		this.Host = source;
		this.SetItems(tHandlers);
		this.size = size;
		this.SetTotalSize(0);
	}

	public T GetValue()
	{
		return this.value;
	}

	public void SetValue(T fdNewValue)
	{
		this.value = fdNewValue;
	}

	public long GetLength()
	{
		return this.Host.GetTimeout();
	}

	public void SetLength(long newLength)
	{
		if (newLength == this.GetLength())
		{
			return;
		}
		// Capacity is adjusted only for a positive length below both the current length and the
		// total size: with length 10000 and total 8000, 5000 triggers EnsureCapacity but 9000 does
		// not.
		if (newLength > 0 && newLength < this.GetLength() && newLength < this.GetTotalSize())
		{
			this.EnsureCapacity(newLength);
		}
		this.Host.SetTimeout(newLength);
	}

	public bool GetEnabled()
	{
		return this.enabled;
	}

	public void SetEnabled(bool value)
	{
		this.enabled = value;
	}

	protected int GetItemSize()
	{
		// Bytes per handler, so a size of 1024 with a 4-byte element gives 4096.
		return this.size * ElementSizeCache<T>.ElementSize;
	}

	protected ChunkBuffer<T>[] GetItems()
	{
		return this.items;
	}

	private void SetItems(ChunkBuffer<T>[] value)
	{
		this.items = value;
	}

	protected SegmentAccessor<T> GetObserver()
	{
		return this.observer;
	}

	private void SetObserver(SegmentAccessor<T> value)
	{
		this.observer = value;
	}

	protected long GetTotalSize()
	{
		return this.totalSize;
	}

	protected void SetTotalSize(long value)
	{
		this.totalSize = value;
	}

	public ChunkBuffer<T> this[int index]
	{
		get
		{
			this.CheckIndex(index);
			return this.GetItems()[index];
		}
	}

	public void AddItem(ChunkBuffer<T> value, int index)
	{
		// Only a compressed handler whose Items is still null is inserted; any other handler is
		// ignored.
		if (!value.IsCompressed || value.Items != null)
		{
			return;
		}
		this.InsertItem(value, index);
	}

	public virtual void ReplaceItems(ChunkBuffer<T>[] newHandlers)
	{
		if (newHandlers == null)
		{
			throw new ArgumentException(ResourceStrings2.GetString(-923352028), ResourceStrings2.GetString(-923760933));
		}
		if (this.GetItems().Length > newHandlers.Length)
		{
			// Dropped handlers that hold data give back their bytes: at 4096 bytes per handler,
			// dropping an uncompressed one and a compressed one with Offset 100 subtracts 4096 +
			// 4196 = 8292.
			long releasedSize = 0;
			for (int i = newHandlers.Length; i < this.GetItems().Length; i++)
			{
				ChunkBuffer<T> item = this.GetItems()[i];
				if (item.Items != null)
				{
					if (item.IsCompressed)
					{
						releasedSize += this.GetItemSize() + item.Offset;
					}
					else
					{
						releasedSize += this.GetItemSize();
					}
				}
			}
			this.SetTotalSize(this.GetTotalSize() - releasedSize);
		}
		this.SetItems(newHandlers);
		if (this.GetObserver() != null)
		{
			// The cast to long keeps the seek position from overflowing int for large arrays.
			this.GetObserver().SeekTo((long)this.GetItemSize() * newHandlers.Length);
		}
	}

	public void Dispose()
	{
		// Interlocked.Exchange hands the file to only the first of concurrent Dispose calls, so it
		// is disposed once.
		TempFile disposeStream = System.Threading.Interlocked.Exchange(ref tempFile, null);
		if (disposeStream != null)
		{
			disposeStream.Dispose();
			tempFile = null;
		}
	}

	protected void CheckIndex(int index)
	{
		this.ValidateItems();
		if (index < 0 || index >= this.GetItems().Length)
		{
			throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923760962), ResourceStrings2.GetString(-923761021));
		}
	}

	protected void ValidateItems()
	{
		if (this.GetItems() == null)
		{
			throw new NullReferenceException(ResourceStrings2.GetString(-923760933));
		}
	}

	public abstract void InsertItem(ChunkBuffer<T> tHandler, int index);

	public abstract void Flush();

	protected abstract void EnsureCapacity(long newLength);
}
