/*
 * Base for JPEG entropy encoders. It holds the scan data and bit writer passed to the constructor,
 * keeps a finished flag for subclasses, and declares the encode, reset, finish and trailer steps
 * that subclasses implement. BuildHuffmanTable derives a code table from symbol counts, capping
 * code lengths at 16.
 */
using System;
using SelneNo.FileFormats.Jpeg;

internal abstract class JpegEncoderBase2
{
	protected BitWriter3 entropyWriter;

	private bool finished;

	private JpegScanState2 imageData;

	protected static int HighPrecisionBits;

	protected static int LowPrecisionBits;

	protected static int MaxCodeLength;

	protected static int MaxCodeLengthMinusOne;

	public bool IsFinished()
	{
		return finished;
	}

	protected void SetFinished(bool value)
	{
		finished = value;
	}

	public JpegScanState2 GetImageData()
	{
		return imageData;
	}

	private void SetImageData(JpegScanState2 value)
	{
		imageData = value;
	}

	public abstract EntropyTable[] GetEntropyTables();

	public abstract void EncodeBlocks(short[][] dcTables);

	public abstract void Reset();

	public abstract void EncodeDcBlocks(short[][] acTables);

	public abstract void Finish();

	public abstract void WriteTrailer();

	protected JpegEncoderBase2(JpegScanState2 stream, BitWriter3 entropyWriter)
	{
		if (stream == null)
		{
			throw new ArgumentNullException(StringTable.GetString(1522711293));
		}
		if (entropyWriter == null)
		{
			throw new ArgumentNullException(StringTable.GetString(1522711270));
		}
		SetImageData(stream);
		this.entropyWriter = entropyWriter;
	}

	internal static EntropyTable BuildHuffmanTable(long[] freq)
	{
		byte[] array = new byte[33];
		EntropyTable entropyTable = new EntropyTable();
		int[] array2 = new int[257];
		int[] array3 = new int[257];
		for (int i = 0; i < 257; i++)
		{
			array3[i] = -1;
		}
		// Symbol 256 gets a count of 1 so that it takes one code of the longest length, which is
		// dropped at the end. freq needs at least 257 entries and is changed in place.
		freq[256] = 1L;
		while (true)
		{
			int num = -1;
			long num2 = long.MaxValue;
			for (int j = 0; j <= 256; j++)
			{
				// The <= test favors the later index on ties. Each merge adds one bit to every
				// symbol chained behind either root through array3.
				if (freq[j] != 0L && freq[j] <= num2)
				{
					num2 = freq[j];
					num = j;
				}
			}
			int num3 = -1;
			num2 = long.MaxValue;
			for (int k = 0; k <= 256; k++)
			{
				if (freq[k] != 0L && freq[k] <= num2 && k != num)
				{
					num2 = freq[k];
					num3 = k;
				}
			}
			if (num3 < 0)
			{
				break;
			}
			freq[num] += freq[num3];
			freq[num3] = 0L;
			array2[num]++;
			while (array3[num] >= 0)
			{
				num = array3[num];
				array2[num]++;
			}
			array3[num] = num3;
			array2[num3]++;
			while (array3[num3] >= 0)
			{
				num3 = array3[num3];
				array2[num3]++;
			}
		}
		for (int l = 0; l <= 256; l++)
		{
			if (array2[l] != 0)
			{
				array[array2[l]]++;
			}
		}
		int num4;
		// Lengths over 16 are cut down by removing two codes of length i, adding one at i - 1, and
		// turning one shorter code at length j into two at length j + 1, which keeps the Kraft sum
		// unchanged.
		for (num4 = 32; num4 > 16; num4--)
		{
			while (array[num4] > 0)
			{
				int num5 = num4 - 2;
				while (array[num5] == 0)
				{
					num5--;
				}
				array[num4] -= 2;
				array[num4 - 1]++;
				array[num5 + 1] += 2;
				array[num5]--;
			}
		}
		while (array[num4] == 0)
		{
			num4--;
		}
		// Removes the code held by the reserved symbol 256 from the longest remaining length.
		array[num4]--;
		entropyTable.dmvz(array);
		int num6 = 0;
		// Symbols are listed by code length, then by value, and only 0 to 255 are listed.
		for (int m = 1; m <= 32; m++)
		{
			for (int n = 0; n <= 255; n++)
			{
				if (array2[n] == m)
				{
					entropyTable.dmwk()[num6++] = (byte)n;
				}
			}
		}
		entropyTable.dmxd();
		return entropyTable;
	}

	static JpegEncoderBase2()
	{
		HighPrecisionBits = 11;
		LowPrecisionBits = 10;
		MaxCodeLength = 15;
		MaxCodeLengthMinusOne = 14;
	}
}
