/// <summary>
/// Decodes named operators into fields of a DecoderState9. ApplyName matches the name against a
/// fixed list of string-table names and calls one handler, which reads its operands through
/// ReadCount or GetResources().ReadDouble and stores them in the state. When offset records are
/// enabled, several handlers also re-encode their value plus a delta taken from the current
/// ContextState into the memory stream. Each such record ends in one or two marker bytes and sets
/// the completed flag. SetContextState must be called before those handlers run in that mode.
/// </summary>
internal sealed class OperatorDispatcher2 : ForwardingBase, IMemoryBuffer
{
    /// <summary>
    /// Receives the re-encoded records; it is exposed through GetStream and written only while
    /// writeOffsets is true.
    /// </summary>
    private System.IO.MemoryStream stream;
    private System.Collections.Generic.List<int> offsets;
    /// <summary>
    /// Only SetCompleted changes this flag, and the handlers here only ever set it to true.
    /// </summary>
    private bool completed;
    private bool writeOffsets;
    /// <summary>
    /// Null until SetContextState is called; the record-writing handlers dereference it, so they
    /// throw NullReferenceException if it is still null while writeOffsets is true.
    /// </summary>
    private ContextState contextState;
    private DecoderState9 state;

    /// <summary>
    /// The stream and offset list start empty, and writeOffsetRecords fixes for the object's
    /// lifetime whether records are written, since nothing changes the field afterwards.
    /// </summary>
    public OperatorDispatcher2(IDocumentComponents components, DecoderState9 decoderState, bool writeOffsetRecords)
        : base(components)
    {
        state = decoderState;
        stream = new System.IO.MemoryStream();
        offsets = new System.Collections.Generic.List<int>();
        writeOffsets = writeOffsetRecords;
        Initialize();
    }

    private void Initialize()
    {
    }

    public override void ApplyName(string name)
    {
        // A null name, or any name not matched below, is ignored and reads no operands.
        if (name == null)
        {
            return;
        }

        // Names are compared in this order and only the first matching branch runs, so each call
        // triggers at most one handler.
        if (name == StringTable.GetString(1523041079))
        {
            ApplyFirstOperand();
        }
        else if (name == StringTable.GetString(1523041277))
        {
            ApplySecondOperand();
        }
        else if (name == StringTable.GetString(1523041239))
        {
            ApplyThirdOperand();
        }
        else if (name == StringTable.GetString(1523040894))
        {
            ApplyFourthOperand();
        }
        else if (name == StringTable.GetString(1523041248))
        {
            ApplyFifthOperand();
        }
        else if (name == StringTable.GetString(1523041220))
        {
            ApplyFourDoubles();
        }
        else if (name == StringTable.GetString(1523041210))
        {
            ApplySixthOperand();
        }
        else if (name == StringTable.GetString(1523040843))
        {
            ApplySeventhOperand();
        }
        else if (name == StringTable.GetString(1523041061))
        {
            ApplyLengthRecordA();
        }
        else if (name == StringTable.GetString(1523041195))
        {
            ApplyLengthRecordB();
        }
        else if (name == StringTable.GetString(1523040828))
        {
            ApplyLengthRecordC();
        }
        else if (name == StringTable.GetString(1523041067))
        {
            ApplyWideRecord();
        }
        else if (name == StringTable.GetString(1523040996))
        {
            ApplyEighthOperand();
        }
        else if (name == StringTable.GetString(1523040964))
        {
            ApplyBooleanOperand();
        }
        else if (name == StringTable.GetString(1523040814))
        {
            ApplyNinthOperand();
        }
        else if (name == StringTable.GetString(1523040930))
        {
            ApplyTenthOperand();
        }
        else if (name == StringTable.GetString(1523040922))
        {
            ApplyEleventhOperand();
        }
        else if (name == StringTable.GetString(1523040980))
        {
            ApplyTwelfthOperand();
        }
        else if (name == StringTable.GetString(1523055997))
        {
            ApplyThirteenthOperand();
        }
        else if (name == StringTable.GetString(1523040873))
        {
            ApplySixDoubles();
        }
        else if (name == StringTable.GetString(1523040792))
        {
            ApplyFourteenthOperand();
        }
        else if (name == StringTable.GetString(1523055943))
        {
            ApplyFifteenthOperand();
        }
        else if (name == StringTable.GetString(1523040856))
        {
            ApplySixteenthOperand();
        }
        else if (name == StringTable.GetString(1523040945))
        {
            ApplySeventeenthOperand();
        }
        else if (name == StringTable.GetString(1523055923))
        {
            ApplyNoOperation();
        }
        else if (name == StringTable.GetString(1523055919))
        {
            ApplyThreeIntegers();
        }
        else if (name == StringTable.GetString(1523055976))
        {
            ApplyEighteenthOperand();
        }
        else if (name == StringTable.GetString(1523055889))
        {
            ApplyNineteenthOperand();
        }
        else if (name == StringTable.GetString(1523040778))
        {
            ApplyTwentiethOperand();
        }
        else if (name == StringTable.GetString(1523041176))
        {
            ApplyTwentyFirstOperand();
        }
        else if (name == StringTable.GetString(1523041049))
        {
            ApplyTwentySecondOperand();
        }
        else if (name == StringTable.GetString(1523041039))
        {
            ApplyIntegerRecordA();
        }
        else if (name == StringTable.GetString(1523041161))
        {
            ApplyIntegerRecordB();
        }
        else if (name == StringTable.GetString(1523041205))
        {
            ApplyTwentyThirdOperand();
        }
    }

    public void ApplyFirstOperand()
    {
        state.SetFirstIndex(ReadCount());
    }

    public void ApplySecondOperand()
    {
        state.SetSecondIndex(ReadCount());
    }

    /// <summary>
    /// Handler names do not map one to one onto the setters: the third operand sets the fourth
    /// index, and the third index is set by ApplyEighthOperand.
    /// </summary>
    public void ApplyThirdOperand()
    {
        state.SetFourthIndex(ReadCount());
    }

    public void ApplyFourthOperand()
    {
        state.SetFifthIndex(ReadCount());
    }

    public void ApplyFifthOperand()
    {
        state.SetSixthIndex(ReadCount());
    }

    /// <summary>
    /// The first value read becomes the last BoundsBox argument: reads of 1, 2, 3, 4 produce
    /// BoundsBox(4, 3, 2, 1).
    /// </summary>
    public void ApplyFourDoubles()
    {
        double fourth = GetResources().ReadDouble();
        double third = GetResources().ReadDouble();
        double second = GetResources().ReadDouble();
        double first = GetResources().ReadDouble();
        state.SetBounds(new BoundsBox(first, second, third, fourth));
    }

    public void ApplySixthOperand()
    {
        state.SetLimit(ReadCount());
    }

    public void ApplySeventhOperand()
    {
        state.SetWeights(ReadDoubles());
    }

    /// <summary>
    /// The value is stored unchanged and only the written record is shifted by FirstTickDelta:
    /// value 100 with delta 5 writes the encoding of 105 followed by byte 15.
    /// </summary>
    public void ApplyLengthRecordA()
    {
        long value = ReadCount();
        state.SetFirstTick(value);
        if (writeOffsets)
        {
            // The encoded integer is written first and the marker byte after it, so the marker
            // ends each record.
            byte[] encoded = DictOperandReader.EncodeInteger((int)value + GetContextState().FirstTickDelta);
            GetStream().Write(encoded, 0, encoded.Length);
            GetStream().WriteByte((byte)15);
            SetCompleted(true);
        }
    }

    /// <summary>
    /// Same pattern as ApplyLengthRecordA, using LastTickDelta and marker byte 16.
    /// </summary>
    public void ApplyLengthRecordB()
    {
        long value = ReadCount();
        state.SetLastTick(value);
        if (writeOffsets)
        {
            byte[] encoded = DictOperandReader.EncodeInteger((int)value + GetContextState().LastTickDelta);
            GetStream().Write(encoded, 0, encoded.Length);
            GetStream().WriteByte((byte)16);
            SetCompleted(true);
        }
    }

    /// <summary>
    /// Same pattern, using LowestValueDelta and marker byte 17.
    /// </summary>
    public void ApplyLengthRecordC()
    {
        long value = ReadCount();
        state.SetLowestValue(value);
        if (writeOffsets)
        {
            byte[] encoded = DictOperandReader.EncodeInteger((int)value + GetContextState().LowestValueDelta);
            GetStream().Write(encoded, 0, encoded.Length);
            GetStream().WriteByte((byte)17);
            SetCompleted(true);
        }
    }

    /// <summary>
    /// Reads two operands, size first; the record encodes size plus WideRecordDelta followed by
    /// marker 18, while the second value goes only to the state.
    /// </summary>
    public void ApplyWideRecord()
    {
        uint size = (uint)ReadCount();
        long value = ReadCount();
        state.SetHighestValue(value);
        state.SetEarliestStamp(size);
        if (writeOffsets)
        {
            byte[] encoded = DictOperandReader.EncodeInteger((int)size + GetContextState().WideRecordDelta);
            GetStream().Write(encoded, 0, encoded.Length);
            GetStream().WriteByte((byte)18);
            SetCompleted(true);
        }
    }

    public void ApplyEighthOperand()
    {
        state.SetThirdIndex(ReadCount());
    }

    /// <summary>
    /// The operand is read as a double, and any non-zero value means true: 0 gives false, and 1 or
    /// -1 give true.
    /// </summary>
    public void ApplyBooleanOperand()
    {
        double value = GetResources().ReadDouble();
        state.SetLocked(System.Convert.ToBoolean(value));
    }

    public void ApplyNinthOperand()
    {
        state.SetOffset(ReadCount());
    }

    public void ApplyTenthOperand()
    {
        state.SetMinimumTime(ReadCount());
    }

    public void ApplyEleventhOperand()
    {
        state.SetMaximumTime(ReadCount());
    }

    public void ApplyTwelfthOperand()
    {
        state.SetFlags(ReadCount());
    }

    public void ApplyThirteenthOperand()
    {
        state.SetLevel(ReadCount());
    }

    /// <summary>
    /// Read order is reversed again: six values read as a to f are stored in the matrix array as f,
    /// e, d, c, b, a.
    /// </summary>
    public void ApplySixDoubles()
    {
        double sixth = GetResources().ReadDouble();
        double fifth = GetResources().ReadDouble();
        double fourth = GetResources().ReadDouble();
        double third = GetResources().ReadDouble();
        double second = GetResources().ReadDouble();
        double first = GetResources().ReadDouble();
        state.SetTransform(new AffineMatrix3(new double[]
        {
            first,
            second,
            third,
            fourth,
            fifth,
            sixth
        }));
    }

    public void ApplyFourteenthOperand()
    {
        state.SetCount(ReadCount());
    }

    public void ApplyFifteenthOperand()
    {
        state.SetLatestStamp(ReadCount());
    }

    public void ApplySixteenthOperand()
    {
        state.SetCursor(ReadCount());
    }

    public void ApplySeventeenthOperand()
    {
        state.SetAnchor(ReadCount());
    }

    /// <summary>
    /// Recognized by ApplyName but consumes no operands and changes no state.
    /// </summary>
    public void ApplyNoOperation()
    {
    }

    /// <summary>
    /// Operands come last-first: reads of 1, 2, 3 set span 1, stride 2 and pivot 3, and the state
    /// is then marked active.
    /// </summary>
    public void ApplyThreeIntegers()
    {
        int third = ReadCount();
        int second = ReadCount();
        int first = ReadCount();
        state.SetPivot(first);
        state.SetStride(second);
        state.SetSpan(third);
        state.SetActive(true);
    }

    public void ApplyEighteenthOperand()
    {
        state.SetWidth(ReadCount());
    }

    public void ApplyNineteenthOperand()
    {
        state.SetHeight(ReadCount());
    }

    public void ApplyTwentiethOperand()
    {
        state.SetDepth(ReadCount());
    }

    public void ApplyTwentyFirstOperand()
    {
        state.SetCapacity(ReadCount());
    }

    public void ApplyTwentySecondOperand()
    {
        state.SetBias(ReadCount());
    }

    /// <summary>
    /// Integer form of the record pattern, using FloorDelta and the two-byte marker 12, 36;
    /// ApplyIntegerRecordB is the same with CeilingDelta and 12, 37.
    /// </summary>
    public void ApplyIntegerRecordA()
    {
        int value = ReadCount();
        state.SetFloor(value);
        if (writeOffsets)
        {
            byte[] encoded = DictOperandReader.EncodeInteger(value + GetContextState().FloorDelta);
            GetStream().Write(encoded, 0, encoded.Length);
            GetStream().WriteByte((byte)12);
            GetStream().WriteByte((byte)36);
            SetCompleted(true);
        }
    }

    public void ApplyIntegerRecordB()
    {
        int value = ReadCount();
        state.SetCeiling(value);
        if (writeOffsets)
        {
            byte[] encoded = DictOperandReader.EncodeInteger(value + GetContextState().CeilingDelta);
            GetStream().Write(encoded, 0, encoded.Length);
            GetStream().WriteByte((byte)12);
            GetStream().WriteByte((byte)37);
            SetCompleted(true);
        }
    }

    public void ApplyTwentyThirdOperand()
    {
        state.SetShift(ReadCount());
    }

    /// <summary>
    /// Returns the live stream, so callers see each record as soon as it is written.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public System.IO.MemoryStream GetStream()
    {
        return stream;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public System.Collections.Generic.List<int> GetOffsets()
    {
        return offsets;
    }

    /// <summary>
    /// Tells a caller whether a record has been written since the flag was last cleared through
    /// SetCompleted.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public bool IsCompleted()
    {
        return completed;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void SetCompleted(bool value)
    {
        completed = value;
    }

    public ContextState GetContextState()
    {
        return contextState;
    }

    /// <summary>
    /// Must be set before record-writing handlers run with writeOffsets true; swapping it between
    /// calls changes the deltas used by later records.
    /// </summary>
    public void SetContextState(ContextState value)
    {
        contextState = value;
    }
}
