/*
 * Encodes the coefficient blocks of one progressive JPEG scan in one of four modes, DC or AC,
 * first pass or refinement, chosen from the current scan's spectral start and high approximation
 * bit. While collectingStatistics is set, symbols only raise counts in frequencies and no bits are
 * written; GetHuffmanTables builds tables from those counts and clears the flag, after which the
 * same calls write codes through the lookup tables. Finish or Flush must run before a scan's
 * blocks, since they clear counts and pick the mode. Blocks ending in zeros join a pending
 * end-of-band run, with AC refinement bits buffered in correction until that run is written.
 */
using System;
using System.Collections.Generic;

internal sealed partial class ProgressiveScanEncoder : HuffmanEncoderBase
{
	/// <summary>
	/// Number of AC refinement correction bits buffered in correction for the blocks inside the
	/// pending end-of-band run.
	/// </summary>
	private int correctionBitsLen;

	/// <summary>
	/// Count of consecutive blocks whose remaining band was all zero, waiting to be written as one
	/// run symbol; the encode methods write it out on reaching 32767.
	/// </summary>
	private int eobrun;

	private int[] correction;

	private byte acSelector;

	private ScanPhase currPass;

	private bool collectingStatistics;

	/// <summary>
	/// Symbol counts per table selector, 257 slots each so every symbol value from 0 to 255 fits;
	/// filled only while counting.
	/// </summary>
	private readonly long[][] frequencies = new long[4][];

	/// <summary>
	/// Previous DC value per component, indexed by the MCUMembership entry, for differential
	/// coding; Flush sets it back to zeros.
	/// </summary>
	private int[] lastDcValues = new int[5];

	public ProgressiveScanEncoder(EncoderState state, BitStreamWriter writer)
		: base(state, writer)
	{
	}

	public override HuffmanTable[] GetHuffmanTables()
	{
		byte b;
		HuffmanTable huffmanTable;
		List<HuffmanTable> list = new List<HuffmanTable>();
		// The pending run is written first so that, while counting, its symbol is included before
		// tables are built.
		EmitEobrun();
		// Marks selectors already handled, so components sharing a table produce it only once.
		bool[] array = new bool[4];
		JpegScan jpegScan = GetImageSource().GetCurrentItem();
		bool isDcScan = jpegScan.SpectralSelectorStart == 0;
		for (int i = 0; i < jpegScan.Components.Length; i++)
		{
			ComponentInfo componentInfo = GetImageSource().GetColorMap().ComponentInfos[jpegScan.Components[i]];
			huffmanTable = null;
			b = (isDcScan ? componentInfo.DCSelector : componentInfo.ACSelector);
			if (array[b])
			{
				continue;
			}
			if (isDcScan)
			{
				// DC refinement scans write raw bits only and need no table.
				if (jpegScan.ApproxBitPosHigh != 0)
				{
					continue;
				}
				huffmanTable = BuildHuffmanTable(frequencies[b]);
				huffmanTable.TableClass = 0;
				huffmanTable.Destination = b;
			}
			else
			{
				huffmanTable = BuildHuffmanTable(frequencies[b]);
				huffmanTable.TableClass = 1;
				huffmanTable.Destination = b;
			}
			list.Add(huffmanTable);
			array[b] = true;
		}
		// From here on the encode calls write real codes instead of counting.
		collectingStatistics = false;
		return list.ToArray();
	}

	public override void WriteBlock(short[][] displacedBlock)
	{
		switch (currPass)
		{
		case ScanPhase.DcFirst:
			EncodeDcFirst(displacedBlock);
			break;
		case ScanPhase.DcRefine:
			EncodeDcRefine(displacedBlock);
			break;
		case ScanPhase.AcFirst:
			EncodeAcFirst(displacedBlock);
			break;
		case ScanPhase.AcRefine:
			EncodeAcRefine(displacedBlock);
			break;
		default:
			throw new ArgumentOutOfRangeException();
		}
	}

	public override void Reset()
	{
		// The pending run and its correction bits must come before the terminator; both steps do
		// nothing while only counting.
		EmitEobrun();
		FlushBits();
	}

	public override void ApplyScanTables(short[][] displacedBlock)
	{
		// The block passes through the encoder only to count its symbols.
		collectingStatistics = true;
		WriteBlock(displacedBlock);
	}

	public override void Flush()
	{
		// Zeroing the DC predictors restarts differential coding at the start of the scan.
		lastDcValues = new int[5];
		bool isDcScan = GetImageSource().GetCurrentItem().SpectralSelectorStart == 0;
		JpegScan scan = GetImageSource().GetCurrentItem();
		for (int num = 0; num < scan.Components.Length; num++)
		{
			int index = scan.Components[num];
			ComponentInfo componentInfo = GetImageSource().GetColorMap().ComponentInfos[index];
			byte b = (isDcScan ? componentInfo.DCSelector : componentInfo.ACSelector);
			if (!isDcScan)
			{
				acSelector = b;
				if (correction == null)
				{
					// 1000 entries hold every correction bit that can be buffered; see the 937
					// limit in EncodeAcRefine.
					correction = new int[1000];
				}
			}
			if (frequencies[b] == null)
			{
				frequencies[b] = new long[257];
			}
			Array.Clear(frequencies[b], 0, 257);
		}
		// A zero high approximation bit means a first pass over these bits; otherwise the scan
		// refines bits sent earlier.
		if (scan.ApproxBitPosHigh == 0)
		{
			currPass = ((!isDcScan) ? ScanPhase.AcFirst : ScanPhase.DcFirst);
		}
		else
		{
			currPass = ((!isDcScan) ? ScanPhase.AcRefine : ScanPhase.DcRefine);
		}
	}

	public override void Finish()
	{
		// Starts a counting pass, which GetHuffmanTables later ends.
		collectingStatistics = true;
		byte b;
		bool isDcScan = GetImageSource().GetCurrentItem().SpectralSelectorStart == 0;
		JpegScan scan = GetImageSource().GetCurrentItem();
		for (int num = 0; num < scan.Components.Length; num++)
		{
			int index = scan.Components[num];
			ComponentInfo componentInfo = GetImageSource().GetColorMap().ComponentInfos[index];
			b = (isDcScan ? componentInfo.DCSelector : componentInfo.ACSelector);
			acSelector = b;
			if (frequencies[b] == null)
			{
				frequencies[b] = new long[257];
			}
			Array.Clear(frequencies[b], 0, frequencies[b].Length);
		}
		if (scan.ApproxBitPosHigh == 0)
		{
			currPass = (isDcScan ? ScanPhase.DcFirst : ScanPhase.AcFirst);
		}
		else
		{
			currPass = (isDcScan ? ScanPhase.DcRefine : ScanPhase.AcRefine);
			if (!isDcScan)
			{
				correction = new int[1000];
			}
		}
		SetInitialized(true);
	}

	public void EncodeAcFirst(short[][] displacedBlock)
	{
		int num;
		int num2 = 0;
		int num3;
		int bitsPerChannel = GetImageSource().GetFilter().BitsPerChannel;
		for (num3 = GetImageSource().GetCurrentItem().SpectralSelectorStart; num3 <= GetImageSource().GetCurrentItem().SpectralSelectorEnd; num3++)
		{
			// The index table maps a spectral position to its slot in the block array; num2 counts
			// the zero run before the next nonzero value.
			num = displacedBlock[0][LookupTables2.GetIndexTable()[num3]];
			if (num == 0)
			{
				num2++;
				continue;
			}
			int bitsValue;
			// The magnitude is shifted by the low approximation bit; a negative value keeps its
			// one's complement, so -5 with shift 0 gives size 3 and bits whose low three are 010.
			if (num < 0)
			{
				num = -num;
				num >>= GetImageSource().GetCurrentItem().ApproxBitPosLow;
				bitsValue = ~num;
			}
			else
			{
				num >>= GetImageSource().GetCurrentItem().ApproxBitPosLow;
				bitsValue = num;
			}
			// A value shifted down to zero counts as zero for this pass.
			if (num == 0)
			{
				num2++;
				continue;
			}
			// A pending run of empty blocks must be written before any coefficient of this block.
			if (eobrun > 0)
			{
				EmitEobrun();
			}
			// Zero runs longer than 15 are split off as symbol 240, each standing for 16 zeros.
			while (num2 > 15)
			{
				WriteSymbol(isDc: false, acSelector, 240);
				num2 -= 16;
			}
			// num4 becomes the bit length of the shifted magnitude, e.g. 5 gives 3.
			int num4 = 1;
			while ((num >>= 1) != 0)
			{
				num4++;
			}
			if (bitsPerChannel == 8)
			{
				if (num4 > HuffmanEncoderBase.MinWidth)
				{
					throw new Exception(StringDecoder.DecodeString(312991939));
				}
			}
			else
			{
				if (bitsPerChannel != 12)
				{
					throw new NotSupportedException(StringDecoder.DecodeString(312991722));
				}
				if (num4 > HuffmanEncoderBase.MidWidth)
				{
					throw new Exception(StringDecoder.DecodeString(312991939));
				}
			}
			// The symbol packs the zero run into the high four bits and the size into the low
			// four, e.g. run 2 and size 3 give 35.
			WriteSymbol(isDc: false, acSelector, (num2 << 4) + num4);
			WriteBits(bitsValue, num4);
			num2 = 0;
		}
		// Trailing zeros put this block into the end-of-band run, which is written out once it
		// reaches 32767.
		if (num2 <= 0)
		{
			return;
		}
		eobrun++;
		if (eobrun != 32767)
		{
			return;
		}
		EmitEobrun();
	}

	public void EncodeDcFirst(short[][] displacedBlock)
	{
		for (int i = 0; i < GetImageSource().GetQuality(); i++)
		{
			// Arithmetic shift by the low approximation bit, then the difference from the previous
			// DC of the same component.
			int num = displacedBlock[i][0] >> GetImageSource().GetCurrentItem().ApproxBitPosLow;
			int num2 = num - lastDcValues[GetImageSource().GetCurrentItem().MCUMembership[i]];
			lastDcValues[GetImageSource().GetCurrentItem().MCUMembership[i]] = num;
			num = num2;
			// For a negative difference num is decremented so its low bits hold the one's
			// complement: -3 becomes -4, category 2, with low two bits 00.
			if (num2 < 0)
			{
				num2 = -num2;
				num--;
			}
			int num3 = 0;
			for (; num2 != 0; num2 >>= 1)
			{
				num3++;
			}
			int bitsPerChannel = GetImageSource().GetFilter().BitsPerChannel;
			if (bitsPerChannel == 8)
			{
				if (num3 > HuffmanEncoderBase.DefaultWidth)
				{
					throw new Exception(StringDecoder.DecodeString(312991939));
				}
			}
			else
			{
				if (bitsPerChannel != 12)
				{
					throw new NotSupportedException(StringDecoder.DecodeString(312991722));
				}
				if (num3 > HuffmanEncoderBase.MaxWidth)
				{
					throw new Exception(StringDecoder.DecodeString(312991939));
				}
			}
			int index = GetImageSource().GetCurrentItem().MCUMembership[i];
			WriteSymbol(isDc: true, GetImageSource().GetColorMap().ComponentInfos[index].DCSelector, num3);
			// Category 0 carries no extra bits.
			if (num3 != 0)
			{
				WriteBits(num, num3);
			}
		}
	}

	private void WriteBits(int value, int n)
	{
		// While counting, no bits are written and only symbol counts change.
		if (collectingStatistics)
		{
			return;
		}
		Settings.WriteBits(value, n);
	}

	public void EncodeAcRefine(short[][] displacedBlock)
	{
		int num2 = 0;
		int[] array = new int[64];
		JpegScan scan = GetImageSource().GetCurrentItem();
		// The first pass stores each shifted magnitude and records in num2 the last position whose
		// value is exactly 1, meaning it becomes nonzero in this pass.
		for (int i = scan.SpectralSelectorStart; i <= scan.SpectralSelectorEnd; i++)
		{
			int num4 = displacedBlock[0][LookupTables2.GetIndexTable()[i]];
			if (num4 < 0)
			{
				num4 = -num4;
			}
			num4 >>= scan.ApproxBitPosLow;
			array[i] = num4;
			if (num4 == 1)
			{
				num2 = i;
			}
		}
		int num5 = 0;
		int num6 = 0;
		// This block's correction bits are placed after those already buffered for the pending
		// run, starting at num7.
		int num7 = correctionBitsLen;
		for (int j = scan.SpectralSelectorStart; j <= scan.SpectralSelectorEnd; j++)
		{
			int num8 = array[j];
			if (num8 == 0)
			{
				num5++;
				continue;
			}
			// Zero runs over 15 are written as symbol 240 only up to the last newly nonzero value;
			// zeros after it are left to the end-of-band run.
			while (num5 > 15 && j <= num2)
			{
				EmitEobrun();
				WriteSymbol(isDc: false, acSelector, 240);
				num5 -= 16;
				WriteCorrectionBits(num7, num6);
				num7 = 0;
				num6 = 0;
			}
			// A value above 1 was already nonzero, so only its next bit is buffered, to be written
			// after the next symbol.
			if (num8 > 1)
			{
				correction[num7 + num6] = num8 & 1;
				num6++;
				continue;
			}
			// A newly nonzero value: write the pending run, the run symbol with size 1, a sign bit
			// (1 for nonnegative), then the buffered correction bits.
			EmitEobrun();
			WriteSymbol(isDc: false, acSelector, (num5 << 4) + 1);
			num8 = ((displacedBlock[0][LookupTables2.GetIndexTable()[j]] >= 0) ? 1 : 0);
			WriteBits(num8, 1);
			WriteCorrectionBits(num7, num6);
			num7 = 0;
			num6 = 0;
			num5 = 0;
		}
		// Leftover zeros or buffered bits put this block into the end-of-band run.
		if (num5 <= 0 && num6 <= 0)
		{
			return;
		}
		eobrun++;
		correctionBitsLen += num6;
		// Writing the run once more than 937 bits are buffered keeps the buffer within 1000
		// entries, since one block adds at most 63 more bits.
		if (eobrun == 32767 || correctionBitsLen > 937)
		{
			EmitEobrun();
		}
	}

	public void EncodeDcRefine(short[][] displacedBlock)
	{
		for (int i = 0; i < GetImageSource().GetQuality(); i++)
		{
			int num = displacedBlock[i][0];
			// Shifting right by the low approximation bit moves that bit into the lowest place;
			// one bit is written per block.
			WriteBits(num >> GetImageSource().GetCurrentItem().ApproxBitPosLow, 1);
		}
	}

	private void WriteSymbol(bool isDc, byte selector, int value)
	{
		if (collectingStatistics)
		{
			frequencies[selector][value]++;
			return;
		}
		if (!isDc)
		{
			// AC tables sit 16 entries after the DC tables in the lookup table array.
			selector += 16;
		}
		WriteBits(GetImageSource().GetLookupTable()[selector].Ehufco[value], GetImageSource().GetLookupTable()[selector].Ehufsi[value]);
	}

	private void WriteCorrectionBits(int start, int len)
	{
		if (collectingStatistics)
		{
			return;
		}
		for (int i = 0; i < len; i++)
		{
			WriteBits(correction[start + i], 1);
		}
	}

	private void FlushBits()
	{
		if (collectingStatistics)
		{
			return;
		}
		Settings.WriteTerminator();
	}

	private void EmitEobrun()
	{
		if (eobrun <= 0)
		{
			return;
		}
		int value = eobrun;
		int i = 0;
		// i is the floor of log2 of the run length, e.g. a run of 5 gives i = 2, symbol 32, then 5
		// written with two bits.
		while ((value >>= 1) != 0)
		{
			i++;
		}
		// The callers write the run out at 32767, which gives i = 14, the largest value allowed
		// here.
		if (i > 14)
		{
			throw new Exception(StringDecoder.DecodeString(312991982));
		}
		WriteSymbol(isDc: false, acSelector, i << 4);
		if (i != 0)
		{
			WriteBits(eobrun, i);
		}
		eobrun = 0;
		// Buffered correction bits belong after the run symbol and are written out with it.
		WriteCorrectionBits(0, correctionBitsLen);
		correctionBitsLen = 0;
	}
}
