/// <summary>
/// Builds the starting tables for a set of symbol coders bound to one bit stream: two eight-symbol
/// length coders, a larger repeat coder, and a 7168-byte pair table. The constructor must run its
/// steps in this order, because InitLimits computes the slot bases and coder size that
/// InitRepeatCoder reads. The getters return the same coder and array instances the constructor
/// built.
/// </summary>
internal class LzmaTables
{
	private readonly int mSymbolCount;

	private SymbolCoder mLowLengthCoder;

	private SymbolCoder mMidLengthCoder;

	private SymbolCoder mRepeatCoder;

	private int mDistSlotBase;

	private int mAlignBase;

	private int mRepBase;

	private int mCoderSize;

	private byte[] mPairTable;

	private int mDistanceLimit;

	internal LzmaTables(int symbolCount, BitStreamBase stream)
	{
		mSymbolCount = symbolCount;
		InitLimits();
		InitLowLengthCoder(stream);
		InitMidLengthCoder(stream);
		InitRepeatCoder(stream);
		InitPairTable();
	}

	private void InitLimits()
	{
		var n = 1;
		// 1 + (1 << 3n) - 1 equals 8^n. The loop raises n until the limit reaches mSymbolCount;
		// for example, 100 symbols stop at n = 3 with a limit of 512.
		mDistanceLimit = 1 + (1 << 3 * n) - 1;
		while (GetDistanceLimit() < mSymbolCount)
		{
			n++;
			mDistanceLimit = 1 + (1 << 3 * n) - 1;
		}
		// With n = 3 the distance slot base is 280, the align base 281, the rep base 282, and the
		// repeat coder is sized for 283 symbols.
		mDistSlotBase = 256 + 8 * n;
		mAlignBase = mDistSlotBase + 1;
		mRepBase = mAlignBase + 1;
		mCoderSize = mRepBase + 1;
	}

	private void InitLowLengthCoder(BitStreamBase stream)
	{
		mLowLengthCoder = new SymbolCoder(8, stream);
		// Each symbol from 0 to 7 is added twice, once in each of two passes.
		for (var i = 0; i < 2; ++i)
		{
			for (var i2 = 0; i2 < 8; ++i2)
			{
				mLowLengthCoder.AddSymbol(i2);
			}
		}
	}

	private void InitMidLengthCoder(BitStreamBase stream)
	{
		mMidLengthCoder = new SymbolCoder(8, stream);
		for (var i = 0; i < 2; ++i)
		{
			for (var i2 = 0; i2 < 8; ++i2)
			{
				mMidLengthCoder.AddSymbol(i2);
			}
		}
	}

	private void InitRepeatCoder(BitStreamBase stream)
	{
		mRepeatCoder = new SymbolCoder(mCoderSize, stream);
		mRepeatCoder.AddSymbol(256);
		mRepeatCoder.AddSymbol(257);
		// 256 and 257 are added once each, the distance slot base 12 times and the align base 6
		// times; the rep base is not added.
		for (var i = 0; i < 12; ++i)
		{
			mRepeatCoder.AddSymbol(mDistSlotBase);
		}
		for (var i2 = 0; i2 < 6; ++i2)
		{
			mRepeatCoder.AddSymbol(mAlignBase);
		}
	}

	private void InitPairTable()
	{
		mPairTable = new byte[7168];
		var n = 0;
		// 32 × 96 pairs fill the first 6144 bytes, and pair (b, b2) sits at index 2 × (b × 96 +
		// b2).
		for (byte b = 0; b < 32; b++)
		{
			for (byte b2 = 0; b2 < 96; b2++)
			{
				mPairTable[n++] = b;
				mPairTable[n++] = b2;
			}
		}
		// Each byte value then appears four times in a row, which fills the remaining 1024 bytes
		// exactly.
		for (var i = 0; i < 256; ++i)
		{
			mPairTable[n++] = (byte)i;
			mPairTable[n++] = (byte)i;
			mPairTable[n++] = (byte)i;
			mPairTable[n++] = (byte)i;
		}
	}

	internal byte[] GetPairTable()
	{
		return mPairTable;
	}

	internal SymbolCoder GetLowLengthCoder()
	{
		return mLowLengthCoder;
	}

	internal SymbolCoder GetMidLengthCoder()
	{
		return mMidLengthCoder;
	}

	internal SymbolCoder GetRepeatCoder()
	{
		return mRepeatCoder;
	}

	internal int GetDistSlotBase()
	{
		return mDistSlotBase;
	}

	internal int GetAlignBase()
	{
		return mAlignBase;
	}

	internal int GetRepBase()
	{
		return mRepBase;
	}

	internal long GetDistanceLimit()
	{
		return mDistanceLimit;
	}

	internal int GetTotalSymbols()
	{
		// Adds the pair table's 7168 entries to the symbol count given to the constructor.
		return mSymbolCount + 7168;
	}
}
