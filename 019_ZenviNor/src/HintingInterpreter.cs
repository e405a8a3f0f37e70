/*
 * Executes font hinting bytecode. Execute walks a byte program, decodes each byte as an Opcode and
 * dispatches it to a handler, which pops its arguments from the State stack and pushes any results
 * back. Handlers that convert with ToFixed and FromFixed treat stack numbers as 26.6 fixed point,
 * with 64 units per pixel. Point-moving handlers read the zone pointers, reference points and loop
 * count kept in State. They measure with the Projector or DualProjector and move points with the
 * Mover, all three rebuilt by UpdateProjectors whenever a vector changes. CALL and LOOPCALL run
 * function bodies in nested interpreters handed the same State.
 */
using System;

internal sealed partial class HintingInterpreter
{
    /// <summary>
    /// Graphics state, stack, storage and zones. It is passed to every nested interpreter that Call
    /// and LoopCall create, so values a function leaves on the stack or in State can be seen after
    /// it returns.
    /// </summary>
    internal ViewportState4 State;
    /// <summary>
    /// Bytes being executed. Execute reads from GetOffset up to and including GetLimit.
    /// </summary>
    private ByteSegment program;
    /// <summary>
    /// Offset of the next byte to read. Handlers that consume inline data or skip code (the push
    /// instructions, IF, ELSE, JMPR, FDEF) move it forward themselves.
    /// </summary>
    private int position;
    private SceneNode2 glyph;
    private TransformSettings settings;
    /// <summary>
    /// Set only by the DrawingModel constructor.
    /// </summary>
    private DrawingModel model;
    /// <summary>
    /// Table that FDEF fills through GetFunctions. Each constructor call starts it empty, so
    /// definitions made by one interpreter go only into that interpreter's table.
    /// </summary>
    private HandlerTable functions;

    /// <summary>
    /// Stores the program and shared state, then installs a fresh, empty function table. Execute
    /// later starts at the segment's own offset, not at zero.
    /// </summary>
    public HintingInterpreter(ByteSegment program, SceneNode2 glyph, TransformSettings settings, ViewportState4 state)
    {
        this.program = program;
        this.glyph = glyph;
        this.settings = settings;
        this.State = state;
        SetFunctions(new HandlerTable());
    }

    public HintingInterpreter(DrawingModel model, SceneNode2 glyph, TransformSettings settings, ViewportState4 state)
        : this(new ByteSegment(((CurvePoints)(object)model.GetSource()).instructions), glyph, settings, state)
    {
        this.model = model;
    }

    ///<summary>
    ///Gets the function definition table.
    ///</summary>
    ///<returns>The function definition table.</returns>
    internal HandlerTable GetFunctions()
    {
        return this.functions;
    }

    ///<summary>
    ///Sets the function definition table.
    ///</summary>
    ///<param name='table'>The function definition table being set.</param>
    void SetFunctions(HandlerTable table)
    {
        this.functions = table;
    }

    ///<summary>
    ///Rounds the value to 6 fractional bits (1/64).
    ///</summary>
    ///<param name="value">The value.</param>
    ///<returns>The value rounded to 1/64.</returns>
    public static double QuantizeToGrid(double value)
    {
        // Converting to 26.6 and back snaps the value to the nearest 1/64, with halves going away
        // from zero. For example, 0.1 becomes 6.4, which rounds to 6 and gives 0.09375.
        return HintingInterpreter.FromFixed(HintingInterpreter.ToFixed(value));
    }

    /// <summary>
    /// The loop runs until position passes GetLimit, or until ENDF returns at once. An
    /// InterpreterException (raised when FDEF meets a nested FDEF or IDEF) ends the run silently
    /// and keeps every change made so far. Other exceptions, such as NotSupportedException for an
    /// unknown byte, reach the caller.
    /// </summary>
    public void Execute()
    {
        try
        {
            position = program.GetOffset();
            while (position <= program.GetLimit())
            {
                // The position moves past the opcode before dispatch, so each handler finds
                // position on its first inline byte or on the next instruction.
                Opcode opcode = (Opcode)program[position++];
                switch (opcode)
                {
                    case Opcode.SPVFS:
                        SetProjectionVectorFromStack();
                        break;
                    case Opcode.SFVFS:
                        SetFreedomVectorFromStack();
                        break;
                    case Opcode.GPV:
                        GetProjectionVector();
                        break;
                    case Opcode.GFV:
                        GetFreedomVector();
                        break;
                    case Opcode.MD_0:
                        MeasureDistance(0);
                        break;
                    case Opcode.MD_1:
                        MeasureDistance(1);
                        break;
                    case Opcode.SFVTPV:
                        SetFreedomVectorToProjectionVector();
                        break;
                    case Opcode.ISECT:
                        Intersect();
                        break;
                    case Opcode.SRP0:
                        SetReferencePoint0();
                        break;
                    case Opcode.SRP1:
                        SetReferencePoint1();
                        break;
                    case Opcode.SRP2:
                        SetReferencePoint2();
                        break;
                    case Opcode.SZP0:
                        SetZonePointer0();
                        break;
                    case Opcode.SZP1:
                        SetZonePointer1();
                        break;
                    case Opcode.SZP2:
                        SetZonePointer2();
                        break;
                    case Opcode.SZPS:
                        SetZonePointers();
                        break;
                    case Opcode.SLOOP:
                        SetLoop();
                        break;
                    case Opcode.ALIGNRP:
                        AlignToReferencePoint();
                        break;
                    case Opcode.RTDG:
                        RoundToDoubleGrid();
                        break;
                    case Opcode.ROLL:
                        Roll();
                        break;
                    case Opcode.MAX:
                        Max();
                        break;
                    case Opcode.MIN:
                        Min();
                        break;
                    case Opcode.NEG:
                        Negate();
                        break;
                    case Opcode.FLOOR:
                        Floor();
                        break;
                    case Opcode.SHPIX:
                        ShiftPointByPixels();
                        break;
                    case Opcode.IP:
                        InterpolatePoints();
                        break;
                    case Opcode.IUP_0:
                        InterpolateUntouchedPoints(0);
                        break;
                    case Opcode.IUP_1:
                        InterpolateUntouchedPoints(1);
                        break;
                    case Opcode.SHP_0:
                    case Opcode.SHP_1:
                        // SHP bytes 50 and 51 become mode 0 and 1 through their low bit.
                        ShiftPoints((int)opcode & 1);
                        break;
                    case Opcode.RTG:
                        RoundToGrid();
                        break;
                    case Opcode.RTHG:
                        RoundToHalfGrid();
                        break;
                    case Opcode.MIAP0:
                        MoveIndirectAbsolutePoint(0);
                        break;
                    case Opcode.MIAP1:
                        MoveIndirectAbsolutePoint(1);
                        break;
                    case Opcode.CINDEX:
                        CopyIndex();
                        break;
                    case Opcode.MINDEX:
                        MoveIndex();
                        break;
                    case Opcode.SVTCA0:
                        SetVectorsToAxis(0);
                        break;
                    case Opcode.SVTCA1:
                        SetVectorsToAxis(1);
                        break;
                    case Opcode.SPVTCA0:
                    case Opcode.SPVTCA1:
                        // The raw opcode is passed on. Byte 2 has low bit 0 and byte 3 has low bit
                        // 1, and that bit picks the axis in SetProjectionVectorToAxis.
                        SetProjectionVectorToAxis((byte)opcode);
                        break;
                    case Opcode.SFVTCA0:
                    case Opcode.SFVTCA1:
                        SetFreedomVectorToAxis((byte)opcode);
                        break;
                    case Opcode.SPVTL_0:
                        SetProjectionVectorToLine(0);
                        break;
                    case Opcode.SPVTL_1:
                        SetProjectionVectorToLine(1);
                        break;
                    case Opcode.SFVTL_0:
                    case Opcode.SFVTL_1:
                        // Bytes 8 and 9 are passed on, and SetVectorToLine uses only the low bit
                        // to decide whether to turn the line by 90 degrees.
                        SetFreedomVectorToLine((int)opcode);
                        break;
                    case Opcode.CLEAR:
                        Clear();
                        break;
                    case Opcode.SWAP:
                        Swap();
                        break;
                    case Opcode.DEPTH:
                        Depth();
                        break;
                    case Opcode.WCVTP:
                        WriteControlValueInPixels();
                        break;
                    case Opcode.ROUND1:
                        Round(0);
                        break;
                    case Opcode.ROUND2:
                        Round(1);
                        break;
                    case Opcode.ROUND3:
                        Round(2);
                        break;
                    case Opcode.ROUND4:
                        Round(3);
                        break;
                    case Opcode.WCVTF:
                        WriteControlValueInFUnits();
                        break;
                    case Opcode.DELTAP2:
                    case Opcode.DELTAP3:
                        // DeltaPoint compares the opcode number to pick a ppem band offset: 0 for
                        // DELTAP1, 16 for DELTAP2 and 32 for DELTAP3.
                        DeltaPoint((int)opcode);
                        break;
                    case Opcode.DELTAC0:
                    case Opcode.DELTAC1:
                    case Opcode.DELTAC2:
                        DeltaControlValue((int)opcode);
                        break;
                    case Opcode.SROUND:
                        SuperRound();
                        break;
                    case Opcode.JROT:
                        JumpIfTrue();
                        break;
                    case Opcode.JROF:
                        JumpIfFalse();
                        break;
                    case Opcode.ROFF:
                        RoundOff();
                        break;
                    case Opcode.RUTG:
                        RoundUpToGrid();
                        break;
                    case Opcode.RDTG:
                        RoundDownToGrid();
                        break;
                    case Opcode.FLIPRGON:
                        FlipRangeOn();
                        break;
                    case Opcode.FDEF:
                        FunctionDefinition();
                        break;
                    case Opcode.ENDF:
                        EndFunction();
                        // Returning rather than breaking ends this interpreter, which is how a
                        // function body that runs up to its ENDF byte finishes.
                        return;
                    case Opcode.NPUSHB:
                        NPushBytes();
                        break;
                    case Opcode.NPUSHW:
                        NPushWords();
                        break;
                    case Opcode.WS:
                        WriteStorage();
                        break;
                    case Opcode.RS:
                        ReadStorage();
                        break;
                    case Opcode.MPPEM:
                        PushPixelsPerEm();
                        break;
                    case Opcode.FLIPON:
                        FlipOn();
                        break;
                    case Opcode.FLIPOFF:
                        FlipOff();
                        break;
                    case Opcode.LT:
                        LessThan();
                        break;
                    case Opcode.LTEQ:
                        LessThanOrEqual();
                        break;
                    case Opcode.GT:
                        GreaterThan();
                        break;
                    case Opcode.GTEQ:
                        GreaterThanOrEqual();
                        break;
                    case Opcode.EQ:
                        Equal();
                        break;
                    case Opcode.NEQ:
                        NotEqual();
                        break;
                    case Opcode.IF:
                        If();
                        break;
                    case Opcode.SMD:
                        SetMinimumDistance();
                        break;
                    case Opcode.ELSE:
                        Else();
                        break;
                    case Opcode.JMPR:
                        JumpRelative();
                        break;
                    case Opcode.EIF:
                        EndIf();
                        break;
                    case Opcode.AND:
                        And();
                        break;
                    case Opcode.OR:
                        Or();
                        break;
                    case Opcode.NOT:
                        Not();
                        break;
                    case Opcode.DELTAP1:
                        DeltaPoint((int)opcode);
                        break;
                    case Opcode.SDB:
                        SetDeltaBase();
                        break;
                    case Opcode.SDS:
                        SetDeltaShift();
                        break;
                    case Opcode.SCANTYPE:
                        SetScanType();
                        break;
                    case Opcode.INSTCTRL:
                        InstructionControl();
                        break;
                    case Opcode.SCANCTRL:
                        SetScanControl();
                        break;
                    case Opcode.SDPVTL_0:
                    case Opcode.SDPVTL_1:
                        // Byte 134 gives low bit 0 (line direction) and byte 135 gives low bit 1
                        // (perpendicular), both with dual set, so the original outline also feeds
                        // the dual vector.
                        SetVectorToLine((int)opcode, true);
                        break;
                    case Opcode.GETINFO:
                        GetInfo();
                        break;
                    case Opcode.DIV:
                        Divide();
                        break;
                    case Opcode.MUL:
                        Multiply();
                        break;
                    case Opcode.ADD:
                        Add();
                        break;
                    case Opcode.SUB:
                        Subtract();
                        break;
                    case Opcode.ABS:
                        Absolute();
                        break;
                    case Opcode.SCVTCI:
                        SetControlValueCutIn();
                        break;
                    case Opcode.SSWCI:
                        SetSingleWidthCutIn();
                        break;
                    case Opcode.SSW:
                        SetSingleWidth();
                        break;
                    case Opcode.RCVT:
                        ReadControlValue();
                        break;
                    case Opcode.GC_0:
                    case Opcode.GC_1:
                        // GC bytes 70 and 71 map to mode 0 (current position) and mode 1 (original
                        // position).
                        GetCoordinate((int)opcode & 1);
                        break;
                    case Opcode.SCFS:
                        SetCoordinateFromStack();
                        break;
                    case Opcode.DUP:
                        Duplicate();
                        break;
                    case Opcode.ODD:
                        Odd();
                        break;
                    case Opcode.EVEN:
                        Even();
                        break;
                    case Opcode.POP:
                        Pop();
                        break;
                    case Opcode.LOOPCALL:
                        LoopCall();
                        break;
                    case Opcode.CALL:
                        Call();
                        break;
                    case Opcode.MDAP0:
                        MoveDirectAbsolutePoint(0);
                        break;
                    case Opcode.MDAP1:
                        MoveDirectAbsolutePoint(1);
                        break;
                    case Opcode.MSIRP_0:
                        MoveStackIndirectRelativePoint(0);
                        break;
                    case Opcode.MSIRP_1:
                        MoveStackIndirectRelativePoint(1);
                        break;
                    default:
                        // Instruction families with many bytes are matched by range. PUSHB_k
                        // pushes k+1 bytes and PUSHW_k pushes k+1 words. MDRP and MIRP receive the
                        // offset from their first byte as a 5-bit flag set; for example, 196 gives
                        // MDRP flags 4. The MIRP test needs no upper bound because 255 is the
                        // highest byte.
                        if (opcode >= Opcode.PUSHB_0 && opcode <= Opcode.PUSHB_7)
                        {
                            PushBytes(opcode - Opcode.PUSHB_0);
                        }
                        else if (opcode >= Opcode.PUSHW_0 && opcode <= Opcode.PUSHW_7)
                        {
                            PushWords(opcode - Opcode.PUSHW_0);
                        }
                        else if (opcode >= Opcode.MDRP_0 && opcode <= Opcode.MDRP_31)
                        {
                            MoveDirectRelativePoint(opcode - Opcode.MDRP_0);
                        }
                        else if (opcode >= Opcode.MIRP_0)
                        {
                            MoveIndirectRelativePoint(opcode - Opcode.MIRP_0);
                        }
                        else
                        {
                            // Any other byte, including gaps in the enum and IDEF, throws
                            // NotSupportedException. The InterpreterException catch below does not
                            // stop it.
                            throw new NotSupportedException(string.Format(ResourceStrings2.GetString(-923710473), opcode));
                        }
                        break;
                }
            }
        }
        catch (InterpreterException)
        {
        }
    }

    /// <summary>
    /// Pops the function index first and then the repeat count. A count of zero or less runs
    /// nothing, and the index has already been consumed. The body is looked up in the glyph's font
    /// program on every pass, and a null entry is skipped. Each pass runs in a new interpreter on
    /// the shared State, so values left on the stack by one pass are there for the next.
    /// </summary>
    private void LoopCall()
    {
        int index = (int)State.Stack.PopNumber();
        for (int count = (int)State.Stack.PopNumber(), i = 0; i < count; i++)
        {
            ByteSegment function = glyph.GetOptions().GetFontProgram().GetFunctionDefinitions()[index];
            if (function != null)
            {
                HintingInterpreter interpreter = new HintingInterpreter(function, glyph, settings, State);
                interpreter.Execute();
            }
        }
    }

    /// <summary>
    /// Pops a function index and runs that body from the glyph's font program in a nested
    /// interpreter that shares State. A null entry does nothing, but the index is still consumed.
    /// </summary>
    private void Call()
    {
        int index = (int)State.Stack.PopNumber();
        ByteSegment function = glyph.GetOptions().GetFontProgram().GetFunctionDefinitions()[index];
        if (function != null)
        {
            HintingInterpreter interpreter = new HintingInterpreter(function, glyph, settings, State);
            interpreter.Execute();
        }
    }

    /// <summary>
    /// Pops the value first and then the index. An index at or above the maxp storage limit is
    /// ignored, and both values are still popped.
    /// </summary>
    private void WriteStorage()
    {
        double value = State.Stack.PopNumber();
        int index = (int)State.Stack.PopNumber();
        if (index < glyph.GetOptions().GetMaxProfile().GetMaxStorage())
        {
            State.Storage[index] = value;
        }
    }

    /// <summary>
    /// An index past the storage limit pushes 0. An index within range that was never written
    /// throws ArgumentException, which Execute does not catch.
    /// </summary>
    private void ReadStorage()
    {
        int index = (int)State.Stack.PopNumber();
        if (index >= glyph.GetOptions().GetMaxProfile().GetMaxStorage())
        {
            State.Stack.PushDouble(0d);
            return;
        }
        if (!State.Storage.Contains(index))
        {
            throw new ArgumentException(ResourceStrings2.GetString(-923710532));
        }
        State.Stack.PushDouble((double)State.Storage[index]);
    }

    private void PushPixelsPerEm()
    {
        // Pushes the integer pixels-per-em for the current size as is, not converted to 26.6.
        State.Stack.PushDouble(glyph.GetContext().ToScaledSize(settings.GetSize()).GetPixelsPerEm());
    }

    private void FlipOn()
    {
        State.AutoFlip = true;
    }

    private void FlipOff()
    {
        State.AutoFlip = false;
    }

    /// <summary>
    /// The top of the stack is the right operand, so the sequence push 2, push 5, LT yields 1. This
    /// holds for all six comparisons, which push 1 for true and 0 for false, compared on raw stack
    /// numbers.
    /// </summary>
    private void LessThan()
    {
        double right = State.Stack.PopNumber();
        double left = State.Stack.PopNumber();
        State.Stack.PushDouble(left < right ? 1 : 0);
    }

    private void LessThanOrEqual()
    {
        double right = State.Stack.PopNumber();
        double left = State.Stack.PopNumber();
        State.Stack.PushDouble(left <= right ? 1 : 0);
    }

    private void GreaterThan()
    {
        double right = State.Stack.PopNumber();
        double left = State.Stack.PopNumber();
        State.Stack.PushDouble(left > right ? 1 : 0);
    }

    private void GreaterThanOrEqual()
    {
        double right = State.Stack.PopNumber();
        double left = State.Stack.PopNumber();
        State.Stack.PushDouble(left >= right ? 1 : 0);
    }

    private void Equal()
    {
        double right = State.Stack.PopNumber();
        double left = State.Stack.PopNumber();
        State.Stack.PushDouble(left == right ? 1 : 0);
    }

    private void NotEqual()
    {
        double right = State.Stack.PopNumber();
        double left = State.Stack.PopNumber();
        State.Stack.PushDouble(left == right ? 0 : 1);
    }

    /// <summary>
    /// When the popped value is 0, skips forward to just past the matching ELSE or EIF. Nested IF
    /// raises the depth, so an ELSE inside a nested block is ignored. For example, in IF (false)
    /// ... IF ... EIF ELSE, the inner EIF brings the depth back to 1 and the skip stops after ELSE.
    /// When the value is non-zero, nothing is skipped here, and the ELSE handler later jumps over
    /// the other branch.
    /// </summary>
    private void If()
    {
        if ((int)State.Stack.PopNumber() == 0)
        {
            int depth = 1;
            bool found = false;
            while (position <= program.GetLimit() && !found)
            {
                Opcode opcode;
                // SkipInstruction also jumps over inline push data, so data bytes are never
                // mistaken for IF, ELSE or EIF.
                SkipInstruction(program, out opcode);
                switch (opcode)
                {
                    case Opcode.IF:
                        depth++;
                        break;
                    case Opcode.ELSE:
                        if (depth == 1)
                        {
                            found = true;
                        }
                        break;
                    case Opcode.EIF:
                        depth--;
                        if (depth == 0)
                        {
                            found = true;
                        }
                        break;
                }
            }
        }
    }

    private void SetMinimumDistance()
    {
        // Converts from 26.6; for example, 64 sets a minimum distance of 1.0 pixel.
        State.MinimumDistance = FromFixed((int)State.Stack.PopNumber());
    }

    /// <summary>
    /// Reached only while running the true branch, because a false IF already consumed its ELSE
    /// byte. Skips to just past the matching EIF, counting nested IF blocks, for example IF ...
    /// ELSE IF ... EIF EIF.
    /// </summary>
    private void Else()
    {
        int depth = 1;
        bool found = false;
        while (position <= program.GetLimit() && !found)
        {
            Opcode opcode;
            SkipInstruction(program, out opcode);
            switch (opcode)
            {
                case Opcode.IF:
                    depth++;
                    break;
                case Opcode.EIF:
                    depth--;
                    if (depth == 0)
                    {
                        found = true;
                    }
                    break;
            }
        }
    }

    private void JumpRelative()
    {
        // One is subtracted because position already points past the JMPR byte, so the offset
        // counts from the instruction itself. For example, with JMPR at byte 10 and an offset of
        // 5, position goes from 11 to 15.
        int offset = (int)State.Stack.PopNumber() - 1;
        position += offset;
    }

    /// <summary>
    /// Does nothing: IF and ELSE do all the skipping, and EIF only marks where a block ends.
    /// </summary>
    private void EndIf()
    {
    }

    private void And()
    {
        // Both operands are always popped, and any non-zero value counts as true. Or and Not use
        // the same rule.
        bool first = State.Stack.PopNumber() != 0d;
        bool result = (State.Stack.PopNumber() != 0d) & first;
        State.Stack.PushDouble(result ? 1 : 0);
    }

    private void Or()
    {
        double first = State.Stack.PopNumber();
        bool second = State.Stack.PopNumber() != 0d;
        State.Stack.PushDouble((second | first != 0d) ? 1 : 0);
    }

    private void Not()
    {
        State.Stack.PushDouble(State.Stack.PopNumber() == 0d ? 1 : 0);
    }

    /// <summary>
    /// Pops a pair count n, then n pairs, each a point index on top of an argument byte. The high
    /// nibble of the argument plus the delta base and a band offset (16 for DELTAP2, 32 for
    /// DELTAP3) gives the ppem at which the delta applies. The low nibble gives the step, and the
    /// point moves along the freedom vector only when the current ppem matches.
    /// </summary>
    private void DeltaPoint(int opcode)
    {
        int pixelsPerEm = glyph.GetContext().ToScaledSize(settings.GetSize()).GetPixelsPerEm();
        int count = (int)State.Stack.PopNumber();
        for (int i = 0; i < count; i++)
        {
            // Stops early when fewer than two values remain, so the rest of the declared pairs are
            // ignored rather than popped from an empty stack.
            if (State.Stack.Count() < 2)
            {
                return;
            }
            int point = (int)State.Stack.PopNumber();
            int argument = (int)State.Stack.PopNumber();
            // Points at or past the segment count of the zp0 zone are skipped, and their pair is
            // still consumed.
            if (point < State.CurrentNode.GetSecondary().segmentCount)
            {
                // For example, argument 0x3A with delta base 9 under DELTAP1 gives size 3 + 9 =
                // 12, so it applies only at 12 ppem.
                int size = (argument & 240) >> 4;
                switch (opcode)
                {
                    case (int)Opcode.DELTAP2:
                        size += 16;
                        break;
                    case (int)Opcode.DELTAP3:
                        size += 32;
                        break;
                }
                size += State.MaxDepth;
                if (pixelsPerEm == size)
                {
                    // Maps nibble values 0–7 to −8…−1 and 8–15 to 1…8, so zero is never a step.
                    // For example, nibble 10 gives 2 and then 3.
                    argument = (argument & 15) - 8;
                    if (argument >= 0)
                    {
                        argument++;
                    }
                    // Scales the step to 26.6 by 2^(6 − delta shift). With shift 3 a step of 3
                    // becomes 24 units, which is 0.375 pixel.
                    argument *= (int)(1L << 6 - State.MinDepth);
                    State.Mover.SetPoint(State.CurrentNode.GetSecondary(), point, FromFixed(argument));
                }
            }
        }
    }

    private void SetDeltaBase()
    {
        // The delta base is kept in MaxDepth and added to every delta's ppem nibble by DeltaPoint
        // and DeltaControlValue.
        State.MaxDepth = (ushort)State.Stack.PopNumber();
    }

    private void SetDeltaShift()
    {
        // The delta shift is kept in MinDepth and sets the step size to 1/2^shift pixel.
        State.MinDepth = (ushort)State.Stack.PopNumber();
    }

    /// <summary>
    /// Pops a function id and records the bytes after FDEF, up to the matching ENDF, in this
    /// interpreter's table without running them. Execute then resumes after the ENDF. A nested FDEF
    /// or IDEF throws InterpreterException, which ends Execute.
    /// </summary>
    private void FunctionDefinition()
    {
        int id = (int)State.Stack.PopNumber();
        int start = position;
        int end = start;
        bool done = false;
        while (position <= program.GetLimit() && !done)
        {
            Opcode opcode;
            SkipInstruction(program, out opcode);
            if (opcode == Opcode.FDEF || opcode == Opcode.IDEF)
            {
                throw new InterpreterException();
            }
            if (opcode == Opcode.ENDF)
            {
                GetFunctions().AddHandler(id, new ByteSegment(program.GetData(), start, end));
                done = true;
            }
            // The end offset trails one instruction behind, so when ENDF is read it still holds
            // the offset of the ENDF byte. That offset becomes the end passed to the stored
            // segment.
            end = position;
        }
    }

    /// <summary>
    /// Reads one opcode and moves position past it and any inline data. NPUSHB skips its count byte
    /// plus n bytes, NPUSHW skips its count byte plus 2n bytes, PUSHB_k skips k+1 bytes and PUSHW_k
    /// skips 2(k+1) bytes. Every other opcode takes one byte.
    /// </summary>
    private void SkipInstruction(ByteSegment segment, out Opcode opcode)
    {
        opcode = (Opcode)segment[position++];
        if (opcode == Opcode.NPUSHB)
        {
            byte count = program[position++];
            position += count;
        }
        else if (opcode == Opcode.NPUSHW)
        {
            byte count = program[position++];
            position += count * 2;
        }
        else if (opcode >= Opcode.PUSHB_0 && opcode <= Opcode.PUSHB_7)
        {
            position += opcode - Opcode.PUSHB_0 + 1;
        }
        else if (opcode >= Opcode.PUSHW_0 && opcode <= Opcode.PUSHW_7)
        {
            position += (opcode - Opcode.PUSHW_0 + 1) * 2;
        }
    }

    private void EndFunction()
    {
    }

    /// <summary>
    /// The first inline byte is the count, and each following byte is pushed as an unsigned value
    /// from 0 to 255. Pushing stops early if the program ends.
    /// </summary>
    private void NPushBytes()
    {
        byte count = program[position++];
        for (byte remaining = count; remaining > 0 && position <= program.GetLimit(); remaining--)
        {
            State.Stack.PushDouble(program[position++]);
        }
    }

    /// <summary>
    /// Each word is big-endian and signed. Casting the shifted high byte to short carries the sign:
    /// bytes 0xFF 0xFE give −256 + 254 = −2. The loop tests position &lt; limit so that both bytes
    /// of a word lie inside the program.
    /// </summary>
    private void NPushWords()
    {
        byte count = program[position++];
        for (byte remaining = count; remaining > 0 && position < program.GetLimit(); remaining--)
        {
            short high = (short)(program[position++] << 8);
            double value = high + program[position++];
            State.Stack.PushDouble(value);
        }
    }

    /// <summary>
    /// The count argument is the opcode's offset from PUSHB_0, so PUSHB_0 pushes one byte and
    /// PUSHB_7 pushes eight.
    /// </summary>
    private void PushBytes(int count)
    {
        int remaining = count + 1;
        while (remaining > 0 && position <= program.GetLimit())
        {
            State.Stack.PushDouble(program[position++]);
            remaining--;
        }
    }

    private void PushWords(int count)
    {
        // The remaining count is kept in bytes, two per word, so PUSHW_2 reads six bytes and
        // pushes three signed values.
        int remaining = (count + 1) * 2;
        while (remaining > 0 && position <= program.GetLimit())
        {
            short high = (short)(program[position++] << 8);
            double value = high + program[position++];
            State.Stack.PushDouble(value);
            remaining -= 2;
        }
    }

    /// <summary>
    /// Pops the selector and then the value. Only selectors 1 and 2 have an effect, and they map to
    /// bits 1 and 2 of State.Revision. A value of 0 clears the bit and any other value sets it. For
    /// example, selector 2 with value 5 ORs in 2.
    /// </summary>
    private void InstructionControl()
    {
        int selector = (int)State.Stack.PopNumber();
        int value = (int)State.Stack.PopNumber();
        if (selector < 1 || selector > 2)
        {
            return;
        }
        int flag = 1 << selector - 1;
        if (value == 0)
        {
            State.Revision &= ~flag;
            return;
        }
        State.Revision |= flag;
    }

    private void SetScanType()
    {
        // Stored as popped, with no range check.
        State.ScanType = (int)State.Stack.PopNumber();
    }

    private void SetScanControl()
    {
        // Only the low byte is used. A low byte of 255 sets IsClosed, 0 clears it, and any other
        // value leaves it unchanged.
        int value = (int)State.Stack.PopNumber() & 255;
        if (value == 255)
        {
            State.IsClosed = true;
            return;
        }
        if (value == 0)
        {
            State.IsClosed = false;
        }
    }

    /// <summary>
    /// Pops the zp2 point index and then the zp1 point index, and returns without change if either
    /// is out of range. The vector runs from the zp2 point to the zp1 point. In dual mode the
    /// original outline sets TranslationMatrix and the current outline sets ProjectionVector.
    /// Otherwise, the current outline sets RotationMatrix. Projectors are rebuilt afterwards.
    /// </summary>
    private void SetVectorToLine(int opcode, bool dual)
    {
        int first = (int)State.Stack.PopNumber();
        int second = (int)State.Stack.PopNumber();
        if (second >= State.PreviousNode.GetPrimary().segmentCount || first >= State.LastNode.GetPrimary().segmentCount)
        {
            return;
        }
        double dx = 0d;
        double dy = 0d;
        if (dual)
        {
            dx = State.PreviousNode.GetPrimary().xValues[second] - State.LastNode.GetPrimary().xValues[first];
            dy = State.PreviousNode.GetPrimary().yValues[second] - State.LastNode.GetPrimary().yValues[first];
            // Two coincident points would give a zero vector, so (1, 0) is used instead and the
            // perpendicular turn is cancelled.
            if (dx == 0d && dy == 0d)
            {
                dx = 1d;
                opcode = 0;
            }
            // An odd opcode turns the vector 90 degrees counterclockwise, so (3, 4) becomes (−4,
            // 3).
            if ((opcode & 1) != 0)
            {
                double temp = dy;
                dy = dx;
                dx = -temp;
            }
            State.TranslationMatrix.SetValues(dx, dy);
        }
        dx = State.PreviousNode.GetSecondary().xValues[second] - State.LastNode.GetSecondary().xValues[first];
        dy = State.PreviousNode.GetSecondary().yValues[second] - State.LastNode.GetSecondary().yValues[first];
        if (dx == 0d && dy == 0d)
        {
            dx = 1d;
            opcode = 0;
        }
        if ((opcode & 1) != 0)
        {
            double temp = dy;
            dy = dx;
            dx = -temp;
        }
        if (!dual)
        {
            State.RotationMatrix.SetValues(dx, dy);
        }
        else
        {
            State.ProjectionVector.SetValues(dx, dy);
        }
        UpdateProjectors();
    }

    /// <summary>
    /// Bit 0 of the selector yields 35 and bit 5 adds 4096. For example, selector 33 pushes 35 |
    /// 4096 = 4131, and selector 0 pushes 0.
    /// </summary>
    private void GetInfo()
    {
        int result = 0;
        int selector = (int)State.Stack.PopNumber();
        if ((selector & 1) != 0)
        {
            result = 35;
        }
        if ((selector & 32) != 0)
        {
            result |= 4096;
        }
        State.Stack.PushDouble(result);
    }

    private void Divide()
    {
        double divisor = State.Stack.PopNumber();
        // Divides in 26.6: the quotient is scaled by 64 and truncated. For example, 128 / 64 (2.0
        // / 1.0) gives 128, and 64 / 192 gives 21.
        double result = (int)(State.Stack.PopNumber() / divisor * 64d);
        State.Stack.PushDouble(result);
    }

    private void Multiply()
    {
        double factor = State.Stack.PopNumber();
        // Multiplies in 26.6: the raw product is truncated to int and shifted right by 6. For
        // example, 128 × 192 = 24576 gives 384, that is 2.0 × 3.0 = 6.0.
        double result = (int)(State.Stack.PopNumber() * factor) >> 6;
        State.Stack.PushDouble(result);
    }

    private void Negate()
    {
        double value = State.Stack.PopNumber();
        State.Stack.PushDouble(-value);
    }

    private void Floor()
    {
        int value = (int)State.Stack.PopNumber();
        // Masking with −64 clears the six fraction bits, which floors toward negative infinity.
        // For example, 100 becomes 64 and −1 becomes −64.
        State.Stack.PushDouble(value & -64);
    }

    private void SetControlValueCutIn()
    {
        // Converts from 26.6. MIRP and MIAP compare this cut-in against how far the control value
        // lies from the measured distance.
        State.ControlValueCutIn = FromFixed((int)State.Stack.PopNumber());
    }

    private void SetSingleWidthCutIn()
    {
        // The single-width cut-in is kept in OriginX as pixels converted from 26.6, and
        // IsWithinSingleWidthCutIn reads it from there.
        State.OriginX = FromFixed((int)State.Stack.PopNumber());
    }

    private void SetSingleWidth()
    {
        // The single width is kept in OriginY. The popped value is multiplied by the current
        // size's scale, not converted from 26.6, and ApplySingleWidth snaps to it.
        State.OriginY = State.Stack.PopNumber() * glyph.GetContext().ToScaledSize(settings.GetSize()).GetScale();
    }

    /// <summary>
    /// Control values are held as pixel doubles in glyph.GetSamples() and pushed as 26.6. A missing
    /// table or an index past its end pushes 0.
    /// </summary>
    private void ReadControlValue()
    {
        int index = (int)State.Stack.PopNumber();
        int count = glyph.GetSamples() != null ? glyph.GetSamples().Length : 0;
        if (index >= count)
        {
            State.Stack.PushDouble(0d);
            return;
        }
        State.Stack.PushDouble(ToFixed(glyph.GetSamples()[index]));
    }

    /// <summary>
    /// Mode 0 projects the current position in the zp2 zone with Projector. Mode 1 projects the
    /// original position with DualProjector. An index out of range pushes 0, and the result is
    /// pushed in 26.6.
    /// </summary>
    private void GetCoordinate(int mode)
    {
        int point = (int)State.Stack.PopNumber();
        double value = 0d;
        if (mode == 0)
        {
            if (point >= State.LastNode.GetSecondary().segmentCount)
            {
                value = 0d;
            }
            else
            {
                value = State.Projector.Interpolate(State.LastNode.GetSecondary().xValues[point], State.LastNode.GetSecondary().yValues[point]);
            }
        }
        else if (mode == 1)
        {
            if (point < State.LastNode.GetPrimary().segmentCount)
            {
                value = State.DualProjector.Interpolate(State.LastNode.GetPrimary().xValues[point], State.LastNode.GetPrimary().yValues[point]);
            }
        }
        int result = ToFixed(value);
        State.Stack.PushDouble(result);
    }

    private void Duplicate()
    {
        double value = State.Stack.PopNumber();
        State.Stack.PushDouble(value);
        State.Stack.PushDouble(value);
    }

    private void Odd()
    {
        // Converts from 26.6 and rounds with the current round state and no compensation before
        // testing parity. For example, 192 (3.0) under grid rounding gives 3, which is odd, so 1
        // is pushed.
        double value = FromFixed((int)State.Stack.PopNumber());
        double rounded = RoundValue(value, 0d);
        State.Stack.PushDouble(rounded % 2d == 0d ? 0 : 1);
    }

    private void Even()
    {
        double value = FromFixed((int)State.Stack.PopNumber());
        double rounded = RoundValue(value, 0d);
        State.Stack.PushDouble(rounded % 2d == 0d ? 1 : 0);
    }

    private void Pop()
    {
        State.Stack.PopNumber();
    }

    /// <summary>
    /// Pops the value and then the index. The value is in font units and is scaled to pixels with
    /// the current size's scale before it is stored. An out-of-range index is ignored.
    /// </summary>
    private void WriteControlValueInFUnits()
    {
        double value = State.Stack.PopNumber();
        int index = (int)State.Stack.PopNumber();
        int count = glyph.GetSamples() != null ? glyph.GetSamples().Length : 0;
        if (index < count)
        {
            glyph.GetSamples()[index] = value * glyph.GetContext().ToScaledSize(settings.GetSize()).GetScale();
        }
    }

    /// <summary>
    /// Works like DeltaPoint, but each pair's top value is a control value index and the step is
    /// added directly to that entry in pixels. DELTAC0 adds no band offset, DELTAC1 adds 16 and
    /// DELTAC2 adds 32. Every declared pair is popped even when the ppem does not match or the
    /// index is out of range.
    /// </summary>
    private void DeltaControlValue(int opcode)
    {
        int pixelsPerEm = glyph.GetContext().ToScaledSize(settings.GetSize()).GetPixelsPerEm();
        int count = (int)State.Stack.PopNumber();
        int cvtCount = glyph.GetSamples() != null ? glyph.GetSamples().Length : 0;
        for (int i = 1; i <= count; i++)
        {
            int index = (int)State.Stack.PopNumber();
            int argument = (int)State.Stack.PopNumber();
            int size = (argument & 240) >> 4;
            switch (opcode)
            {
                case (int)Opcode.DELTAC1:
                    size += 16;
                    break;
                case (int)Opcode.DELTAC2:
                    size += 32;
                    break;
            }
            size += State.MaxDepth;
            if (pixelsPerEm == size)
            {
                argument = (argument & 15) - 8;
                if (argument >= 0)
                {
                    argument++;
                }
                argument *= 1 << 6 - State.MinDepth;
                if (index < cvtCount)
                {
                    glyph.GetSamples()[index] += FromFixed(argument);
                }
            }
        }
    }

    private void SuperRound()
    {
        // The period is fixed at 1 pixel here, and the popped byte's bit fields pick the period
        // multiple, phase and threshold before the mode switches to SuperRound.
        long value = (long)State.Stack.PopNumber();
        ApplySuperRound(1d, value);
        State.RoundState = RoundMode.SuperRound;
    }

    /// <summary>
    /// Bits 7–6 set the period as Rotation: 0 gives half a period, 64 and 192 give one period, and
    /// 128 gives two. Bits 5–4 set the phase as Skew in quarters of the period. Bits 3–0 set the
    /// threshold as Elevation: 0 means period − 1/64, and any other value n means (n − 4)/8 of the
    /// period. For example, 0x48 gives period 1, phase 0 and threshold 0.5.
    /// </summary>
    private void ApplySuperRound(double gridPeriod, long value)
    {
        switch ((int)(value & 192L))
        {
            case 0:
                State.Rotation = gridPeriod / 2d;
                break;
            case 64:
                State.Rotation = gridPeriod;
                break;
            case 128:
                State.Rotation = gridPeriod * 2d;
                break;
            case 192:
                State.Rotation = gridPeriod;
                break;
        }
        switch ((int)(value & 48L))
        {
            case 0:
                State.Skew = 0d;
                break;
            case 16:
                State.Skew = State.Rotation / 4d;
                break;
            case 32:
                State.Skew = State.Rotation / 2d;
                break;
            case 48:
                State.Skew = State.Rotation * 3d / 4d;
                break;
        }
        if ((value & 15L) == 0L)
        {
            State.Elevation = State.Rotation - 1d / 64d;
            return;
        }
        State.Elevation = ((int)(value & 15L) - 4) * State.Rotation / 8d;
    }

    /// <summary>
    /// The condition is popped before the offset. When it is true, JumpRelative pops the offset.
    /// When it is false, the offset is popped and discarded, so both paths remove two values.
    /// </summary>
    private void JumpIfTrue()
    {
        if (State.Stack.PopNumber() != 0d)
        {
            JumpRelative();
            return;
        }
        State.Stack.PopNumber();
    }

    private void JumpIfFalse()
    {
        if (State.Stack.PopNumber() == 0d)
        {
            JumpRelative();
            return;
        }
        State.Stack.PopNumber();
    }

    private void RoundOff()
    {
        State.RoundState = RoundMode.RoundOff;
    }

    private void RoundUpToGrid()
    {
        State.RoundState = RoundMode.RoundUpToGrid;
    }

    private void RoundDownToGrid()
    {
        State.RoundState = RoundMode.RoundDownToGrid;
    }

    private void FlipRangeOn()
    {
        // Pops the high index and then the low index, and sets bit 0 of each flag from low to high
        // inclusive in the current GlyphZone outline. If low is greater than high, nothing is
        // changed.
        for (int high = (int)State.Stack.PopNumber(), low = (int)State.Stack.PopNumber(); low <= high; low++)
        {
            State.GlyphZone.GetSecondary().flags[low] |= 1;
        }
    }

    private void Round(int distanceType)
    {
        double value = FromFixed((int)State.Stack.PopNumber());
        // ROUND1–ROUND4 pass 0–3, which selects the State.Offsets entry used as compensation.
        // Input and output are 26.6; for example, 100 (1.5625) under grid rounding pushes 128.
        double rounded = RoundValue(value, State.Offsets[distanceType]);
        State.Stack.PushDouble(ToFixed(rounded));
    }

    private void WriteControlValueInPixels()
    {
        // Pops the value (26.6) and then the index, and stores the value in pixels. An
        // out-of-range index or a missing table is ignored.
        double value = FromFixed((int)State.Stack.PopNumber());
        int index = (int)State.Stack.PopNumber();
        int count = glyph.GetSamples() != null ? glyph.GetSamples().Length : 0;
        if (index < count)
        {
            glyph.GetSamples()[index] = value;
        }
    }

    private void Clear()
    {
        State.Stack.Reset();
    }

    private void Swap()
    {
        double first = State.Stack.PopNumber();
        double second = State.Stack.PopNumber();
        State.Stack.PushDouble(first);
        State.Stack.PushDouble(second);
    }

    private void Depth()
    {
        // Pushes the count as it was before this push, so on an empty stack the result is 0.
        State.Stack.PushDouble(State.Stack.Count());
    }

    /// <summary>
    /// Axis 0 sets the projection, freedom (RotationMatrix) and dual (TranslationMatrix) vectors
    /// all to (0, 1). Axis 1 sets them all to (1, 0).
    /// </summary>
    private void SetVectorsToAxis(int axis)
    {
        switch (axis)
        {
            case 0:
                State.RotationMatrix.SetValues(0d, 1d);
                State.ProjectionVector.SetValues(0d, 1d);
                State.TranslationMatrix.SetValues(0d, 1d);
                break;
            case 1:
                State.RotationMatrix.SetValues(1d, 0d);
                State.ProjectionVector.SetValues(1d, 0d);
                State.TranslationMatrix.SetValues(1d, 0d);
                break;
        }
        UpdateProjectors();
    }

    private void SetProjectionVectorToAxis(byte opcode)
    {
        // The low bit of the opcode picks the axis. Opcode 2 gives (0, 16384) and opcode 3 gives
        // (16384, 0), written to both the projection and the dual vector. SetFreedomVectorToAxis
        // below does the same for RotationMatrix alone.
        int x = (opcode & 1) << 14;
        int y = x ^ 16384;
        State.ProjectionVector.SetValues(x, y);
        State.TranslationMatrix.SetValues(x, y);
        UpdateProjectors();
    }

    private void SetFreedomVectorToAxis(byte opcode)
    {
        int x = (opcode & 1) << 14;
        int y = x ^ 16384;
        State.RotationMatrix.SetValues(x, y);
        UpdateProjectors();
    }

    /// <summary>
    /// Pops the zp2 index and then the zp1 index, and sets the projection and dual vectors from the
    /// current zp2 point to the zp1 point. Mode 1 uses the perpendicular (−dy, dx). Unlike
    /// SetVectorToLine, indices are not checked, and a zero vector is kept as is.
    /// </summary>
    private void SetProjectionVectorToLine(int mode)
    {
        int first = (int)State.Stack.PopNumber();
        int second = (int)State.Stack.PopNumber();
        double dx = State.PreviousNode.GetSecondary().xValues[second] - State.LastNode.GetSecondary().xValues[first];
        double dy = State.PreviousNode.GetSecondary().yValues[second] - State.LastNode.GetSecondary().yValues[first];
        if (mode == 0)
        {
            State.ProjectionVector.SetValues(dx, dy);
            State.TranslationMatrix.SetValues(dx, dy);
        }
        else if (mode == 1)
        {
            double temp = dy;
            dy = dx;
            dx = -temp;
            State.ProjectionVector.SetValues(dx, dy);
            State.TranslationMatrix.SetValues(dx, dy);
        }
        UpdateProjectors();
    }

    private void SetFreedomVectorToLine(int opcode)
    {
        SetVectorToLine(opcode, false);
    }

    private void SetFreedomVectorToProjectionVector()
    {
        // Copies the projection vector into the freedom vector, so their dot product, and with it
        // DefaultScale, is the vector's squared length.
        State.RotationMatrix.SetValues(State.ProjectionVector.GetX(), State.ProjectionVector.GetY());
        UpdateProjectors();
    }

    /// <summary>
    /// Pops five values: line B end and start (zp0), line A end and start (zp1), and the target
    /// point (zp2). Sets the point to where the two lines cross and marks it touched on both axes.
    /// For example, A from (0,0) to (2,2) and B from (0,2) to (2,0) give a determinant of −8 and
    /// the point (1, 1).
    /// </summary>
    private void Intersect()
    {
        int lineBEnd = (int)State.Stack.PopNumber();
        int lineBStart = (int)State.Stack.PopNumber();
        int lineAEnd = (int)State.Stack.PopNumber();
        int lineAStart = (int)State.Stack.PopNumber();
        int point = (int)State.Stack.PopNumber();
        CurvePoints zone0 = State.CurrentNode.GetSecondary();
        CurvePoints zone1 = State.PreviousNode.GetSecondary();
        CurvePoints zone2 = State.LastNode.GetSecondary();
        if (lineBStart >= zone0.segmentCount || lineBEnd >= zone0.segmentCount || lineAStart >= zone1.segmentCount || lineAEnd >= zone1.segmentCount || point >= zone2.segmentCount)
        {
            return;
        }
        double dxB = zone0.xValues[lineBStart] - zone0.xValues[lineBEnd];
        double dyB = zone0.yValues[lineBStart] - zone0.yValues[lineBEnd];
        double dxA = zone1.xValues[lineAStart] - zone1.xValues[lineAEnd];
        double dyA = zone1.yValues[lineAStart] - zone1.yValues[lineAEnd];
        double determinant = dxA * dyB - dyA * dxB;
        // When the lines are parallel or nearly so, the determinant is almost zero, and the point
        // goes to the average of the four endpoints instead of dividing by it.
        if (Math.Abs(determinant) <= 9.999999974752427E-07)
        {
            zone2.xValues[point] = (zone1.xValues[lineAStart] + zone1.xValues[lineAEnd] + zone0.xValues[lineBStart] + zone0.xValues[lineBEnd]) / 4d;
            zone2.yValues[point] = (zone1.yValues[lineAStart] + zone1.yValues[lineAEnd] + zone0.yValues[lineBStart] + zone0.yValues[lineBEnd]) / 4d;
        }
        else
        {
            double crossA = zone1.xValues[lineAStart] * zone1.yValues[lineAEnd] - zone1.yValues[lineAStart] * zone1.xValues[lineAEnd];
            double crossB = zone0.xValues[lineBStart] * zone0.yValues[lineBEnd] - zone0.yValues[lineBStart] * zone0.xValues[lineBEnd];
            zone2.xValues[point] = (crossA * dxB - dxA * crossB) / determinant;
            zone2.yValues[point] = (crossA * dyB - dyA * crossB) / determinant;
        }
        zone2.hasClose[point] = true;
        zone2.touchedY[point] = true;
    }

    private void Roll()
    {
        // Brings the third value to the top. A stack … c b a, with a on top, becomes … b a c.
        double first = State.Stack.PopNumber();
        double second = State.Stack.PopNumber();
        double third = State.Stack.PopNumber();
        State.Stack.PushDouble(second);
        State.Stack.PushDouble(first);
        State.Stack.PushDouble(third);
    }

    private void Max()
    {
        double first = State.Stack.PopNumber();
        double second = State.Stack.PopNumber();
        State.Stack.PushDouble(Math.Max(first, second));
    }

    private void Min()
    {
        double first = State.Stack.PopNumber();
        double second = State.Stack.PopNumber();
        State.Stack.PushDouble(Math.Min(first, second));
    }

    /// <summary>
    /// Pops LoopCount point indices from the zp1 zone. Each point is moved along the freedom vector
    /// by minus its projected distance from rp0 in zp0, so that distance becomes zero. The loop
    /// count is then reset to 1, even when it started at zero or below and nothing was popped.
    /// </summary>
    private void AlignToReferencePoint()
    {
        for (; State.LoopCount > 0; State.LoopCount--)
        {
            int point = (int)State.Stack.PopNumber();
            double distance = State.Projector.Interpolate(
                State.PreviousNode.GetSecondary().xValues[point] - State.CurrentNode.GetSecondary().xValues[State.ReferencePoint0],
                State.PreviousNode.GetSecondary().yValues[point] - State.CurrentNode.GetSecondary().yValues[State.ReferencePoint0]);
            State.Mover.SetPoint(State.PreviousNode.GetSecondary(), point, -distance);
        }
        State.LoopCount = 1;
    }

    private void RoundToDoubleGrid()
    {
        State.RoundState = RoundMode.RoundToDoubleGrid;
    }

    private void SetReferencePoint0()
    {
        State.ReferencePoint0 = (int)State.Stack.PopNumber();
    }

    private void SetReferencePoint1()
    {
        // Reference point 1 is kept in SelectionIndex, which IP and SHP mode 1 read.
        State.SelectionIndex = (int)State.Stack.PopNumber();
    }

    private void SetReferencePoint2()
    {
        // Reference point 2 is kept in HoverIndex, which IP and SHP mode 0 read.
        State.HoverIndex = (int)State.Stack.PopNumber();
    }

    private void SetZonePointer0()
    {
        // zp0 becomes CurrentNode and its number is kept in StrokeWidth, which MIAP tests for zone
        // 0. An invalid zone number throws from GetZone before anything changes.
        int zone = (int)State.Stack.PopNumber();
        State.CurrentNode = GetZone(zone);
        State.StrokeWidth = (ushort)zone;
    }

    private void SetZonePointer1()
    {
        // zp1 becomes PreviousNode and its number is kept in StrokeStyle, which MIRP and MSIRP
        // test for zone 0.
        int zone = (int)State.Stack.PopNumber();
        State.PreviousNode = GetZone(zone);
        State.StrokeStyle = (ushort)zone;
    }

    private void SetZonePointer2()
    {
        int zone = (int)State.Stack.PopNumber();
        State.LastNode = GetZone(zone);
        State.ZonePointer2Index = (ushort)zone;
    }

    /// <summary>
    /// Zone 0 is PrimaryNode and zone 1 is GlyphZone. Any other number throws
    /// ArgumentOutOfRangeException, which Execute does not catch.
    /// </summary>
    private PairedItem GetZone(int zone)
    {
        if (zone == 0)
        {
            return State.PrimaryNode;
        }
        if (zone == 1)
        {
            return State.GlyphZone;
        }
        throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923710564));
    }

    private void SetZonePointers()
    {
        // Sets all three zone pointers and their stored numbers at once. Unlike SZP0–SZP2, an
        // invalid zone number is ignored instead of throwing.
        int zone = (int)State.Stack.PopNumber();
        if (zone == 0)
        {
            State.CurrentNode = State.PrimaryNode;
        }
        else if (zone == 1)
        {
            State.CurrentNode = State.GlyphZone;
        }
        else
        {
            return;
        }
        State.PreviousNode = State.CurrentNode;
        State.LastNode = State.CurrentNode;
        State.StrokeWidth = (ushort)zone;
        State.StrokeStyle = (ushort)zone;
        State.ZonePointer2Index = (ushort)zone;
    }

    private void SetLoop()
    {
        // Sets the repeat count for the next ALIGNRP, IP, SHP or SHPIX. Each of them resets it to
        // 1 when it finishes.
        State.LoopCount = (int)State.Stack.PopNumber();
    }

    private void SetCoordinateFromStack()
    {
        // Pops the target coordinate (26.6) and then a zp2 point. The point moves along the
        // freedom vector until its projection equals the target. For example, a projected 2.0 with
        // a target of 192 (3.0) is moved by 1.0.
        double value = FromFixed((int)State.Stack.PopNumber());
        int point = (int)State.Stack.PopNumber();
        if (point >= State.LastNode.GetSecondary().xValues.Length)
        {
            return;
        }
        double current = State.Projector.Interpolate(State.LastNode.GetSecondary().xValues[point], State.LastNode.GetSecondary().yValues[point]);
        State.Mover.SetPoint(State.LastNode.GetSecondary(), point, value - current);
    }

    private void ShiftPointByPixels()
    {
        // The 26.6 amount is split into the freedom vector's components, and MovePoints applies it
        // to LoopCount popped points.
        double amount = FromFixed((int)State.Stack.PopNumber());
        MovePoints(amount * State.RotationMatrix.GetX(), amount * State.RotationMatrix.GetY());
    }

    private void InterpolatePoints()
    {
        // Each popped zp2 point keeps its original relative position between rp1 (zp0) and rp2
        // (zp1). For example, originals 0 and 10 with the point at 4 give ratio 0.4. If rp1 and
        // rp2 now sit at 0 and 12, the point moves to 4.8. A point is left in place when the two
        // reference originals coincide, which avoids dividing by zero.
        while (State.LoopCount > 0)
        {
            int point = (int)State.Stack.PopNumber();
            double originalPoint = State.DualProjector.Interpolate(State.LastNode.GetPrimary().xValues[point], State.LastNode.GetPrimary().yValues[point]);
            double original1 = State.DualProjector.Interpolate(State.CurrentNode.GetPrimary().xValues[State.SelectionIndex], State.CurrentNode.GetPrimary().yValues[State.SelectionIndex]);
            double original2 = State.DualProjector.Interpolate(State.PreviousNode.GetPrimary().xValues[State.HoverIndex], State.PreviousNode.GetPrimary().yValues[State.HoverIndex]);
            double currentPoint = State.Projector.Interpolate(State.LastNode.GetSecondary().xValues[point], State.LastNode.GetSecondary().yValues[point]);
            double current1 = State.Projector.Interpolate(State.CurrentNode.GetSecondary().xValues[State.SelectionIndex], State.CurrentNode.GetSecondary().yValues[State.SelectionIndex]);
            double current2 = State.Projector.Interpolate(State.PreviousNode.GetSecondary().xValues[State.HoverIndex], State.PreviousNode.GetSecondary().yValues[State.HoverIndex]);
            if (original1 != original2)
            {
                double ratio = (originalPoint - original1) / (original2 - original1);
                double target = current1 + (current2 - current1) * ratio;
                State.Mover.SetPoint(State.LastNode.GetSecondary(), point, target - currentPoint);
            }
            State.LoopCount--;
        }
        State.LoopCount = 1;
    }

    /// <summary>
    /// For each contour in the zp2 zone, points not touched on the chosen axis are moved to follow
    /// the touched ones. Axis 1 works on x with the hasClose flags, and axis 0 works on y with
    /// touchedY. A contour with no touched point is left unchanged.
    /// </summary>
    private void InterpolateUntouchedPoints(int axis)
    {
        CurvePoints current = State.LastNode.GetSecondary();
        CurvePoints original = State.LastNode.GetPrimary();
        bool[] touched = axis == 1 ? current.hasClose : current.touchedY;
        int start = 0;
        // The loop runs over pointCount entries of contourEnds. Each contour spans from start to
        // its inclusive end index, and start then moves to end + 1.
        for (int contour = 0; contour < State.LastNode.GetSecondary().pointCount; contour++)
        {
            int end = current.contourEnds[contour];
            int previous = -1;
            int searchFrom = start;
            int first = -1;
            int last = -1;
            bool found;
            do
            {
                int touchedPoint;
                found = FindTouched(searchFrom, end, touched, out touchedPoint);
                if (found)
                {
                    if (first == -1)
                    {
                        first = touchedPoint;
                    }
                    last = touchedPoint;
                    if (previous != -1 && touchedPoint - previous - 1 > 0)
                    {
                        // Untouched points lying between two consecutive touched points are
                        // interpolated between that pair.
                        InterpolateRange(axis, original, current, previous, touchedPoint, previous + 1, touchedPoint - 1);
                    }
                    previous = touchedPoint;
                    searchFrom = previous + 1;
                }
            } while (found);
            if (first != -1 && last != -1)
            {
                if (first != last)
                {
                    // The points before the first touched one and after the last one wrap around
                    // the contour, so both runs are interpolated between the last and first
                    // touched points.
                    if (start != first)
                    {
                        InterpolateRange(axis, original, current, first, last, start, first - 1);
                    }
                    if (end != last)
                    {
                        InterpolateRange(axis, original, current, first, last, last + 1, end);
                    }
                }
                else
                {
                    // With exactly one touched point, previous equals that point, and every other
                    // point of the contour is shifted by its displacement from the original.
                    double originalValue = axis == 1 ? original.xValues[previous] : original.yValues[previous];
                    double shift = (axis == 1 ? current.xValues[previous] : current.yValues[previous]) - originalValue;
                    for (int i = start; i <= end; i++)
                    {
                        if (i != previous)
                        {
                            if (axis == 0)
                            {
                                current.yValues[i] += shift;
                            }
                            else if (axis == 1)
                            {
                                current.xValues[i] += shift;
                            }
                        }
                    }
                }
            }
            start = end + 1;
        }
    }

    private void ShiftPoints(int mode)
    {
        // Mode 0 uses rp2 in zp1 and mode 1 uses rp1 in zp0. ComputeShift works out the reference
        // point's displacement, and MovePoints applies it to LoopCount popped points.
        double dx, dy;
        PairedItem zone;
        int point;
        ComputeShift(mode, out dx, out dy, out zone, out point);
        MovePoints(dx, dy);
    }

    /// <summary>
    /// Pops LoopCount zp2 point indices. Each point moves only on the axes where the freedom vector
    /// is non-zero, and that axis is marked touched: x through hasClose, y through touchedY.
    /// </summary>
    private void MovePoints(double dx, double dy)
    {
        for (int i = 0; i < State.LoopCount; i++)
        {
            int point = (int)State.Stack.PopNumber();
            if (State.RotationMatrix.GetX() != 0d)
            {
                State.LastNode.GetSecondary().xValues[point] += dx;
                State.LastNode.GetSecondary().hasClose[point] = true;
            }
            if (State.RotationMatrix.GetY() != 0d)
            {
                State.LastNode.GetSecondary().yValues[point] += dy;
                State.LastNode.GetSecondary().touchedY[point] = true;
            }
        }
        State.LoopCount = 1;
    }

    /// <summary>
    /// Projects the reference point's displacement from its original position, divides by
    /// DefaultScale, and splits it along the freedom vector. For example, a displacement of 0.5
    /// with freedom and projection both (1, 0) gives dx 0.5 and dy 0.
    /// </summary>
    private void ComputeShift(int mode, out double dx, out double dy, out PairedItem zone, out int point)
    {
        if (mode == 0)
        {
            zone = State.PreviousNode;
            point = State.HoverIndex;
        }
        else
        {
            zone = State.CurrentNode;
            point = State.SelectionIndex;
        }
        double distance = State.Projector.Interpolate(
            zone.GetSecondary().xValues[point] - zone.GetPrimary().xValues[point],
            zone.GetSecondary().yValues[point] - zone.GetPrimary().yValues[point]);
        dx = distance * State.RotationMatrix.GetX() / State.DefaultScale;
        dy = distance * State.RotationMatrix.GetY() / State.DefaultScale;
    }

    /// <summary>
    /// Mode 1 rounds the point's projected position in zp0 with Offsets[0] and moves it by the
    /// difference. For example, 2.3 under grid rounding moves by −0.3. Mode 0 moves by zero. Either
    /// way, the point becomes both rp0 and rp1.
    /// </summary>
    private void MoveDirectAbsolutePoint(int mode)
    {
        int point = (int)State.Stack.PopNumber();
        double distance = 0d;
        if (mode == 1)
        {
            distance = State.Projector.Interpolate(State.CurrentNode.GetSecondary().xValues[point], State.CurrentNode.GetSecondary().yValues[point]);
            distance = RoundValue(distance, State.Offsets[0]) - distance;
        }
        State.Mover.SetPoint(State.CurrentNode.GetSecondary(), point, distance);
        State.ReferencePoint0 = point;
        State.SelectionIndex = point;
    }

    /// <summary>
    /// Moves a zp1 point so that its projected distance from rp0 (zp0) matches a control value.
    /// Flag bits 0–1 pick the compensation entry, bit 2 applies the cut-in and rounding, bit 3
    /// applies the minimum distance, and bit 4 makes the point the new rp0. An invalid control
    /// value index skips the move, but the reference points are still updated.
    /// </summary>
    private void MoveIndirectRelativePoint(int flags)
    {
        int dravivioIndex = (int)State.Stack.PopNumber();
        int point = (int)State.Stack.PopNumber();
        int count = glyph.GetSamples() != null ? glyph.GetSamples().Length : 0;
        if (dravivioIndex >= 0 && dravivioIndex < count)
        {
            double distance = glyph.GetSamples()[dravivioIndex];
            ApplySingleWidth(ref distance);
            // When zp1 is zone 0, the point has no prior position, so both its original and
            // current positions are first set to rp0 plus the control value along the freedom
            // vector.
            if (State.StrokeStyle == 0)
            {
                State.PreviousNode.GetPrimary().xValues[point] = State.CurrentNode.GetPrimary().xValues[State.ReferencePoint0] + distance * State.RotationMatrix.GetX();
                State.PreviousNode.GetPrimary().yValues[point] = State.CurrentNode.GetPrimary().yValues[State.ReferencePoint0] + distance * State.RotationMatrix.GetY();
                State.PreviousNode.GetSecondary().xValues[point] = State.PreviousNode.GetPrimary().xValues[point];
                State.PreviousNode.GetSecondary().yValues[point] = State.PreviousNode.GetPrimary().yValues[point];
            }
            double currentDistance = State.Projector.Interpolate(
                State.PreviousNode.GetSecondary().xValues[point] - State.CurrentNode.GetSecondary().xValues[State.ReferencePoint0],
                State.PreviousNode.GetSecondary().yValues[point] - State.CurrentNode.GetSecondary().yValues[State.ReferencePoint0]);
            double originalDistance = State.DualProjector.Interpolate(
                State.PreviousNode.GetPrimary().xValues[point] - State.CurrentNode.GetPrimary().xValues[State.ReferencePoint0],
                State.PreviousNode.GetPrimary().yValues[point] - State.CurrentNode.GetPrimary().yValues[State.ReferencePoint0]);
            // With auto-flip on, the control value takes the sign of the original distance. For
            // example, a control value of 1.0 against an original distance of −0.8 becomes −1.0.
            if (State.AutoFlip && originalDistance != 0d)
            {
                if (originalDistance < 0d && distance > 0d || originalDistance > 0d && distance < 0d)
                {
                    distance = -distance;
                }
            }
            double rounded;
            // When the control value lies farther than the cut-in from the original distance, the
            // original distance is used instead, and then it is rounded.
            if ((flags & 4) != 0)
            {
                double difference = Math.Abs(distance - originalDistance);
                if (difference > State.ControlValueCutIn)
                {
                    distance = originalDistance;
                }
                rounded = RoundValue(distance, State.Offsets[flags & 3]);
            }
            else
            {
                rounded = NoRound(distance, State.Offsets[flags & 3]);
            }
            // The minimum distance keeps the sign of the original distance. With a minimum of 1.0,
            // an original of 0.3 that rounds to 0 becomes 1.0, and an original of −0.3 becomes
            // −1.0.
            if ((flags & 8) != 0)
            {
                if (originalDistance >= 0d)
                {
                    if (rounded < State.MinimumDistance)
                    {
                        rounded = State.MinimumDistance;
                    }
                }
                else if (rounded > -State.MinimumDistance)
                {
                    rounded = -State.MinimumDistance;
                }
            }
            State.Mover.SetPoint(State.PreviousNode.GetSecondary(), point, rounded - currentDistance);
        }
        // After the move, rp1 takes the old rp0 and rp2 takes the moved point. Bit 4 then also
        // moves rp0 to the point.
        State.SelectionIndex = State.ReferencePoint0;
        State.HoverIndex = point;
        if ((flags & 16) != 0)
        {
            State.ReferencePoint0 = point;
        }
    }

    private void MoveDirectRelativePoint(int flags)
    {
        // Like MoveIndirectRelativePoint, but the target distance is the point's original
        // projected distance from rp0, snapped to the single width and then rounded and clamped
        // according to flag bits 2 and 3.
        int point = (int)State.Stack.PopNumber();
        double originalDistance = State.DualProjector.Interpolate(
            State.PreviousNode.GetPrimary().xValues[point] - State.CurrentNode.GetPrimary().xValues[State.ReferencePoint0],
            State.PreviousNode.GetPrimary().yValues[point] - State.CurrentNode.GetPrimary().yValues[State.ReferencePoint0]);
        ApplySingleWidth(ref originalDistance);
        double distance;
        if ((flags & 4) != 0)
        {
            distance = RoundValue(originalDistance, State.Offsets[flags & 3]);
        }
        else
        {
            distance = NoRound(originalDistance, State.Offsets[flags & 3]);
        }
        if ((flags & 8) != 0)
        {
            if (originalDistance >= 0d)
            {
                if (distance < State.MinimumDistance)
                {
                    distance = State.MinimumDistance;
                }
            }
            else if (distance > -State.MinimumDistance)
            {
                distance = -State.MinimumDistance;
            }
        }
        double currentDistance = State.Projector.Interpolate(
            State.PreviousNode.GetSecondary().xValues[point] - State.CurrentNode.GetSecondary().xValues[State.ReferencePoint0],
            State.PreviousNode.GetSecondary().yValues[point] - State.CurrentNode.GetSecondary().yValues[State.ReferencePoint0]);
        State.Mover.SetPoint(State.PreviousNode.GetSecondary(), point, distance - currentDistance);
        State.SelectionIndex = State.ReferencePoint0;
        State.HoverIndex = point;
        if ((flags & 16) != 0)
        {
            State.ReferencePoint0 = point;
        }
    }

    /// <summary>
    /// Moves a zp0 point so that its projected position equals a control value. In mode 1, a
    /// control value farther than the cut-in from the current position is replaced by the current
    /// position, and the result is rounded with no compensation. The point becomes rp0 and rp1 even
    /// when the control value index is invalid.
    /// </summary>
    private void MoveIndirectAbsolutePoint(int mode)
    {
        double cutIn = State.ControlValueCutIn;
        int dravivioIndex = (int)State.Stack.PopNumber();
        int point = (int)State.Stack.PopNumber();
        int count = glyph.GetSamples() != null ? glyph.GetSamples().Length : 0;
        if (dravivioIndex >= 0 && dravivioIndex < count)
        {
            double distance = glyph.GetSamples()[dravivioIndex];
            // When zp0 is zone 0, the point is first placed at the control value along the freedom
            // vector, in both its original and current positions.
            if (State.StrokeWidth == 0)
            {
                State.CurrentNode.GetPrimary().xValues[point] = distance * State.RotationMatrix.GetX();
                State.CurrentNode.GetPrimary().yValues[point] = distance * State.RotationMatrix.GetY();
                State.CurrentNode.GetSecondary().xValues[point] = State.CurrentNode.GetPrimary().xValues[point];
                State.CurrentNode.GetSecondary().yValues[point] = State.CurrentNode.GetPrimary().yValues[point];
            }
            double current = State.Projector.Interpolate(State.CurrentNode.GetSecondary().xValues[point], State.CurrentNode.GetSecondary().yValues[point]);
            if ((mode & 1) != 0)
            {
                if (Math.Abs(distance - current) > cutIn)
                {
                    distance = current;
                }
                distance = RoundValue(distance, 0d);
            }
            State.Mover.SetPoint(State.CurrentNode.GetSecondary(), point, distance - current);
        }
        State.ReferencePoint0 = point;
        State.SelectionIndex = point;
    }

    private void MoveStackIndirectRelativePoint(int mode)
    {
        // Pops the distance (26.6) and then a zp1 point, and moves the point so that its projected
        // distance from rp0 equals that value. When zp1 is zone 0, the point is first set to rp0
        // offset by the distance through SetTangent. Mode 1 also makes the point the new rp0.
        double distance = FromFixed((int)State.Stack.PopNumber());
        int point = (int)State.Stack.PopNumber();
        if (State.StrokeStyle == 0)
        {
            State.PreviousNode.GetPrimary().xValues[point] = State.CurrentNode.GetPrimary().xValues[State.ReferencePoint0];
            State.PreviousNode.GetPrimary().yValues[point] = State.CurrentNode.GetPrimary().yValues[State.ReferencePoint0];
            State.Mover.SetTangent(State.PreviousNode.GetPrimary(), point, distance);
            State.PreviousNode.GetSecondary().xValues[point] = State.PreviousNode.GetPrimary().xValues[point];
            State.PreviousNode.GetSecondary().yValues[point] = State.PreviousNode.GetPrimary().yValues[point];
        }
        double current = State.Projector.Interpolate(
            State.PreviousNode.GetSecondary().xValues[point] - State.CurrentNode.GetSecondary().xValues[State.ReferencePoint0],
            State.PreviousNode.GetSecondary().yValues[point] - State.CurrentNode.GetSecondary().yValues[State.ReferencePoint0]);
        State.Mover.SetPoint(State.PreviousNode.GetSecondary(), point, distance - current);
        State.SelectionIndex = State.ReferencePoint0;
        State.HoverIndex = point;
        if ((mode & 1) != 0)
        {
            State.ReferencePoint0 = point;
        }
    }

    private void CopyIndex()
    {
        int index = (int)State.Stack.PopNumber();
        // Pops k and pushes a copy of the stack entry NumberAt(k − 1), leaving that entry where it
        // is.
        State.Stack.PushDouble(State.Stack.NumberAt(index - 1));
    }

    private void MoveIndex()
    {
        // Pops k and, when k is positive, moves the entry at NumberAt(k − 1) to position 0 after
        // shifting the entries between. Zero or a negative k only pops k.
        int index = (int)State.Stack.PopNumber();
        if (index > 0)
        {
            int value = (int)State.Stack.NumberAt(index - 1);
            State.Stack.CopyValues(index - 1, index - 2, index - 1);
            State.Stack.SetValueAt(0, value);
        }
    }

    private void RoundToGrid()
    {
        State.RoundState = RoundMode.RoundToGrid;
    }

    private void RoundToHalfGrid()
    {
        State.RoundState = RoundMode.RoundToHalfGrid;
    }

    private void Add()
    {
        double right = State.Stack.PopNumber();
        double left = State.Stack.PopNumber();
        State.Stack.PushDouble(left + right);
    }

    private void Subtract()
    {
        double right = State.Stack.PopNumber();
        double left = State.Stack.PopNumber();
        State.Stack.PushDouble(left - right);
    }

    private void Absolute()
    {
        double value = State.Stack.PopNumber();
        State.Stack.PushDouble(Math.Abs(value));
    }

    private void MeasureDistance(int mode)
    {
        // Pops a zp1 point and then a zp0 point, and pushes the projected distance from the first
        // to the second in 26.6. Mode 0 measures current positions with Projector, and mode 1
        // measures original positions with DualProjector.
        int first = (int)State.Stack.PopNumber();
        int second = (int)State.Stack.PopNumber();
        double distance;
        if (mode == 0)
        {
            distance = State.Projector.Interpolate(
                State.CurrentNode.GetSecondary().xValues[second] - State.PreviousNode.GetSecondary().xValues[first],
                State.CurrentNode.GetSecondary().yValues[second] - State.PreviousNode.GetSecondary().yValues[first]);
        }
        else
        {
            distance = State.DualProjector.Interpolate(
                State.CurrentNode.GetPrimary().xValues[second] - State.PreviousNode.GetPrimary().xValues[first],
                State.CurrentNode.GetPrimary().yValues[second] - State.PreviousNode.GetPrimary().yValues[first]);
        }
        State.Stack.PushDouble(ToFixed(distance));
    }

    private void GetProjectionVector()
    {
        // Pushes x and then y in 2.14 form, so the unit vector (1, 0) pushes 16384 and 0.
        State.Stack.PushDouble(ToF2Dot14(State.ProjectionVector.GetX()));
        State.Stack.PushDouble(ToF2Dot14(State.ProjectionVector.GetY()));
    }

    private void GetFreedomVector()
    {
        State.Stack.PushDouble(ToF2Dot14(State.RotationMatrix.GetX()));
        State.Stack.PushDouble(ToF2Dot14(State.RotationMatrix.GetY()));
    }

    private void SetProjectionVectorFromStack()
    {
        // Pops y and then x, and stores them as popped, with no conversion from 2.14, in both the
        // projection and dual vectors.
        double y = State.Stack.PopNumber();
        double x = State.Stack.PopNumber();
        State.ProjectionVector.SetValues(x, y);
        State.TranslationMatrix.SetValues(x, y);
        UpdateProjectors();
    }

    private void SetFreedomVectorFromStack()
    {
        double y = State.Stack.PopNumber();
        double x = State.Stack.PopNumber();
        // Pops y and then x into the freedom vector only, and leaves the projection and dual
        // vectors unchanged.
        State.RotationMatrix.SetValues(x, y);
        UpdateProjectors();
    }

    /// <summary>
    /// Points whose original coordinate lies strictly between the two references are interpolated
    /// linearly. Other points are shifted by the displacement of the nearer reference, with ties
    /// going to reference 2. For example, with originals 0 and 10 moved to 0 and 20, the value 5
    /// becomes 10, −3 stays −3, and 12 becomes 22.
    /// </summary>
    private static void InterpolateRange(int axis, CurvePoints original, CurvePoints current, int reference1, int reference2, int from, int to)
    {
        double original1 = axis == 1 ? original.xValues[reference1] : original.yValues[reference1];
        double original2 = axis == 1 ? original.xValues[reference2] : original.yValues[reference2];
        double current1 = axis == 1 ? current.xValues[reference1] : current.yValues[reference1];
        double current2 = axis == 1 ? current.xValues[reference2] : current.yValues[reference2];
        for (int i = from; i <= to; i++)
        {
            double value = axis == 1 ? original.xValues[i] : original.yValues[i];
            double result;
            if (original2 > original1 && value > original1 && value < original2 || original2 < original1 && value > original2 && value < original1)
            {
                result = current1 + (current2 - current1) * ((value - original1) / (original2 - original1));
            }
            else
            {
                double shift = Math.Abs(value - original1) < Math.Abs(original2 - value) ? current1 - original1 : current2 - original2;
                result = value + shift;
            }
            if (axis == 0)
            {
                current.yValues[i] = result;
            }
            else if (axis == 1)
            {
                current.xValues[i] = result;
            }
        }
    }

    /// <summary>
    /// Finds the first touched index in from..to inclusive, or returns false with index −1 when
    /// there is none or when from is past to.
    /// </summary>
    private static bool FindTouched(int from, int to, bool[] touched, out int index)
    {
        for (int i = from; i <= to; i++)
        {
            if (touched[i])
            {
                index = i;
                return true;
            }
        }
        index = -1;
        return false;
    }

    private void ApplySingleWidth(ref double value)
    {
        // Snaps a distance to the single width (OriginY) when it lies within the cut-in (OriginX)
        // of it, keeping its sign. For example, with a width of 1.0 and a cut-in of 0.25, the
        // value 0.9 becomes 1.0.
        if (IsWithinSingleWidthCutIn(value))
        {
            value = value >= 0d ? State.OriginY : -State.OriginY;
        }
    }

    private bool IsWithinSingleWidthCutIn(double value)
    {
        return Math.Abs(value - State.OriginY) < State.OriginX;
    }

    /// <summary>
    /// DefaultScale is the dot product of the projection and freedom vectors. Below 0.01 in
    /// magnitude it is set to 1, so ComputeShift never divides by a near-zero value. For example,
    /// projection (1, 0) with freedom (0.6, 0.8) gives 0.6. Each of Projector, DualProjector and
    /// Mover is rebuilt from its vector, with special types chosen when x or y equals exactly 1.
    /// </summary>
    private void UpdateProjectors()
    {
        State.DefaultScale = State.ProjectionVector.GetX() * State.RotationMatrix.GetX() + State.ProjectionVector.GetY() * State.RotationMatrix.GetY();
        if (Math.Abs(State.DefaultScale) < 0.009999999776482582)
        {
            State.DefaultScale = 1d;
        }
        if (State.ProjectionVector.GetX() == 1d)
        {
            State.Projector = new ScaledAccumulator2(State.DefaultScale);
        }
        else if (State.ProjectionVector.GetY() == 1d)
        {
            State.Projector = new ScaledAccumulator(State.DefaultScale);
        }
        else
        {
            State.Projector = new RadialGradientSampler(State.ProjectionVector, State.DefaultScale);
        }
        if (State.TranslationMatrix.GetX() == 1d)
        {
            State.DualProjector = new ScaledAccumulator2(State.DefaultScale);
        }
        else if (State.TranslationMatrix.GetY() == 1d)
        {
            State.DualProjector = new ScaledAccumulator(State.DefaultScale);
        }
        else
        {
            State.DualProjector = new RadialGradientSampler(State.TranslationMatrix, State.DefaultScale);
        }
        if (State.RotationMatrix.GetX() == 1d)
        {
            State.Mover = new ScaledAccumulator2(State.DefaultScale);
            return;
        }
        if (State.RotationMatrix.GetY() == 1d)
        {
            State.Mover = new ScaledAccumulator(State.DefaultScale);
            return;
        }
        State.Mover = new RadialGradientSampler(State.RotationMatrix, State.DefaultScale);
    }

    /// <summary>
    /// Applies the current round state. Half grid sends 2.3 to 2.5. Double grid sends 2.3 to 2.5
    /// and 2.2 to 2.0. Down to grid sends −2.7 to −2, and up to grid sends 2.1 to 3. Negative
    /// values are mirrored through the positive case. Only super rounding uses the compensation,
    /// and any mode without a case returns the value unchanged.
    /// </summary>
    private double RoundValue(double value, double compensation)
    {
        switch (State.RoundState)
        {
            case RoundMode.RoundToGrid:
                return RoundToGridValue(value, compensation);
            case RoundMode.SuperRound:
            case RoundMode.SuperRound45:
                return RoundSuper(value, compensation);
            case RoundMode.RoundToHalfGrid:
                if (value >= 0d)
                {
                    return Math.Floor(value) + 0.5;
                }
                return -(Math.Floor(-value) + 0.5);
            case RoundMode.RoundToDoubleGrid:
                if (value >= 0d)
                {
                    return Math.Round(value * 2d, MidpointRounding.AwayFromZero) / 2d;
                }
                return -(Math.Round(-value * 2d, MidpointRounding.AwayFromZero) / 2d);
            case RoundMode.RoundDownToGrid:
                if (value >= 0d)
                {
                    return Math.Floor(value);
                }
                return -Math.Floor(-value);
            case RoundMode.RoundUpToGrid:
                if (value >= 0d)
                {
                    return Math.Ceiling(value);
                }
                return -Math.Ceiling(-value);
            default:
                return NoRound(value, compensation);
        }
    }

    /// <summary>
    /// Adds the threshold and compensation, removes the phase, truncates to a multiple of the
    /// period, and then adds the phase back. A result that crosses zero is clamped to the phase.
    /// For example, with period 1, phase 0 and threshold 0.5, the value 2.3 gives 2 and 2.6 gives
    /// 3.
    /// </summary>
    private double RoundSuper(double value, double compensation)
    {
        double result;
        if (value >= 0d)
        {
            result = value + State.Elevation - State.Skew + compensation;
            result = Math.Truncate(result / State.Rotation) * State.Rotation;
            result += State.Skew;
            if (result < 0d)
            {
                result = State.Skew;
            }
        }
        else
        {
            result = -value - State.Skew + State.Elevation;
            result = -(float)Math.Truncate(result / State.Rotation) * State.Rotation;
            result -= State.Skew;
            if (result > 0d)
            {
                result = -State.Skew;
            }
        }
        return result;
    }

    /// <summary>
    /// Rounds to the nearest pixel with halves going away from zero, so 2.5 gives 3 and −2.5 gives
    /// −3. The compensation is not used.
    /// </summary>
    private double RoundToGridValue(double value, double compensation)
    {
        double result;
        if (value >= 0d)
        {
            result = Math.Round(value, MidpointRounding.AwayFromZero);
            if (result < 0d)
            {
                result = 0d;
            }
        }
        else
        {
            result = -Math.Round(-value, MidpointRounding.AwayFromZero);
            if (result > 0d)
            {
                result = 0d;
            }
        }
        return result;
    }

    private static double NoRound(double value, double compensation)
    {
        // Returns the value unchanged. The compensation parameter is accepted only so this matches
        // the RoundValue signature.
        return value;
    }

    private static int ToFixed(double value)
    {
        // Converts pixels to 26.6, rounding halves away from zero. For example, 1.5 gives 96, and
        // 0.5/64 gives 1.
        return (int)Math.Round(value * 64d, MidpointRounding.AwayFromZero);
    }

    private static double FromFixed(int value)
    {
        return value / 64d;
    }

    private static int ToF2Dot14(double value)
    {
        // Converts to 2.14 in a 16-bit range, so 1.0 gives 16384 and 0.7071 gives 11585.
        return (short)Math.Round(value * 16384d, MidpointRounding.AwayFromZero);
    }

    /// <summary>
    /// Byte values that Execute switches on. Bytes with no member reach the default branch and
    /// throw, unless they fall in the push, MDRP or MIRP ranges. IDEF has a member but no case, so
    /// it throws too, except while FDEF is scanning a body.
    /// </summary>
    internal enum Opcode : byte
    {
        SVTCA0 = 0,
        SVTCA1 = 1,
        SPVTCA0 = 2,
        SPVTCA1 = 3,
        SFVTCA0 = 4,
        SFVTCA1 = 5,
        SPVTL_0 = 6,
        SPVTL_1 = 7,
        SFVTL_0 = 8,
        SFVTL_1 = 9,
        SPVFS = 10,
        SFVFS = 11,
        GPV = 12,
        GFV = 13,
        SFVTPV = 14,
        ISECT = 15,
        SRP0 = 16,
        SRP1 = 17,
        SRP2 = 18,
        SZP0 = 19,
        SZP1 = 20,
        SZP2 = 21,
        SZPS = 22,
        SLOOP = 23,
        RTG = 24,
        RTHG = 25,
        SMD = 26,
        ELSE = 27,
        JMPR = 28,
        SCVTCI = 29,
        SSWCI = 30,
        SSW = 31,
        DUP = 32,
        POP = 33,
        CLEAR = 34,
        SWAP = 35,
        DEPTH = 36,
        CINDEX = 37,
        MINDEX = 38,
        LOOPCALL = 42,
        CALL = 43,
        FDEF = 44,
        ENDF = 45,
        MDAP0 = 46,
        MDAP1 = 47,
        IUP_0 = 48,
        IUP_1 = 49,
        SHP_0 = 50,
        SHP_1 = 51,
        SHPIX = 56,
        IP = 57,
        MSIRP_0 = 58,
        MSIRP_1 = 59,
        ALIGNRP = 60,
        RTDG = 61,
        MIAP0 = 62,
        MIAP1 = 63,
        NPUSHB = 64,
        NPUSHW = 65,
        WS = 66,
        RS = 67,
        WCVTP = 68,
        RCVT = 69,
        GC_0 = 70,
        GC_1 = 71,
        SCFS = 72,
        MD_0 = 73,
        MD_1 = 74,
        MPPEM = 75,
        FLIPON = 77,
        FLIPOFF = 78,
        LT = 80,
        LTEQ = 81,
        GT = 82,
        GTEQ = 83,
        EQ = 84,
        NEQ = 85,
        ODD = 86,
        EVEN = 87,
        IF = 88,
        EIF = 89,
        AND = 90,
        OR = 91,
        NOT = 92,
        DELTAP1 = 93,
        SDB = 94,
        SDS = 95,
        ADD = 96,
        SUB = 97,
        DIV = 98,
        MUL = 99,
        ABS = 100,
        NEG = 101,
        FLOOR = 102,
        ROUND1 = 104,
        ROUND2 = 105,
        ROUND3 = 106,
        ROUND4 = 107,
        WCVTF = 112,
        DELTAP2 = 113,
        DELTAP3 = 114,
        DELTAC0 = 115,
        DELTAC1 = 116,
        DELTAC2 = 117,
        SROUND = 118,
        JROT = 120,
        JROF = 121,
        ROFF = 122,
        RUTG = 124,
        RDTG = 125,
        FLIPRGON = 129,
        SCANCTRL = 133,
        SDPVTL_0 = 134,
        SDPVTL_1 = 135,
        GETINFO = 136,
        IDEF = 137,
        ROLL = 138,
        MAX = 139,
        MIN = 140,
        SCANTYPE = 141,
        INSTCTRL = 142,
        PUSHB_0 = 176,
        PUSHB_1 = 177,
        PUSHB_2 = 178,
        PUSHB_3 = 179,
        PUSHB_4 = 180,
        PUSHB_5 = 181,
        PUSHB_6 = 182,
        PUSHB_7 = 183,
        PUSHW_0 = 184,
        PUSHW_1 = 185,
        PUSHW_2 = 186,
        PUSHW_3 = 187,
        PUSHW_4 = 188,
        PUSHW_5 = 189,
        PUSHW_6 = 190,
        PUSHW_7 = 191,
        MDRP_0 = 192,
        MDRP_1 = 193,
        MDRP_2 = 194,
        MDRP_3 = 195,
        MDRP_4 = 196,
        MDRP_5 = 197,
        MDRP_6 = 198,
        MDRP_7 = 199,
        MDRP_8 = 200,
        MDRP_9 = 201,
        MDRP_10 = 202,
        MDRP_11 = 203,
        MDRP_12 = 204,
        MDRP_13 = 205,
        MDRP_14 = 206,
        MDRP_15 = 207,
        MDRP_16 = 208,
        MDRP_17 = 209,
        MDRP_18 = 210,
        MDRP_19 = 211,
        MDRP_20 = 212,
        MDRP_21 = 213,
        MDRP_22 = 214,
        MDRP_23 = 215,
        MDRP_24 = 216,
        MDRP_25 = 217,
        MDRP_26 = 218,
        MDRP_27 = 219,
        MDRP_28 = 220,
        MDRP_29 = 221,
        MDRP_30 = 222,
        MDRP_31 = 223,
        MIRP_0 = 224,
        MIRP_1 = 225,
        MIRP_2 = 226,
        MIRP_3 = 227,
        MIRP_4 = 228,
        MIRP_5 = 229,
        MIRP_6 = 230,
        MIRP_7 = 231,
        MIRP_8 = 232,
        MIRP_9 = 233,
        MIRP_10 = 234,
        MIRP_11 = 235,
        MIRP_12 = 236,
        MIRP_13 = 237,
        MIRP_14 = 238,
        MIRP_15 = 239,
        MIRP_16 = 240,
        MIRP_17 = 241,
        MIRP_18 = 242,
        MIRP_19 = 243,
        MIRP_20 = 244,
        MIRP_21 = 245,
        MIRP_22 = 246,
        MIRP_23 = 247,
        MIRP_24 = 248,
        MIRP_25 = 249,
        MIRP_26 = 250,
        MIRP_27 = 251,
        MIRP_28 = 252,
        MIRP_29 = 253,
        MIRP_30 = 254,
        MIRP_31 = 255,
    }
}
