/// <summary>
/// Builds a starting state from a window size: three DynamicTree tables with preset touch counts, a
/// set of code numbers, and a 7168-byte preset buffer. The constructor picks the smallest level
/// whose maxCodeValue reaches windowSize and derives the dynamic codes from that level. The getters
/// then hand these objects and values out by reference.
/// </summary>
internal class CompressionDictionary
{
	private readonly int windowSize;

	private DynamicTree firstTable;

	private DynamicTree secondTable;

	private DynamicTree codeTable;

	private int firstDynamicCode;

	private int secondDynamicCode;

	private int thirdDynamicCode;

	private int codeCount;

	private byte[] rawBuffer;

	private int maxCodeValue;

	internal CompressionDictionary(int size, BitEncoderBase encoder)
	{
		windowSize = size;
		int level = 1;
		// maxCodeValue is 1 << 3*level, giving 8, 64, 512 and so on, and the loop raises the level
		// until it reaches windowSize. For windowSize 4096, level 4 gives exactly 4096 and the
		// loop stops.
		maxCodeValue = 1 + (1 << 3 * level) - 1;
		while (GetMaxCodeValue() < windowSize)
		{
			level++;
			maxCodeValue = 1 + (1 << 3 * level) - 1;
		}
		// The dynamic codes follow 256 plus 8 per level. At level 4 they are 288, 289 and 290, and
		// codeCount is 291.
		firstDynamicCode = 256 + 8 * level;
		secondDynamicCode = firstDynamicCode + 1;
		thirdDynamicCode = secondDynamicCode + 1;
		codeCount = thirdDynamicCode + 1;
		firstTable = new DynamicTree(8, encoder);
		// Each of the eight symbols is touched twice, so all of them start with the same number of
		// touches.
		for (int i = 0; i < 2; i++)
		{
			for (int j = 0; j < 8; j++)
			{
				firstTable.Touch(j);
			}
		}
		secondTable = new DynamicTree(8, encoder);
		for (int j = 0; j < 2; j++)
		{
			for (int k = 0; k < 8; k++)
			{
				secondTable.Touch(k);
			}
		}
		// codeTable spans codeCount symbols. 256 and 257 are touched once, firstDynamicCode twelve
		// times, secondDynamicCode six times, and thirdDynamicCode not at all.
		codeTable = new DynamicTree(codeCount, encoder);
		codeTable.Touch(256);
		codeTable.Touch(257);
		for (int j = 0; j < 12; j++)
		{
			codeTable.Touch(firstDynamicCode);
		}
		for (int j = 0; j < 6; j++)
		{
			codeTable.Touch(secondDynamicCode);
		}
		// The 7168 bytes are filled exactly: 32 × 96 byte pairs take 6144 bytes, then every byte
		// value repeated four times takes 1024.
		rawBuffer = new byte[7168];
		int position = 0;
		for (byte b = 0; b < 32; b++)
		{
			for (byte b2 = 0; b2 < 96; b2++)
			{
				rawBuffer[position++] = b;
				rawBuffer[position++] = b2;
			}
		}
		for (int k = 0; k < 256; k++)
		{
			rawBuffer[position++] = (byte)k;
			rawBuffer[position++] = (byte)k;
			rawBuffer[position++] = (byte)k;
			rawBuffer[position++] = (byte)k;
		}
	}

	internal byte[] GetRawBuffer()
	{
		return rawBuffer;
	}

	internal DynamicTree GetFirstTable()
	{
		return firstTable;
	}

	internal DynamicTree GetSecondTable()
	{
		return secondTable;
	}

	internal DynamicTree GetCodeTable()
	{
		return codeTable;
	}

	internal int GetFirstDynamicCode()
	{
		return firstDynamicCode;
	}

	internal int GetSecondDynamicCode()
	{
		return secondDynamicCode;
	}

	internal int GetThirdDynamicCode()
	{
		return thirdDynamicCode;
	}

	internal long GetMaxCodeValue()
	{
		return maxCodeValue;
	}

	/// <summary>
	/// The length is the window plus the 7168-byte preset region.
	/// </summary>
	internal int GetBufferLength()
	{
		return windowSize + 7168;
	}
}
