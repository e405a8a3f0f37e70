using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Abstract enumerator over a block-based array.
/// </summary>
/// <typeparam name="T0">Type of the array elements.</typeparam>
internal abstract class ChunkEnumerator<T0> : global::System.Collections.Generic.IEnumerator<T0>, global::System.Collections.IEnumerator, global::System.IDisposable
{
	/// <summary>
	/// Enumerated array.
	/// </summary>
	protected readonly global::BitSource2<T0> Source;
	
	/// <summary>
	/// Forbids writing through the enumerator.
	/// </summary>
	private readonly bool isReadOnly;
	
	/// <summary>
	/// Next element index.
	/// </summary>
	private long position;
	
	/// <summary>
	/// Segment, containing next element.
	/// </summary>
	private T0[] block;
	
	public abstract bool MoveNext();
	
	public abstract void Reset();
	
	/// <summary>
	/// Initializes a new instance of the <see cref="ChunkEnumerator{T0}"/> class.
	/// </summary>
	protected ChunkEnumerator(global::BitSource2<T0> source, bool isReadOnly)
	{
		this.Source = source;
		this.isReadOnly = isReadOnly;
	}
	
	/// <summary>
	/// Index of the next element.
	/// </summary>
	/// <returns>Index.</returns>
	public long GetPosition() 
	{
		return this.position;
	}
	
	protected void SetPosition(long position) 
	{
		this.position = position;
	}
	
	/// <summary>
	/// Gets the element in the array at the current position of the enumerator.
	/// </summary>
	public T0 Current
	{
		get
		{
			// With no block loaded, because the position is outside the array, reading yields the
			// value of Source.u() instead of throwing.
			if (this.GetBlock() == null) 
			{
				return this.Source.u();
			}
			
			// The position is taken modulo the block size; for a block size of 256, element 600 is
			// slot 88 of block 2.
			return this.GetBlock()[this.GetPosition() % this.Source.ffh];
		}
	}
	
	/// <summary>
	/// Sets the enumerated object value at the current position of the enumerator, if it is writable.
	/// </summary>
	/// <param name="value">Enumerated object value.</param>
	public void Write(T0 value) 
	{
		if (this.isReadOnly) 
		{
			throw new global::System.NotSupportedException(global::ResourceStrings.GetString(-1405848361));
		}
		
		// Writes outside the array are silently dropped, matching the fallback used for reads.
		if (this.GetBlock() == null) 
		{
			return;
		}
		
		this.GetBlock()[this.GetPosition() % this.Source.ffh] = value;
	}
	
	/// <summary>
	/// Returns the object at the current position.
	/// </summary>
	object global::System.Collections.IEnumerator.Current
	{
		get
		{
			return this.Current;
		}
	}
	
	protected T0[] GetBlock() 
	{
		return this.block;
	}
	
	protected void SetBlock(T0[] block) 
	{
		this.block = block;
	}
	
	/// <summary>
	/// Releases unmanaged and - optionally - managed resources
	/// </summary>
	public void Dispose()
	{
	}
	
	protected void LoadBlock() 
	{
		// Positions below zero or at or past the length unload the block, which is how Current and
		// Write detect the out-of-range case.
		if ((this.GetPosition() < 0) || (this.GetPosition() >= this.Source.b())) 
		{
			this.SetBlock(null);
			return;
		}
		
		int blockIndex = (int)(this.GetPosition() / this.Source.ffh);
		global::CacheItem<T0> item = this.Source.ffg[blockIndex];
		// Read-only and writable access notify the cache through different calls, so writable
		// blocks can be tracked separately.
		if (this.isReadOnly) 
		{
			this.Source.ffg.I(item, blockIndex);
		}
		else 
		{
			this.Source.ffg.GliFK(item, blockIndex);
		}
		
		this.SetBlock(item.d());
	}
}
