/*
 * Keeps a width-by-height grid of 32-bit ints either in an in-memory PixelBuffer3 block or in the
 * stream reached through base.d(). GetData allocates lazily through Allocate, which tries a block
 * from eEiFd() and falls back to v() when that is ruled out or fails. ApplyChanges moves the data
 * between the two forms as counts change, and Fill sets every element of the in-memory block to
 * j_.
 */
using System;

/// <summary>
/// Регион из 32-битных целых чисел.
/// </summary>
[Category(global::CategoryKind.Storage)]
internal sealed class MappedIntArray : global::IStorage<int>
{
	[ArrayProperty]
	private global::PixelBuffer3<int> storage;
	
	/// <summary>
	/// Создает регион.
	/// </summary>
	/// <param name="width">Ширина.</param>
	/// <param name="height">Высота.</param>
	public MappedIntArray(int width, int height, global::MemoryBudget budget) : base(width, height, budget, 4)
	{
	}
	
	/// <summary>
	/// Создает регион.
	/// </summary>
	/// <param name="width">Ширина.</param>
	/// <param name="height">Высота.</param>
	public MappedIntArray(int width, int height, global::MemoryBudget budget, int[] data) : this(width, height, budget)
	{
		// The data length must equal width times height, so a 3 by 4 region needs exactly 12 ints.
		if ((width * height) != data.Length) 
		{
			throw new global::System.IndexOutOfRangeException(global::ResourceStrings.GetString(-1405875690));
		}
		
		object entry = budget.CreateIntArrayEntry(data, width, height);
		this.storage = (global::PixelBuffer3<int>)(entry);
	}
	
	[ConstructorMarker]
	protected MappedIntArray() : base()
	{
	}
	
	/// <summary>
	/// Хранилище данных.
	/// </summary>
	/// <value>Хранилище данных.</value>
	public global::PixelBuffer3<int> GetData() 
	{
		if ((this.storage == null) && (base.d() == null)) 
		{
			this.Allocate();
		}
		
		return this.storage;
	}
	
	[System.Runtime.CompilerServices.SpecialName]
	protected override global::BufferDescriptor2 GetStorage() 
	{
		return this.storage;
	}
	
	public void Allocate() 
	{
		if (this.eEiFd().HasUsage() || this.N()) 
		{
			this.v();
			return;
		}
		
		try 
		{
			// n() times B() is computed in long; out-of-memory or overflow leaves storage null,
			// and the v() fallback below takes over.
			this.storage = this.eEiFd().CreateDefaultBlock<int>((long)this.n() * this.B(), true);
		}
		catch (global::System.OutOfMemoryException) 
		{
		}
		catch (global::System.OverflowException) 
		{
		}
		
		if (this.storage == null) 
		{
			this.v();
		}
	}
	
	public override void Fill() 
	{
		global::PixelBuffer3<int> buffer = this.storage;
		if (buffer == null) 
		{
			return;
		}
		
		foreach (global::ArraySlice<int> slice in buffer.Y(true))
		{
			int[] items = slice.Items;
			int value = this.j_;
			global::System.Array.Fill<int>(items, value);
		}
	}
	
	protected override void ApplyChanges(object sender, global::CountChangedEventArgs e) 
	{
		global::PixelBuffer3<int> buffer = this.GetData();
		// A positive change, or N(), spills the block to the stream, creating the stream through
		// v() if it is absent, then disposes the block.
		if (e.IsPositive || this.N()) 
		{
			if (buffer != null) 
			{
				if (base.d() == null) 
				{
					this.v();
				}
				
				this.CopyToStream(buffer);
				buffer.Dispose();
				this.storage = null;
			}
		}
		else if (!e.IsPositive && !this.N() && base.d() != null) 
		{
			if (buffer != null) 
			{
				buffer.Dispose();
				this.storage = null;
			}
			
			try 
			{
				buffer = this.eEiFd().CreateDefaultBlock<int>(checked(this.n() * this.B()), true);
				this.I(buffer, buffer.m());
				this.storage = buffer;
			}
			catch (global::System.OutOfMemoryException) 
			{
			}
			catch (global::System.OverflowException) 
			{
			}
		}
	}
	
	private void CopyToStream(global::PixelBuffer3<int> buffer) 
	{
		int offset;
		int count;
		// The copy chunk is 1,048,576 bytes or the buffer's total byte size, whichever is smaller,
		// with base.d used as bytes per element.
		byte[] chunk = new byte[global::System.Math.Min(1048576L, buffer.m() * base.d)];
		base.d().KziFd(0, global::SeekMode.Begin);
		foreach (global::ArraySlice<int> slice in buffer.Y(true)) 
		{
			int byteCount = (int)(slice.Length) * base.d;
			// Each slice is written in pieces of at most 1,048,576 bytes, and BlockCopy offsets
			// count bytes, so 300,000 four-byte ints go out as 1,048,576 then 151,424 bytes.
			for (offset = 0; offset < byteCount; offset = offset + count)
			{
				count = global::System.Math.Min(byteCount - offset, 1048576);
				global::System.Buffer.BlockCopy(slice.Items, offset, chunk, 0, count);
				base.d().KziFd(chunk, 0, count);
			}
		}
	}
}
