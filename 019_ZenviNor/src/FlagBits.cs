using System.Collections;

/// <summary>
/// Reads single bits from an eight-byte field; BitArray counts from the lowest bit of the first
/// byte, so bit 33 is bit 1 of the fifth byte.
/// </summary>
internal sealed class FlagBits
{
	private BitArray bits;

	public FlagBits(byte[] data)
	{
		// Any input that is not exactly eight bytes gives all flags false instead of a shorter
		// array that would throw on high indices; a null array throws here.
		if (data.Length != 8)
		{
			bits = new BitArray(new byte[8]);
		}
		else
		{
			bits = new BitArray(data);
		}
	}

	public bool IsFlagBit0()
	{
		FlagBits _ = this;
		bool result = _.bits[0];
		return result;
	}

	public bool IsFlagBit1()
	{
		FlagBits _ = this;
		bool result = _.bits[1];
		return result;
	}

	public bool IsFlagBit2()
	{
		FlagBits _ = this;
		bool result = _.bits[2];
		return result;
	}

	public bool IsFlagBit27()
	{
		FlagBits _ = this;
		bool result = _.bits[27];
		return result;
	}

	public bool IsFlagBit28()
	{
		FlagBits _ = this;
		bool result = _.bits[28];
		return result;
	}

	public bool IsFlagBit29()
	{
		FlagBits _ = this;
		bool result = _.bits[29];
		return result;
	}

	public bool IsFlagBit33()
	{
		FlagBits _ = this;
		bool result = _.bits[33];
		return result;
	}

	public bool IsFlagBit34()
	{
		FlagBits _ = this;
		bool result = _.bits[34];
		return result;
	}

	public bool IsFlagBit35()
	{
		FlagBits _ = this;
		bool result = _.bits[35];
		return result;
	}

	public bool IsFlagBit36()
	{
		FlagBits _ = this;
		bool result = _.bits[36];
		return result;
	}

	public bool IsFlagBit37()
	{
		FlagBits _ = this;
		bool result = _.bits[37];
		return result;
	}

	public bool IsFlagBit38()
	{
		FlagBits _ = this;
		bool result = _.bits[38];
		return result;
	}

	public bool IsFlagBit39()
	{
		FlagBits _ = this;
		bool result = _.bits[39];
		return result;
	}

	public bool IsFlagBit40()
	{
		FlagBits _ = this;
		bool result = _.bits[40];
		return result;
	}

	public bool IsFlagBit41()
	{
		FlagBits _ = this;
		bool result = _.bits[41];
		return result;
	}

	public bool IsFlagBit42()
	{
		FlagBits _ = this;
		bool result = _.bits[42];
		return result;
	}

	public bool IsFlagBit63()
	{
		FlagBits _ = this;
		bool result = _.bits[63];
		return result;
	}
}
