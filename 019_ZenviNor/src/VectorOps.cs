internal class VectorOps
{
    /// <summary>
    /// Number of elements each add or subtract touches; it must be set before any operation.
    /// </summary>
    protected int Count;

    public virtual ClassKind GetCode()
    {
        return default(ClassKind);
    }

    public virtual void Configure(IntView view, int count)
    {
        Count = count;
    }

    public virtual void SetCount(int count)
    {
        Count = count;
    }

    /// <summary>
    /// Perform subtraction operation
    /// </summary>
    /// <param name="op1">First operand</param>
    /// <param name="op2">Second operand</param>
    /// <param name="result">The result object</param>
    /// <param name="resultOffset">The number of elements to skip in the resulting array</param>
    /// <param name="extraOffset">An additional number of elements to skip in the resulting array</param>
    public virtual void Subtract(IntView op1, int op1Offset, IntView op2,
        int op2Offset, IntView result, int resultOffset, int extraOffset)
    {
        // Both offsets only shift the result index, so resultOffset 2 with extraOffset 3 writes
        // from index 5.
        resultOffset += extraOffset;
        for (int i = 0; i < Count; i++)
        {
            // Integer subtraction runs unchecked by default, so overflow wraps.
            result[resultOffset + i] = op1[op1Offset + i] - op2[op2Offset + i];
        }
    }

    /// <summary>
    /// Perform subtraction operation
    /// </summary>
    /// <param name="op1">First operand</param>
    /// <param name="op2">Second operand</param>
    /// <param name="result">The result object</param>
    /// <param name="resultOffset">The number of elements to skip in the resulting array</param>
    public void Subtract(IntView op1, IntView op2, IntView result, int resultOffset)
    {
        // Operands start at 0; the given offset is passed as the extra offset, with base offset 0.
        Subtract(op1, 0, op2, 0, result, 0, resultOffset);
    }

    /// <summary>
    /// Perform addition operation
    /// </summary>
    /// <param name="op1">First operand</param>
    /// <param name="op2">Second operand</param>
    /// <param name="result">The result object</param>
    /// <param name="resultOffset">The number of elements to skip in the resulting array</param>
    public virtual void Add(IntView op1, int op1Offset, IntView op2, int op2Offset, IntView result,
        int resultOffset)
    {
        // Every view must hold at least offset plus Count elements from its start.
        for (int i = 0; i < Count; i++)
        {
            result[i + resultOffset] = op1[i + op1Offset] + op2[i + op2Offset];
        }
    }

    /// <summary>
    /// Perform addition operation
    /// </summary>
    /// <param name="op1">First operand</param>
    /// <param name="op2">Second operand</param>
    /// <param name="result">The result object</param>
    public void Add(IntView op1, IntView op2, IntView result)
    {
        // All three views are read and written from index 0.
        Add(op1, 0, op2, 0, result, 0);
    }

    public virtual bool Accepts(BitWriter9 writer)
    {
        return true;
    }

    public virtual bool Accepts(ByteReader reader)
    {
        return true;
    }

    public virtual bool IsFixedSize()
    {
        return false;
    }
}
