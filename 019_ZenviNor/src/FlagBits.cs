/*
 * Wraps eight bytes as a 64-bit BitArray and exposes selected bit positions as read-only boolean
 * checks. Accessors exist only for positions 0–2, 27–29, 33–42 and 63.
 */
using System.Collections;

internal sealed class FlagBits
{
	private BitArray bits;

	public FlagBits(byte[] data)
	{
		// An array that is not exactly eight bytes long is replaced by eight zero bytes, so every
		// check then returns false. A null array throws at data.Length.
		if (data.Length != 8)
		{
			bits = new BitArray(new byte[8]);
		}
		else
		{
			// BitArray numbers bits least significant first within each byte, so bit n is bit n %
			// 8 of data[n / 8]. For example, IsFlagBit33 reads bit 1 of data[4].
			bits = new BitArray(data);
		}
	}

	public bool IsFlagBit0()
	{
		FlagBits _ = this;
		return _.bits[0];
	}

	public bool IsFlagBit1()
	{
		FlagBits _ = this;
		return _.bits[1];
	}

	public bool IsFlagBit2()
	{
		FlagBits _ = this;
		return _.bits[2];
	}

	public bool IsFlagBit27()
	{
		FlagBits _ = this;
		return _.bits[27];
	}

	public bool IsFlagBit28()
	{
		FlagBits _ = this;
		return _.bits[28];
	}

	public bool IsFlagBit29()
	{
		FlagBits _ = this;
		return _.bits[29];
	}

	public bool IsFlagBit33()
	{
		FlagBits _ = this;
		return _.bits[33];
	}

	public bool IsFlagBit34()
	{
		FlagBits _ = this;
		return _.bits[34];
	}

	public bool IsFlagBit35()
	{
		FlagBits _ = this;
		return _.bits[35];
	}

	public bool IsFlagBit36()
	{
		FlagBits _ = this;
		return _.bits[36];
	}

	public bool IsFlagBit37()
	{
		FlagBits _ = this;
		return _.bits[37];
	}

	public bool IsFlagBit38()
	{
		FlagBits _ = this;
		return _.bits[38];
	}

	public bool IsFlagBit39()
	{
		FlagBits _ = this;
		return _.bits[39];
	}

	public bool IsFlagBit40()
	{
		FlagBits _ = this;
		return _.bits[40];
	}

	public bool IsFlagBit41()
	{
		FlagBits _ = this;
		return _.bits[41];
	}

	public bool IsFlagBit42()
	{
		FlagBits _ = this;
		return _.bits[42];
	}

	public bool IsFlagBit63()
	{
		FlagBits _ = this;
		return _.bits[63];
	}
}
