/*
 * Gathers symbol counts for a JPEG scan, builds Huffman tables from them, and then writes coded
 * values through a bit writer. Counters and tables sit in four slots chosen by each frame
 * component's high nibble, so components with the same table id share counts and codes. A caller
 * first runs AllocateFrequencyTables, the counting methods and BuildHuffmanTables, and then
 * AssignEntropyTables, the encoding methods and finally FlushWriter.
 */
using System;
using System.Collections.Generic;
using Aspose.PSD.FileFormats.Jpeg;

internal sealed class HuffmanEncoder
{
	public HuffmanEncoder(JpegFrame coefficient, BitWriter filter)
	{
		if (coefficient == null)
		{
			throw new ArgumentNullException(StringTable.DecodeString(2109614969));
		}
		if (filter == null)
		{
			throw new ArgumentNullException(StringTable.DecodeString(2109614948));
		}
		this.frame = coefficient;
		this.writer = filter;
	}

	/// <summary>
	/// Creates one 257-entry counter array for each distinct table id among the scan's components;
	/// a slot that is already allocated keeps its counts.
	/// </summary>
	public void AllocateFrequencyTables()
	{
		ScanHeader jpeg = this.frame.GetScanHeader();
		for (int i = 0; i < jpeg.componentIds.Length; i++)
		{
			int num = this.frame.GetFrameHeader().GetComponents()[jpeg.componentIds[i]].GetHighNibble();
			if (this.frequencies[num] == null)
			{
				this.frequencies[num] = new long[257];
			}
		}
	}

	public void CountBlockFrequencies(short[] quantizedBlock)
	{
		ScanHeader jpeg = this.frame.GetScanHeader();
		for (int i = 0; i < this.frame.GetScanComponentCount(); i++)
		{
			int index = jpeg.GetDcPredictors()[i];
			LayerBlendHeader component = this.frame.GetFrameHeader().GetComponents()[index];
			HuffmanEncoder.CountFrequency(quantizedBlock[i], this.frequencies[(int)component.GetHighNibble()]);
		}
	}

	public void CountDcFrequency(short value)
	{
		LayerBlendHeader frameComponent = this.frame.GetFrameHeader().GetComponents()[0];
		HuffmanEncoder.CountFrequency(value, this.frequencies[(int)frameComponent.GetHighNibble()]);
	}

	/// <summary>
	/// The bool array marks ids that are already built, so two components with id 1 yield only one
	/// table, tagged class 0 with that id.
	/// </summary>
	public EntropyTable[] BuildHuffmanTables()
	{
		List<EntropyTable> list = new List<EntropyTable>();
		bool[] array = new bool[4];
		ScanHeader jpeg = this.frame.GetScanHeader();
		for (int i = 0; i < jpeg.componentIds.Length; i++)
		{
			int index = jpeg.componentIds[i];
			LayerBlendHeader component = this.frame.GetFrameHeader().GetComponents()[index];
			byte b = component.GetHighNibble();
			if (!array[(int)b])
			{
				EntropyTable item = JpegCodecBase.BuildEntropyTable(this.frequencies[(int)b]);
				item.SetClass(0);
				item.SetId(b);
				list.Add(item);
				array[(int)b] = true;
			}
		}
		return list.ToArray();
	}

	/// <summary>
	/// Looks up tables in the frame's own collection, not in the array that BuildHuffmanTables
	/// returns, and the first table whose id matches is used.
	/// </summary>
	public void AssignEntropyTables()
	{
		for (int i = 0; i < this.frame.GetScanComponentCount(); i++)
		{
			int index = this.frame.GetScanHeader().GetDcPredictors()[i];
			LayerBlendHeader frameComponent = this.frame.GetFrameHeader().GetComponents()[index];
			foreach (EntropyTable instance in this.frame.GetEntropyTables().Values)
			{
				EntropyTable entropyTable = instance;
				if (entropyTable != null && entropyTable.GetId() == frameComponent.GetHighNibble())
				{
					this.tables[(int)frameComponent.GetHighNibble()] = entropyTable;
					break;
				}
			}
		}
	}

	public void FlushWriter()
	{
		this.writer.WriteTerminator();
	}

	public void EncodeBlock(short[] quantizedBlock, int blockCount)
	{
		ScanHeader jpeg = this.frame.GetScanHeader();
		for (int i = 0; i < blockCount; i++)
		{
			int index = jpeg.GetDcPredictors()[i];
			LayerBlendHeader component = this.frame.GetFrameHeader().GetComponents()[index];
			this.EncodeValue(quantizedBlock[i], this.tables[(int)component.GetHighNibble()]);
		}
	}

	public void EncodeDcValue(short value)
	{
		LayerBlendHeader frameComponent = this.frame.GetFrameHeader().GetComponents()[0];
		this.EncodeValue(value, this.tables[(int)frameComponent.GetHighNibble()]);
	}

	/// <summary>
	/// Counts the value's magnitude category, which is the bit length of its absolute value: 0 goes
	/// to slot 0, -5 (binary 101) to slot 3, and -32768 to slot 16.
	/// </summary>
	private static void CountFrequency(short value, long[] counts)
	{
		int num = (int)value;
		if (num < 0)
		{
			num = -num;
		}
		int num2 = 0;
		while (num != 0)
		{
			num2++;
			num >>= 1;
		}
		long num3 = counts[num2];
		counts[num2] = num3 + 1L;
	}

	/// <summary>
	/// As in JPEG, a negative value is sent as value minus one after its category code, so -5 goes
	/// out as the code for category 3 followed by the low three bits of -6, which are 010.
	/// </summary>
	private void EncodeValue(short value, EntropyTable table)
	{
		int num = (int)value;
		int num2 = num;
		if (num < 0)
		{
			num = -num;
			num2--;
		}
		int num3 = 0;
		while (num != 0)
		{
			num3++;
			num >>= 1;
		}
		this.writer.WriteBits(table.GetEhufco()[num3], table.GetEhufsi()[num3]);
		if (num3 != 0)
		{
			this.writer.WriteBits(num2, num3);
		}
	}

	private JpegFrame frame;

	private BitWriter writer;

	private readonly long[][] frequencies = new long[4][];

	private readonly EntropyTable[] tables = new EntropyTable[4];
}
