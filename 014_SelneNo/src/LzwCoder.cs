/*
 * Keeps the code-width bookkeeping shared by LZW coders. The minimum code size (1 to 8) fixes the
 * reserved codes: the clear code is 2^min, end-of-information is the next code, and dictionary
 * entries start right after. The code size starts at min+1 bits with a mask of that many low bits
 * and can grow to at most 12. SetCodeSize clamps the width, updates the mask, and stores in
 * bitOffset the number of codes that width leaves after the reserved ones.
 */
using System;

#region Classes

internal abstract class LzwCoder
{
	#region Fields
	protected int currentCode;
	protected int previousCode;
	protected int lastCode;
	protected byte[] outputBuffer;
	protected int bufferPosition;
	private int codeSize;
	private readonly EncoderKind encoderType;
	private readonly int eoiCode;
	private readonly int clearCode;
	private readonly int indexShift;
	private readonly int tableSize;
	private int codeMask;
	private int bitOffset;
	#endregion

	#region Constructors
	protected LzwCoder(int minCodeSize, EncoderKind encoderKind)
	{
		if (minCodeSize < 1 || minCodeSize > 8)
		{
			throw new ArgumentOutOfRangeException(StringDecoder.DecodeString(312531408), StringDecoder.DecodeString(312531431));
		}
		// Example: minCodeSize 1 gives clear code 2, EOI 3, first entry 4 and a starting width of
		// 2 bits. TableSize is 2, though, so a reset goes to 3 bits.
		tableSize = Math.Max(minCodeSize, 2);
		codeSize = minCodeSize + 1;
		SetCodeMask((1 << codeSize) - 1);
		clearCode = 1 << minCodeSize;
		eoiCode = ClearCode + 1;
		indexShift = EoiCode + 1;
		encoderType = encoderKind;
	}
	#endregion

	#region Properties
	public EncoderKind EncoderType
	{
		get
		{
			return encoderType;
		}
	}

	public int EoiCode
	{
		get
		{
			return eoiCode;
		}
	}

	public int ClearCode
	{
		get
		{
			return clearCode;
		}
	}

	public virtual int IndexShift
	{
		get
		{
			return indexShift;
		}
	}

	public int TableSize
	{
		get
		{
			return tableSize;
		}
	}
	#endregion

	#region Methods
	protected int GetCodeSize()
	{
		return codeSize;
	}

	/// <summary>
	/// Widths outside 2..12 throw. The mask is recomputed only when the width actually changes.
	/// </summary>
	protected void ApplyCodeSize(int newSize)
	{
		if (newSize < 2 || newSize > 12)
		{
			throw new ArgumentOutOfRangeException(StringDecoder.DecodeString(312531334), StringDecoder.DecodeString(312531357));
		}
		if (codeSize != newSize)
		{
			codeSize = newSize;
			SetCodeMask((1 << codeSize) - 1);
		}
	}

	protected int GetCodeMask()
	{
		return codeMask;
	}

	private void SetCodeMask(int mask)
	{
		codeMask = mask;
	}

	protected int GetBitOffset()
	{
		return bitOffset;
	}

	private void SetBitOffset(int offset)
	{
		bitOffset = offset;
	}

	protected virtual void ResetCodeSize()
	{
		SetCodeSize(TableSize + 1);
	}

	/// <summary>
	/// Example: 9 bits with IndexShift 258 gives 512 - 258 = 254.
	/// </summary>
	protected virtual int ComputeMaxCode(int bits)
	{
		var limit = 1 << bits;
		var maxCode = limit - IndexShift;
		return maxCode;
	}

	protected void IncreaseCodeSize()
	{
		SetCodeSize(GetCodeSize() + 1);
	}

	protected void SetCodeSize(int size)
	{
		var clamped = System.Math.Min(size, 12);
		ApplyCodeSize(clamped);
		SetBitOffset(ComputeMaxCode(clamped));
	}

	/// <summary>
	/// Clears only the code-tracking fields; code size, mask and buffer position are left as they
	/// are.
	/// </summary>
	protected virtual void FlushCodes()
	{
		currentCode = 0;
		lastCode = 0;
		previousCode = 0;
	}
	#endregion
}
#endregion
