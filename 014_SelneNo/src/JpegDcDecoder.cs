/*
 * Decodes Huffman-coded values, one per block of an MCU, from the bit reader held by the base
 * class. InitializeScan must run first: for each block it finds the entropy table whose
 * Destination equals that component's DC selector, stores it at that selector's slot, then clears
 * the bit buffer. The decode methods look tables up by selector and pass them to DecodeValue,
 * which reads a symbol and its extra bits and extends them into a signed value.
 */
using System;

internal sealed class JpegDcDecoder : HuffmanDecoderBase
{
	public JpegDcDecoder(JpegDecodeState bitReader) : base(bitReader)
	{
		this.acTables = new HuffmanTable[10];
	}

	public override int DecodeBlock(short[][] array)
	{
		throw new NotSupportedException();
	}

	public override void InitializeScan()
	{
		int i = 0;
		while (i < this.source.JpegScan.BlocksInMcu)
		{
			int num = this.GetSource().JpegScan.MCUMembership[i];
			ComponentInfo componentInfo = this.source.JpegFrame.ComponentInfos[num];
			foreach (HuffmanTable table in this.source.EntropyTables.Values)
			{
				if (table.Destination == componentInfo.DCSelector)
				{
					this.acTables[(int)componentInfo.DCSelector] = table;
					break;
				}
			}
			i++;
		}
		this.ClearBitBuffer();
	}

	/// <summary>
	/// Always uses the first component's DC selector, whatever block is being decoded.
	/// </summary>
	public bool DecodeDc(ref short num)
	{
		ComponentInfo componentInfo = this.source.JpegFrame.ComponentInfos[0];
		return this.DecodeValue(ref num, this.acTables[(int)componentInfo.DCSelector]);
	}

	/// <summary>
	/// Fills values in MCU order, values[i] for block i, and returns false at the first value the
	/// bit reader cannot supply; entries written before that keep their values.
	/// </summary>
	public bool DecodeBlock(short[] values)
	{
		JpegScan jpegScan = this.source.JpegScan;
		for (int i = 0; i < jpegScan.BlocksInMcu; i++)
		{
			int num = jpegScan.MCUMembership[i];
			ComponentInfo componentInfo = this.source.JpegFrame.ComponentInfos[num];
			short num2 = 0;
			if (!this.DecodeValue(ref num2, this.acTables[(int)componentInfo.DCSelector]))
			{
				return false;
			}
			values[i] = num2;
		}
		return true;
	}

	/// <summary>
	/// The symbol is the count of extra bits; for 0 and 16 no bits are read and ExtendValue gets 0
	/// with that size. Returns false, leaving num unchanged, if the symbol or its bits cannot be
	/// read.
	/// </summary>
	private bool DecodeValue(ref short num, HuffmanTable table)
	{
		int num2;
		if (!this.TryDecodeSymbol(table, out num2))
		{
			return false;
		}
		int num3 = 0;
		if (num2 != 0)
		{
			if (num2 != 16)
			{
				if (!this.EnsureBits(num2))
				{
					return false;
				}
				num3 = this.ReadBits(num2);
			}
		}
		num = (short)HuffmanDecoderBase.ExtendValue(num3, num2);
		return true;
	}

	public void ResetDecoder()
	{
		base.ResetBitReader();
	}
}
