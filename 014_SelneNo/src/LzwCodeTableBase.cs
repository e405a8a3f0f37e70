/*
 * Keeps the code-size bookkeeping shared by LZW coders: the clear code is 2^n, end-of-information
 * is the clear code plus 1, and the first free code is the clear code plus 2. The code width
 * starts one bit above the initial size and grows through UpdateCodeSize up to 12 bits, with
 * maxCode tracking 2^width - 1. Subclasses keep their own progress in the protected state fields
 * and buffer, and ResetState zeros the three state integers.
 */
using System;

internal abstract class LzwCodeTableBase
{
	/// <summary>
	/// Accepts sizes 1 to 8. For size 8 this gives a 9-bit width, maxCode 511, clear 256, end 257
	/// and first free 258. For size 1 it gives minimumCodeSize 2, width 2, clear 2, end 3 and first
	/// free 4. availableCodes stays 0 until an UpdateCodeSize call.
	/// </summary>
	protected LzwCodeTableBase(int initialCodeSize, BitOrder bitOrder)
	{
		if (initialCodeSize < 1 || initialCodeSize > 8)
		{
			throw new ArgumentOutOfRangeException(StringTable.GetString(1522895600), StringTable.GetString(1522895589));
		}
		this.minimumCodeSize = Math.Max(initialCodeSize, 2);
		this.codeSize = initialCodeSize + 1;
		this.SetMaxCode((1 << this.codeSize) - 1);
		this.clearCode = 1 << initialCodeSize;
		this.endOfInformationCode = this.GetClearCode() + 1;
		this.firstAvailableCode = this.GetEndOfInformationCode() + 1;
		this.bitOrder = bitOrder;
	}

	public BitOrder GetBitOrder()
	{
		return this.bitOrder;
	}

	public int GetEndOfInformationCode()
	{
		return this.endOfInformationCode;
	}

	public int GetClearCode()
	{
		return this.clearCode;
	}

	public virtual int GetFirstAvailableCode()
	{
		return this.firstAvailableCode;
	}

	public int GetMinimumCodeSize()
	{
		return this.minimumCodeSize;
	}

	protected int GetCodeSize()
	{
		return this.codeSize;
	}

	/// <summary>
	/// Rejects widths outside 2 to 12. maxCode is recomputed only when the width actually changes.
	/// </summary>
	protected void SetCodeSize(int value)
	{
		if (value < 2 || value > 12)
		{
			throw new ArgumentOutOfRangeException(StringTable.GetString(1522895578), StringTable.GetString(1522895567));
		}
		if (this.codeSize != value)
		{
			this.codeSize = value;
			this.SetMaxCode((1 << this.codeSize) - 1);
		}
	}

	protected int GetMaxCode()
	{
		return this.maxCode;
	}

	private void SetMaxCode(int value)
	{
		this.maxCode = value;
	}

	protected int GetAvailableCodes()
	{
		return this.availableCodes;
	}

	private void SetAvailableCodes(int value)
	{
		this.availableCodes = value;
	}

	/// <summary>
	/// Restarts at minimumCodeSize + 1 bits. For an initial size of 1 this is 3 bits, whereas the
	/// constructor starts at 2.
	/// </summary>
	protected virtual void ResetCodeSize()
	{
		this.UpdateCodeSize(this.GetMinimumCodeSize() + 1);
	}

	/// <summary>
	/// Counts the free codes at the given width, for example 512 - 258 = 254 at 9 bits with first
	/// free code 258.
	/// </summary>
	protected virtual int ComputeAvailableCodes(int size)
	{
		return (1 << size) - this.GetFirstAvailableCode();
	}

	protected void UpdateCodeSize()
	{
		this.UpdateCodeSize(this.GetCodeSize() + 1);
	}

	/// <summary>
	/// Clamps the request to 12 bits, so growing from 12 keeps the width at 12 and recomputes
	/// availableCodes at that width.
	/// </summary>
	protected void UpdateCodeSize(int size)
	{
		int newSize = Math.Min(size, 12);
		this.SetCodeSize(newSize);
		this.SetAvailableCodes(this.ComputeAvailableCodes(newSize));
	}

	protected virtual void ResetState()
	{
		this.stateB = (this.stateC = (this.stateA = 0));
	}

	protected int stateA;

	protected int stateB;

	protected int stateC;

	protected byte[] buffer;

	protected int bufferPos;

	private int codeSize;

	private readonly BitOrder bitOrder;

	private readonly int endOfInformationCode;

	private readonly int clearCode;

	private readonly int firstAvailableCode;

	private readonly int minimumCodeSize;

	private int maxCode;

	private int availableCodes;
}
