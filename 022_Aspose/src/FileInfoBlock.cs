/*
 * Holds ten uint fields and three arrays behind getter and setter pairs, and hands out copies
 * through GetObject. ResetFields zeroes only the ten uint fields and leaves the arrays as they
 * are.
 */
using System;
internal sealed class FileInfoBlock : IObjectSupplier
{
	private uint length2;
	private uint offset2;
	private uint size2;
	private uint flags2;
	private uint mask2;
	private uint index;
	private uint base2;
	private uint limit2;
	private uint capacity2;
	private uint tag2;
	private Dimensions[] entries;
	private uint[] values;
	private uint[] weights;
	public uint Length2()
	{
		return length2;
	}

	public void Length2(uint value)
	{
		length2 = value;
	}

	public uint Offset2()
	{
		return offset2;
	}

	public void Offset2(uint value)
	{
		offset2 = value;
	}

	public uint Size2()
	{
		return size2;
	}

	public void Size2(uint value)
	{
		size2 = value;
	}

	public uint Flags2()
	{
		return flags2;
	}

	public void Flags2(uint value)
	{
		flags2 = value;
	}

	public uint Mask2()
	{
		return mask2;
	}

	public void Mask2(uint value)
	{
		mask2 = value;
	}

	public uint Index()
	{
		return index;
	}

	public void Index(uint value)
	{
		index = value;
	}

	public uint Base2()
	{
		return base2;
	}

	public void Base2(uint value)
	{
		base2 = value;
	}

	public Dimensions[] Entries()
	{
		return entries;
	}

	public void Entries(Dimensions[] value)
	{
		entries = value;
	}

	public uint Limit2()
	{
		return limit2;
	}

	public void Limit2(uint value)
	{
		limit2 = value;
	}

	public uint Capacity2()
	{
		return capacity2;
	}

	public void Capacity2(uint value)
	{
		capacity2 = value;
	}

	public uint[] Values()
	{
		return values;
	}

	public void Values(uint[] value)
	{
		values = value;
	}

	public uint[] Weights()
	{
		return weights;
	}

	public void Weights(uint[] value)
	{
		weights = value;
	}

	public uint Tag2()
	{
		return tag2;
	}

	public void Tag2(uint value)
	{
		tag2 = value;
	}

	public void ResetFields()
	{
		mask2 = (flags2 = (size2 = (length2 = (tag2 = (limit2 = (offset2 = (base2 = (capacity2 = (index = 0u)))))))));
	}
	/// <summary>
	/// Both weights and values must be set, or reading their Length throws NullReferenceException.
	/// </summary>
	public object GetObject()
	{
		// MemberwiseClone copies the uint fields but shares the array references, so weights and
		// values are replaced with fresh arrays below so that the copy doesn't write into this
		// block's data.
		FileInfoBlock copy = (FileInfoBlock)MemberwiseClone();
		int weightCount = weights.Length;
		int valueCount = values.Length;
		copy.weights = new uint[weightCount];
		copy.values = new uint[valueCount];
		// Buffer.BlockCopy counts bytes, not elements, so three weights copy 3 × sizeof(uint) = 12
		// bytes.
		Buffer.BlockCopy(weights, 0, copy.weights, 0, weightCount * sizeof(uint));
		Buffer.BlockCopy(values, 0, copy.values, 0, valueCount * sizeof(uint));
		copy.entries = TileOperations.kxr(entries);
		return copy;
	}
}
