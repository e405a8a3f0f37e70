/*
 * Decodes the blocks of a progressive JPEG scan. ResetDecoder reads the frame's spectral range and
 * successive-approximation values, then picks one of four modes (DC or AC, first pass or
 * refinement) and the entropy tables; DecodeBlock then sends each block to that mode's method. The
 * AC methods keep eobRun across calls, so one end-of-band run can cover many following blocks.
 * Every decode method counts scanIndex down and calls ResetState when it is zero and the source
 * reports a nonzero MCU index. A shortage of bits from the base class's EnsureBits or
 * TryDecodeSymbol makes a method return -1.
 */
using System;
using SelneNo.FileFormats.Jpeg;

internal sealed partial class JpegScanDecoder : HuffmanDecoderBase
{
	/// <summary>
	/// Number of blocks still to skip in the current end-of-band run; it is kept across calls and
	/// cleared by ResetDecoder and ResetState.
	/// </summary>
	private int eobRun;

	/// <summary>
	/// Table used for every AC symbol; in an AC scan ResetDecoder assigns it from the last
	/// component's selector.
	/// </summary>
	private EntropyTable acTable;

	private ScanState state;

	public JpegScanDecoder(JpegDecodingContext context)
		: base(context)
	{
		// Ten rows of 64 entries, each starting at -1, are handed to the context; ResetDecoder
		// later overwrites the entries in the scan's spectral range.
		int[][] coefficients = new int[10][];
		for (int i = 0; i < coefficients.Length; i++)
		{
			int[] row = new int[64];
			for (int j = 0; j < row.Length; j++)
			{
				row[j] = -1;
			}
			coefficients[i] = row;
		}
		context.SetCoefficients(coefficients);
		acTables = new EntropyTable[4];
	}

	public int DecodeAcFirst(short[][] blocks)
	{
		// scanIndex is the countdown loaded by ResetDecoder; once it is zero, the shared state,
		// eobRun included, is reset before this block is read.
		if (source.GetMcuIndex() != 0 && scanIndex == 0)
		{
			ResetState();
		}
		int index;
		int symbol;
		int result = 0;
		// Inside an end-of-band run the block reads no bits and the method returns 0.
		if (eobRun > 0)
		{
			eobRun--;
		}
		else
		{
			byte spectralStart = source.GetFrame().spectralStart;
			byte spectralEnd = source.GetFrame().spectralEnd;
			short[] block = blocks[0];
			int successiveLow = source.GetFrame().GetSuccessiveLow();
			for (index = spectralStart; index <= spectralEnd; index++)
			{
				if (!TryDecodeSymbol(acTable, out symbol))
				{
					return -1;
				}
				// The high nibble is a zero run and the low nibble a bit count; 0x32 skips three
				// positions and then reads two magnitude bits.
				int run = symbol >> 4;
				symbol &= 0xF;
				if (symbol != 0)
				{
					index += run;
					if (index > spectralEnd || index > 63)
					{
						return -1;
					}
					if (!EnsureBits(symbol))
					{
						return -1;
					}
					run = ReadBits(symbol);
					symbol = HuffmanDecoderBase.ExtendMagnitude(run, symbol);
					block[ZigZagTables.GetZigZagOrder()[index]] = (short)(symbol << successiveLow);
					continue;
				}
				// A zero size with a run below 15 starts an end-of-band run of 2^run blocks plus
				// run extra bits; 0x20 followed by bits 11 gives 4 + 3 = 7, and the decrement
				// counts this block, so six more are skipped.
				if (run != 15)
				{
					eobRun = 1 << run;
					if (run != 0)
					{
						if (!EnsureBits(run))
						{
							return -1;
						}
						run = ReadBits(run);
						eobRun += run;
					}
					eobRun--;
					break;
				}
				// Run 15 with size 0 skips sixteen positions: fifteen here and one from the loop
				// increment.
				index += 15;
			}
			result = 1;
		}
		scanIndex--;
		return result;
	}

	public override int DecodeBlock(short[][] blocks)
	{
		return state switch
		{
			ScanState.DcFirst => DecodeDcFirst(blocks), 
			ScanState.AcFirst => DecodeAcFirst(blocks), 
			ScanState.DcRefine => DecodeDcRefine(blocks), 
			ScanState.AcRefine => DecodeAcRefine(blocks), 
			_ => throw new ArgumentOutOfRangeException(), 
		};
	}

	public override void ResetDecoder()
	{
		if (source.GetMcuIndex() > 0)
		{
			scanIndex = source.GetMcuIndex();
		}
		bool isDcScan = source.GetFrame().spectralStart == 0;
		for (int i = 0; i < source.GetFrame().components.Length; i++)
		{
			for (int j = source.GetFrame().spectralStart; j <= source.GetFrame().spectralEnd; j++)
			{
				// For each frame component, every entry in the spectral range is set to the low
				// successive-approximation value and the DC prediction restarts at zero.
				source.GetCoefficients()[i][j] = source.GetFrame().GetSuccessiveLow();
			}
			dcPredictions[i] = 0;
		}
		// A high successive-approximation value of zero marks a first pass; any other value marks
		// a refinement.
		if (source.GetFrame().GetSuccessiveHigh() == 0)
		{
			state = (isDcScan ? ScanState.DcFirst : ScanState.AcFirst);
		}
		else
		{
			state = (isDcScan ? ScanState.DcRefine : ScanState.AcRefine);
		}
		for (int k = 0; k < source.GetFrame().GetComponentCount(); k++)
		{
			int componentIndex = source.GetFrame().GetComponentIndices()[k];
			NibbleRecord selector = source.GetScanHeader().GetTableSelectors()[componentIndex];
			if (isDcScan)
			{
				if (source.GetFrame().GetSuccessiveHigh() == 0)
				{
					// A first DC pass uses the selector's high nibble both as index into the
					// entropy tables and as slot in acTables; DC refinement reads raw bits and
					// needs no table.
					acTables[selector.HighNibble()] = source.GetEntropyTables()[selector.HighNibble()];
				}
			}
			else
			{
				// AC tables sit 16 entries further into the entropy tables and are chosen by the
				// low nibble.
				acTable = source.GetEntropyTables()[16 | selector.LowNibble()];
			}
		}
		eobRun = 0;
		ResetBitState();
	}

	public int DecodeAcRefine(short[][] blocks)
	{
		if (source.GetMcuIndex() != 0 && scanIndex == 0)
		{
			ResetState();
		}
		// With a low value of 1, positiveBit is 2 and negativeBit is -2: the single bit this pass
		// adds to a coefficient's magnitude.
		int positiveBit = 1 << source.GetFrame().GetSuccessiveLow();
		int negativeBit = -1 << source.GetFrame().GetSuccessiveLow();
		int spectralStart = source.GetFrame().spectralStart;
		int spectralEnd = source.GetFrame().spectralEnd;
		int start = spectralStart;
		if (spectralEnd > 63)
		{
			return -1;
		}
		if (eobRun == 0)
		{
			int index;
			for (index = spectralStart; index <= spectralEnd; index++)
			{
				if (!TryDecodeSymbol(acTable, out var value))
				{
					return -1;
				}
				int run = value >> 4;
				value &= 0xF;
				if (value != 0)
				{
					if (!EnsureBits(1))
					{
						return -1;
					}
					// A new coefficient has magnitude one at this bit level; sign bit 1 gives
					// positiveBit and 0 gives negativeBit.
					value = ((ReadBits(1) == 0) ? negativeBit : positiveBit);
				}
				else if (run != 15)
				{
					// The run is not decremented here; the eobRun block below refines the rest of
					// this block and counts it.
					eobRun = 1 << run;
					if (run == 0)
					{
						break;
					}
					if (!EnsureBits(run))
					{
						return -1;
					}
					run = ReadBits(run);
					eobRun += run;
					break;
				}
				// Each nonzero coefficient takes a correction bit and each zero uses up one of the
				// run. The walk stops on the zero after the run, where the new coefficient goes,
				// or past the spectral end.
				while (true)
				{
					int position = ZigZagTables.GetZigZagOrder()[index];
					short coefficient = blocks[0][position];
					if (coefficient != 0)
					{
						if (!EnsureBits(1))
						{
							return -1;
						}
						// A set correction bit adds this pass's bit away from zero unless the
						// coefficient already has it; -3 becomes -5 when negativeBit is -2.
						if (ReadBits(1) != 0 && (coefficient & positiveBit) == 0)
						{
							if (coefficient >= 0)
							{
								blocks[0][position] += (short)positiveBit;
							}
							else
							{
								blocks[0][position] += (short)negativeBit;
							}
						}
					}
					else
					{
						run--;
						if (run < 0)
						{
							break;
						}
					}
					index++;
					if (index > spectralEnd)
					{
						break;
					}
				}
				if (value != 0)
				{
					if (index > spectralEnd)
					{
						return -1;
					}
					int target = ZigZagTables.GetZigZagOrder()[index];
					blocks[0][target] = (short)value;
				}
			}
			start = index;
		}
		if (eobRun > 0)
		{
			// In an end-of-band run the remaining nonzero coefficients still take correction bits;
			// zeros stay zero.
			for (int j = start; j <= spectralEnd; j++)
			{
				int position = ZigZagTables.GetZigZagOrder()[j];
				short coefficient = blocks[0][position];
				if (coefficient != 0)
				{
					if (!EnsureBits(1))
					{
						return -1;
					}
					if (ReadBits(1) != 0 && (coefficient & positiveBit) == 0)
					{
						if (coefficient >= 0)
						{
							blocks[0][position] += (short)positiveBit;
						}
						else
						{
							blocks[0][position] += (short)negativeBit;
						}
					}
				}
			}
			eobRun--;
		}
		scanIndex--;
		return 1;
	}

	public int DecodeDcRefine(short[][] blocks)
	{
		if (source.GetMcuIndex() != 0 && scanIndex == 0)
		{
			ResetState();
		}
		int componentCount = source.GetFrame().GetComponentCount();
		int successiveLow = source.GetFrame().GetSuccessiveLow();
		for (int i = 0; i < componentCount; i++)
		{
			if (!EnsureBits(1))
			{
				return -1;
			}
			if (ReadBits(1) != 0)
			{
				blocks[i][0] |= (short)(1 << successiveLow);
			}
		}
		scanIndex--;
		return componentCount;
	}

	private int DecodeDcFirst(short[][] blocks)
	{
		if (source.GetMcuIndex() != 0 && scanIndex == 0)
		{
			ResetState();
		}
		int componentCount = source.GetFrame().GetComponentCount();
		for (int i = 0; i < componentCount; i++)
		{
			int componentIndex = source.GetFrame().GetComponentIndices()[i];
			// The decoded symbol is the bit count of the DC difference; zero means no extra bits
			// and a difference of zero.
			if (!TryDecodeSymbol(acTables[source.GetScanHeader().GetTableSelectors()[componentIndex].HighNibble()], out var difference))
			{
				return -1;
			}
			if (difference != 0)
			{
				if (!EnsureBits(difference))
				{
					return -1;
				}
				difference = HuffmanDecoderBase.ExtendMagnitude(ReadBits(difference), difference);
			}
			// Differences are relative to the component's previous DC value: prediction 10 plus
			// difference 3 gives 13, stored as 26 when the low value is 1.
			difference += dcPredictions[componentIndex];
			dcPredictions[componentIndex] = difference;
			blocks[i][0] = (short)(difference << source.GetFrame().GetSuccessiveLow());
		}
		scanIndex--;
		return componentCount;
	}

	protected override void ResetState()
	{
		base.ResetState();
		eobRun = 0;
	}

	protected override int ReadMarker()
	{
		// Masking keeps the result in 0..255.
		return input.ReadByte(false) & 0xFF;
	}
}
