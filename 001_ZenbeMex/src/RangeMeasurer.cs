/// <summary>
/// Two LimitState slots, each tied to a target OpCode3, plus a TimelineClip offset per slot. Each
/// extent adds a slot's limit to its offset's miter limit and hands both totals to a ScaleOperation
/// created for the two targets. Limits are read or set by opcode. SetValue ignores an opcode
/// matching neither slot, and GetValue needs one that ContainsHandle accepts.
/// </summary>
internal sealed class RangeMeasurer
{
    private readonly LimitState firstSlot;
    private readonly LimitState secondSlot;
    /// <summary>
    /// Offsets start null and must be set before any extent is read, since both totals dereference
    /// them.
    /// </summary>
    private TimelineClip firstOffset;
    private TimelineClip secondOffset;

    public RangeMeasurer()
    {
        firstSlot = new LimitState();
        secondSlot = new LimitState();
    }

    public float ExtentX()
    {
        return GetScale().FoldDirected(GetFirstTotal(), GetSecondTotal());
    }

    public float ExtentY()
    {
        return GetScale().SpreadDirected(GetFirstTotal(), GetSecondTotal());
    }

    public float ExtentZ()
    {
        return GetScale().ShiftDirected(GetFirstTotal(), GetSecondTotal());
    }

    public float AbsoluteExtent()
    {
        // Only this extent is forced non-negative.
        return System.Math.Abs(GetScale().StretchDirected(GetFirstTotal(), GetSecondTotal()));
    }

    private ScaleOperation GetScale()
    {
        // Built anew on every extent call from the slots' current targets.
        return ScaleOperation.CreateFor(FirstSlot().GetTarget(), SecondSlot().GetTarget());
    }

    private float GetFirstTotal()
    {
        // A limit of 2 with a miter limit of 0.5 gives 2.5.
        return FirstSlot().GetLimit() + FirstOffset().GetMiterLimit();
    }

    private float GetSecondTotal()
    {
        return SecondSlot().GetLimit() + SecondOffset().GetMiterLimit();
    }

    public bool ContainsHandle(OpCode3 opCode)
    {
        return FindSlot(opCode) != null;
    }

    public float GetValue(OpCode3 opCode)
    {
        return FindSlot(opCode).GetLimit();
    }

    public void SetValue(OpCode3 opCode, float value)
    {
        LimitState x = FindSlot(opCode);
        if (x != null)
        {
            x.SetLimit(value);
        }
    }

    private LimitState FindSlot(OpCode3 opCode)
    {
        // When both slots target the same opcode, the first slot wins.
        if (FirstSlot().GetTarget() == opCode)
        {
            return FirstSlot();
        }

        if (SecondSlot().GetTarget() == opCode)
        {
            return SecondSlot();
        }

        return null;
    }

    public void ResetValues()
    {
        // Sets both limits to positive infinity; targets and offsets are left untouched.
        FirstSlot().SetLimit(float.PositiveInfinity);
        SecondSlot().SetLimit(float.PositiveInfinity);
    }

    public LimitState FirstSlot()
    {
        return firstSlot;
    }

    public LimitState SecondSlot()
    {
        return secondSlot;
    }

    public TimelineClip FirstOffset()
    {
        return firstOffset;
    }

    public void SetFirstOffset(TimelineClip offset)
    {
        firstOffset = offset;
    }

    public TimelineClip SecondOffset()
    {
        return secondOffset;
    }

    public void SetSecondOffset(TimelineClip offset)
    {
        secondOffset = offset;
    }
}
