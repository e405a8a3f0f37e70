using System;

/// <summary>Base implementation for buffer allocation contract.</summary>
internal abstract class BufferFactory<T0> : global::IItemSource<T0>
{
	/// <summary>The initializer.</summary>
	protected readonly global::ProcessDelegate<T0> Factory;
	
	/// <summary>Allocates the buffer.</summary>
	/// <param name="size">The requested size.</param>
	/// <returns>An allocated buffer.</returns>
	public abstract T0[] GetItems(int size);
	
	/// <summary>Releases the current buffer size.</summary>
	public abstract void Reset();
	
	/// <summary>Initializes a new instance of the <see cref="BufferFactory{T0}" /> class.</summary>
	protected BufferFactory(global::ProcessDelegate<T0> factory)
	{
		this.Factory = factory;
	}
	
	/// <summary>Returns a buffer allocation strategy implementation.</summary>
	/// <param name="strategy">The buffer allocation strategy.</param>
	/// <returns></returns>
	public static global::IItemSource<T0> Create(global::hu strategy) 
	{
		return global::BufferFactory<T0>.CreateWith(strategy, null);
	}
	
	/// <summary>Returns a buffer allocation strategy implementation.</summary>
	/// <param name="strategy">The buffer allocation strategy.</param>
	/// <param name="initializer">The buffer initializer.</param>
	/// <returns></returns>
	public static global::IItemSource<T0> CreateWith(global::hu strategy, global::ProcessDelegate<T0> initializer) 
	{
		switch (strategy)
		{
			case global::hu.ExactSize:
				return new global::Ju<T0>(initializer);
			case global::hu.ExactOrGreaterSize:
				return new global::ResizableBuffer<T0>(initializer);
			default :
				// Any strategy other than these two throws, with the strategy's name added to the
				// message.
				throw new global::System.NotSupportedException(global::ResourceStrings.GetString(-1405729509) + strategy.ToString());
		}
	}
	
	/// <summary>Initialize the buffer to the required size.</summary>
	/// <param name="buffer">Current buffer.</param>
	/// <param name="length">The length.</param>
	protected void EnsureCapacity(ref T0[] buffer, int length) 
	{
		int oldLength = 0;
		if (buffer == null) 
		{
			// A null buffer is created at exactly the requested length, and oldLength stays 0, so
			// every slot is initialised.
			buffer = new T0[length];
		}
		else
		{
			oldLength = buffer.Length;
			// Buffers are only ever grown here; a larger buffer keeps its length and contents.
			if (oldLength < length) 
			{
				global::System.Array.Resize(ref buffer, length);
			}
		}
		
		// Only newly added slots are filled; existing elements keep their values across a resize.
		if (this.Factory != null && oldLength < length) 
		{
			for (int i = oldLength; i < length; i++) 
			{
				buffer[i] = this.Factory();
			}
		}
	}
}
