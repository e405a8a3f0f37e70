/// <summary>
/// Abstract base for codecs that expose a primary and a secondary byte array, a set of byte tables
/// and a per-bit predicate, with shared helpers built on those hooks. ConcatenateParts joins the
/// two arrays, primary first, and BuildMask packs the IsBitSet answers into an integer.
/// </summary>
[StringValue]
internal abstract class BitFieldCodec
{
	private int count;

	public BitFieldCodec(int number)
	{
		count = number;
	}

	internal abstract int GetPrimaryLength();

	internal abstract int GetSecondaryLength();

	internal abstract byte[] GetPrimaryBytes();

	internal abstract byte[] GetSecondaryBytes();

	internal abstract byte[][] GetTableSet();

	internal abstract void SetKeyBytes(byte[] mask);

	protected abstract bool IsBitSet(int tag);

	protected abstract int GetBitCount();

	public int GetCount()
	{
		return count;
	}

	/// <summary>
	/// Each inner table is a separate 256-byte copy of one template in which entry i holds i, so no
	/// two tables share storage; a value of 0 gives an empty outer array.
	/// </summary>
	internal static byte[][] CreateIdentityTables(int value)
	{
		byte[][] alpha = new byte[value][];

		byte[] alphaValues = new byte[256];
		for (int i = 0; i < 256; i++)
		{
			alphaValues[i] = (byte) i;
		}

		for (int i = 0; i < value; i++)
		{
			alpha[i] = new byte[256];
			System.Array.Copy(alphaValues, alpha[i], 256);
		}

		return alpha;
	}

	/// <summary>
	/// Example: TestBit(5, 2) computes 5 &amp; 4 = 4, which equals the mask, so it returns true.
	/// </summary>
	internal static bool TestBit(int value, int index)
	{
		return (value & (byte) (1 << index)) == (byte) (1 << index);
	}

	internal byte[] ConcatenateParts()
	{
		byte[] header = GetPrimaryBytes();
		byte[] value = GetSecondaryBytes();
		byte[] buff = new byte[header.Length + value.Length];

		System.Array.Copy(header, 0, buff, 0, header.Length);
		System.Array.Copy(value, 0, buff, header.Length, value.Length);
		return buff;
	}

	/// <summary>
	/// Example: with GetBitCount 3 and only bits 0 and 2 set, the loop ORs in 1 and then 4 and
	/// returns 5.
	/// </summary>
	internal int BuildMask()
	{
		int value = 0;
		for (int i = 0; i < GetBitCount(); i++)
		{
			if (IsBitSet(i))
			{
				value |= (byte) (1 << i);
			}
		}

		return value;
	}
}
