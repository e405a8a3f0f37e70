using System;
using System.IO;

/// <summary>
/// Packs bit codes into bytes, inserting a zero byte after every 0xFF byte.
/// </summary>
internal sealed class BitWriter
{
	#region Fields

	private readonly DataWriter output;
	private int buffer;
	private int bitCount;

	#endregion

	#region Constructor

	/// <summary>
	/// Constructor
	/// </summary>
	/// <param name="stream">Stream</param>
	public BitWriter(DataWriter stream)
	{
		this.output = stream;

		this.bitCount = 0;
		this.buffer = 0;
	}

	#endregion

	#region Methods

	/// <summary>
	/// Get the underlying <see cref="DataWriter"/> instance.
	/// </summary>
	/// <returns>The underlying <see cref="DataWriter"/> instance</returns>
	public DataWriter GetOutput()
	{
		return this.output;
	}

	/// <summary>
	/// Encodes given 'data' of specified 'numBits' and places it into the bitstream.
	/// </summary>
	/// <param name="data">Data</param>
	/// <param name="numBits">N0 of Bits</param>
	public void WriteBits(int data, int numBits)
	{
		if (numBits == 0)
		{
			throw new Exception("Non- positive number of bits");
		}

		int tmp = data;
		int actBits = this.bitCount;
		tmp = tmp & ((1 << numBits) - 1);
		actBits += numBits;
		tmp <<= (24 - actBits);
		tmp |= this.buffer;

		while (actBits >= 8)
		{
			int v = (tmp >> 16) & 0xff;
			this.output.WriteByte((byte)v);
			if (v == 0xff)
			{
				this.output.WriteByte((byte)0x00);
			}

			tmp <<= 8;
			actBits -= 8;
		}

		this.buffer = tmp;
		this.bitCount = actBits;
	}

	/// <summary>
	/// Pads the pending bits with ones to a byte boundary and resets the state.
	/// </summary>
	public void WriteTerminator()
	{
		this.WriteBits(0x7F, 7);
		this.buffer = 0;
		this.bitCount = 0;
	}

	#endregion
}
