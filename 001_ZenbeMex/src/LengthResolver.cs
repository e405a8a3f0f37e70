/// <summary>
/// Length rules for LengthBase: a length with ezbj() set is clamped to the limit or kept, any other
/// length becomes the limit or zero, and the defaults are Length.ezbi and a zero Context.
/// </summary>
internal sealed class LengthResolver : LengthBase
{
    public LengthResolver()
    {
    }

    protected override Length ClampToLimit(Length d, double e)
    {
        if (d.ezbj())
        {
            // For example, ezbk() of 12 with a limit of 10 gives 10.
            return new Length(System.Math.Min(d.ezbk(), e));
        }
        return new Length(e);
    }

    protected override Length KeepIfBounded(Length d, int e)
    {
        if (d.ezbj())
        {
            return d;
        }
        return new Length(0.0);
    }

    protected override Length DefaultValue
    {
        get
        {
            return Length.ezbi;
        }
    }

    protected override FieldResult DefaultSpan
    {
        get
        {
            return new Context(0.0);
        }
    }
}
