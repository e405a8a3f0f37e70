/// <summary>
/// Holds the interpreter state for decoding a byte program: a stack of frames over byte arrays, an
/// operand stack of BigNumber values, 32 registers, and flags for abort and suspension. NextToken
/// and ReadByte read from the top frame. Apply pushes a frame for an entry from the primary or
/// secondary lookup table, and PopContext returns to the caller's frame. The cursor is updated as
/// frames are entered and when decoding finishes. Errors such as a truncated token, an empty value
/// stack or nesting too deep set the aborted and suspended flags.
/// </summary>
internal sealed class DecodeState
{
    private int level;
    private bool firstPass;
    private bool aborted;
    private bool suspended;

    private readonly BinaryLookup primaryTable;
    private readonly BinaryLookup secondaryTable;
    private readonly ICursor cursor;
    private readonly System.Collections.Generic.Stack<DecodeFrame> frames = new System.Collections.Generic.Stack<DecodeFrame>(17);
    private readonly System.Collections.Generic.Stack<BigNumber> values = new System.Collections.Generic.Stack<BigNumber>(48);
    private readonly BigNumber[] registers;

    public DecodeState(byte[] data, BinaryLookup primaryTable, BinaryLookup secondaryTable, ICursor cursor)
    {
        this.primaryTable = primaryTable;
        this.secondaryTable = secondaryTable;
        this.cursor = cursor;
        this.frames.Push(new DecodeFrame(data));
        this.registers = DecodeState.CreateRegisters();
        this.SetFirstPass(true);
    }

    private static BigNumber[] CreateRegisters()
    {
        BigNumber[] result = new BigNumber[32];
        for (int i = 0; i < result.Length; i++)
        {
            result[i] = BigNumber.Zero;
        }
        return result;
    }

    public int GetValueCount()
    {
        return this.values.Count;
    }

    public int GetLevel()
    {
        return this.level;
    }

    public void SetLevel(int value)
    {
        this.level = value;
    }

    public bool IsFirstPass()
    {
        return this.firstPass;
    }

    public void SetFirstPass(bool value)
    {
        this.firstPass = value;
    }

    public bool IsAborted()
    {
        return this.aborted;
    }

    private void SetAborted(bool value)
    {
        this.aborted = value;
    }

    public bool IsSuspended()
    {
        return this.suspended;
    }

    private void SetSuspended(bool value)
    {
        this.suspended = value;
    }

    public GraphicsState GetPosition()
    {
        return this.cursor.GetCurrent();
    }

    public ParseResult NextToken()
    {
        // An exhausted frame yields CubicCurveBuilder at the outermost level and DefaultVisitor
        // inside a nested frame, so the two end conditions give different result types.
        if (!this.CurrentFrame().HasMore())
        {
            if (!this.IsNested())
            {
                return new CubicCurveBuilder();
            }
            return new DefaultVisitor();
        }
        else
        {
            ParseResult result = this.CurrentFrame().ReadResult();
            // A token cut off by the end of the frame aborts decoding and yields null instead of
            // the partial result.
            if (this.CurrentFrame().IsTruncated())
            {
                this.Abort();
                return null;
            }
            else
            {
                return result;
            }
        }
    }

    public void Abort()
    {
        this.SetAborted(true);
        this.SetSuspended(true);
    }

    public byte ReadByte()
    {
        // Reading past the frame marks the state aborted before the read is attempted.
        if (!this.CurrentFrame().HasMore())
        {
            this.Abort();
        }
        return this.CurrentFrame().ReadByte();
    }

    public void PushValue(BigNumber value)
    {
        this.values.Push(value);
    }

    public BigNumber PopValue()
    {
        // An empty stack aborts and yields zero instead of throwing, and PopValues and
        // PopValuesInOrder inherit this behaviour.
        if (this.values.Count == 0)
        {
            this.Abort();
            return BigNumber.Zero;
        }
        return this.values.Pop();
    }

    public System.Collections.Generic.IList<BigNumber> PopValues(int count)
    {
        System.Collections.Generic.List<BigNumber> result = new System.Collections.Generic.List<BigNumber>(count);
        for (int i = 0; i < count; i++)
        {
            result.Add(this.PopValue());
        }
        return result;
    }

    public System.Collections.Generic.IList<BigNumber> PopValuesInOrder()
    {
        // Pops everything top first, then reverses the list so the earliest pushed value comes
        // first. For example, pushes of 1, 2, 3 give [1, 2, 3] and leave the stack empty.
        System.Collections.Generic.IList<BigNumber> popped = this.PopValues(this.GetValueCount());
        System.Collections.Generic.List<BigNumber> result = new System.Collections.Generic.List<BigNumber>(popped.Count);
        for (int i = popped.Count - 1; i >= 0; i--)
        {
            result.Add(popped[i]);
        }
        return result;
    }

    public void SetRegister(int index, BigNumber value)
    {
        // An out-of-range index is ignored on write and reads back as zero.
        if (index < 0 || index >= this.registers.Length)
        {
            return;
        }
        this.registers[index] = value;
    }

    public BigNumber GetRegister(int index)
    {
        if (index < 0 || index >= this.registers.Length)
        {
            return BigNumber.Zero;
        }
        return this.registers[index];
    }

    public void ApplyPrimary(int index)
    {
        this.Apply(index, true);
    }

    public void ApplySecondary(int index)
    {
        this.Apply(index, false);
    }

    private void Apply(int index, bool primary)
    {
        // Once suspended, further calls add no frames.
        if (this.IsSuspended())
        {
            return;
        }
        // The count is checked before pushing, so the stack holds at most 18 frames, and a call
        // made with 18 frames aborts.
        if (this.frames.Count > 17)
        {
            this.Abort();
            return;
        }
        BinaryLookup table = primary ? this.primaryTable : this.secondaryTable;
        int biased = DecodeState.ApplyBias(table.Count(), index);
        // An index that lands outside the table after biasing is skipped silently, with no abort.
        if (biased < 0 || biased >= table.Count())
        {
            return;
        }
        byte[] data = table.GetItem(biased);
        this.frames.Push(new DecodeFrame(data));
        // Primary calls set the cursor to the entry index, while secondary calls move it by that
        // index.
        if (primary)
        {
            this.cursor.SetIndex(biased);
        }
        else
        {
            this.cursor.MoveBy(biased);
        }
    }

    private static int ApplyBias(int count, int index)
    {
        // For example, a 500-entry table maps index -107 to entry 0, a 2000-entry table maps -1131
        // to 0, and tables of 33900 or more add 32768.
        if (count < 1240)
        {
            return index + 107;
        }
        if (count < 33900)
        {
            return index + 1131;
        }
        return index + 32768;
    }

    public void PopContext()
    {
        // The root frame is never popped, so a stray pop still leaves a frame to read from.
        if (this.frames.Count > 1)
        {
            this.frames.Pop();
        }
    }

    public void Finish()
    {
        // Finishing sets the aborted flag but not suspended, then advances the cursor.
        this.SetAborted(true);
        this.cursor.Advance();
    }

    public void EmitAndFinish(BezierPath path)
    {
        this.cursor.SetPosition(path);
        this.Finish();
    }

    private DecodeFrame CurrentFrame()
    {
        return this.frames.Peek();
    }

    private bool IsNested()
    {
        return this.frames.Count > 1;
    }
}
