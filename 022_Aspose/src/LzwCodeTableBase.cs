/*
 * Holds the code-size state of an LZW table read from a bit stream. From a root size of 2 to 8
 * bits it derives the clear code, the end code and the first free code. It also tracks the current
 * code size, the largest code that size can hold, and a code limit. Subclasses call ResetCodeSize
 * to go back to root size plus one and IncreaseCodeSize to grow by one bit up to 12. Both
 * recompute the limit through the overridable AdjustCodeLimit.
 */
using System;

/// <summary>
/// Base of an LZW code table with variable code size.
/// </summary>
internal abstract class LzwCodeTableBase
{
    private const int MaxCodeSize = 12;

    private readonly int minimumCodeSize;
    private readonly int clearCode;
    private readonly int endCode;
    private readonly int firstFreeCode;
    private readonly BitStream bitStream;
    private int currentCodeSize;
    private int codeLimit;
    private int maxCode;

    protected LzwCodeTableBase(int codeSize, BitStream stream)
    {
        // Valid root sizes are 2 to 8; a size of 1 passes the first two checks but is rejected by
        // the check below.
        if (codeSize > 8)
        {
            throw new ArgumentOutOfRangeException(StringTable.DecodeString(2109576706), StringTable.DecodeString(2109576713));
        }

        if (codeSize < 1)
        {
            throw new ArgumentOutOfRangeException(StringTable.DecodeString(2109576769), StringTable.DecodeString(2109576780));
        }

        this.minimumCodeSize = codeSize;
        if (this.minimumCodeSize == 1)
        {
            this.minimumCodeSize = 2;
        }

        if (codeSize + 1 > MaxCodeSize)
        {
            throw new ArgumentOutOfRangeException(StringTable.DecodeString(2109576581), string.Format(StringTable.DecodeString(2109576624), MaxCodeSize));
        }

        if (codeSize < 2)
        {
            throw new ArgumentOutOfRangeException(StringTable.DecodeString(2109576463), StringTable.DecodeString(2109576506));
        }

        // Root size 8 gives current size 9, max code 511, clear code 256, end code 257 and first
        // free code 258.
        this.currentCodeSize = codeSize + 1;
        this.maxCode = (1 << this.currentCodeSize) - 1;
        this.clearCode = 1 << codeSize;
        this.endCode = this.clearCode + 1;
        this.firstFreeCode = this.endCode + 1;
        this.bitStream = stream;
    }

    public BitStream GetBitStream()
    {
        return this.bitStream;
    }

    public int GetEndCode()
    {
        return this.endCode;
    }

    public int GetClearCode()
    {
        return this.clearCode;
    }

    public int GetFirstFreeCode()
    {
        return this.firstFreeCode;
    }

    public int GetMinimumCodeSize()
    {
        return this.minimumCodeSize;
    }

    protected int GetCurrentCodeSize()
    {
        return this.currentCodeSize;
    }

    /// <summary>
    /// Only sizes 2 to 12 are accepted, and maxCode is recomputed only when the size actually
    /// changes.
    /// </summary>
    protected void SetCurrentCodeSize(int codeSize)
    {
        if (codeSize > MaxCodeSize)
        {
            throw new ArgumentOutOfRangeException(StringTable.DecodeString(2109576560), string.Format(StringTable.DecodeString(2109576624), MaxCodeSize));
        }

        if (codeSize < 2)
        {
            throw new ArgumentOutOfRangeException(StringTable.DecodeString(2109576575), StringTable.DecodeString(2109576506));
        }

        if (this.currentCodeSize != codeSize)
        {
            this.currentCodeSize = codeSize;
            this.maxCode = (1 << this.currentCodeSize) - 1;
        }
    }

    protected int GetMaxCode()
    {
        return this.maxCode;
    }

    protected int GetCodeLimit()
    {
        return this.codeLimit;
    }

    protected void UpdateCodeLimit()
    {
        // The limit is the number of codes left above the first free code at the current size; for
        // root 8 at size 9 that is 512 - 258 = 254 before AdjustCodeLimit.
        this.codeLimit = this.AdjustCodeLimit((1 << this.GetCurrentCodeSize()) - this.GetFirstFreeCode());
    }

    protected void ResetCodeSize()
    {
        // Starts again from root size plus one, the size the constructor sets, capped at 12.
        int codeSize = this.minimumCodeSize + 1;
        if (codeSize > MaxCodeSize)
        {
            codeSize = MaxCodeSize;
        }

        this.SetCurrentCodeSize(codeSize);
        this.codeLimit = this.AdjustCodeLimit((1 << this.GetCurrentCodeSize()) - this.GetFirstFreeCode());
    }

    /// <summary>
    /// The default returns the limit unchanged; an override can shift it for a variant of the
    /// format.
    /// </summary>
    protected virtual int AdjustCodeLimit(int limit)
    {
        return limit;
    }

    protected void IncreaseCodeSize()
    {
        // Once at 12 bits the size stays at 12, and the limit is still recomputed.
        int codeSize = this.currentCodeSize + 1;
        if (codeSize > MaxCodeSize)
        {
            codeSize = MaxCodeSize;
        }

        this.SetCurrentCodeSize(codeSize);
        this.codeLimit = this.AdjustCodeLimit((1 << this.GetCurrentCodeSize()) - this.GetFirstFreeCode());
    }
}
