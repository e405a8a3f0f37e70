using System;
using System.Collections.Generic;

/// <summary>
/// Represents a data buffer containing <see cref="int"/> entities.
/// </summary>
internal sealed class IntListView : TypedCoder<IList<int>>
{
	/// <summary>
	/// Initializes a new instance of the <see cref="IntListView"/> class.
	/// </summary>
	/// <param name="region">The region.</param>
	/// <param name="mode">The channel mode.</param>
	/// <param name="cursor">The tile cursor that provides the data.</param>
	public IntListView(IntRect region, ChannelMode mode, TileCursor cursor)
		: base(region, mode, cursor)
	{
		// BottomUp mode reads through GetIntData; every other mode reads through GetIntArray.
		if (mode == ChannelMode.BottomUp)
		{
			this.state = cursor.GetIntData();
		}
		else
		{
			this.state = cursor.GetIntArray();
		}
	}

	/// <summary>
	/// Gets the size of a buffer item in bytes.
	/// </summary>
	/// <value>
	/// The size of a buffer item in bytes.
	/// </value>
	public override int ElementSize
	{
		get
		{
			// An int takes 4 bytes.
			return 4;
		}
	}

	/// <summary>
	/// Gets the type of buffer item.
	/// </summary>
	/// <value>
	/// The type of buffer item.
	/// </value>
	public override Type ElementType
	{
		get
		{
			return typeof(int);
		}
	}

	/// <summary>
	/// Gets a value at passed index.
	/// </summary>
	/// <value>A value at the passed index.</value>
	public int this[int index]
	{
		get
		{
			// With c = 3, index 7 gives b = 2 and m = 1.
			this.b = index / this.c;
			this.m = index % this.c;
			// && binds tighter than ||, so dln alone allows the read; otherwise both m < n and b <
			// B must hold, or 0 is returned.
			if (this.dln || this.m < this.n && this.b < this.B)
			{
				// With v = 0, b = 2, t = 4 and m = 1, the item comes from position 9 of state.
				this.O = this.v + this.b * this.t + this.m;
				return this.state[this.O];
			}

			return default(int);
		}
	}

	/// <summary>
	/// Gathers all data to the passed data buffer.
	/// </summary>
	/// <param name="data">The data.</param>
	public void CopyAll(int[] data)
	{
		// Fills the whole destination, starting from position 0 of this buffer.
		this.CopyRange(0, data, 0, data.Length);
	}

	/// <summary>
	/// Copies data to passed data buffer.
	/// </summary>
	/// <param name="sourceOffset"> the offset within this buffer to get data from.</param>
	/// <param name="destination"> the data buffer to copy to.</param>
	/// <param name="destinationOffset">  the offset within <paramref name="destination"/> to copy data to.</param>
	/// <param name="count"> the count of <see cref="int"/> items to copy.</param>
	public void CopyRange(int sourceOffset, int[] destination, int destinationOffset, int count)
	{
		for (var i = 0; i < count; i++)
		{
			// Every item goes through the indexer, so positions that fail its bounds test are
			// written as 0.
			destination[destinationOffset + i] = this[sourceOffset + i];
		}
	}

	/// <summary>
	/// Copies data to passed data buffer.
	/// </summary>
	/// <param name="sourceOffset"> the offset within this buffer to get data from.</param>
	/// <param name="destination"> the data buffer to copy to.</param>
	/// <param name="destinationOffset">  the offset within <paramref name="destination"/> to copy data to.</param>
	/// <param name="count"> the count of <see cref="int" /> items to copy.</param>
	public override void CopyRangeUntyped(int sourceOffset, Array destination, int destinationOffset, int count)
	{
		// The destination must be an int[] for the items to be copied.
		this.CopyRange(sourceOffset, destination as int[], destinationOffset, count);
	}
}
