/// <summary>
/// Holds a fill alpha and a stroke alpha, both starting at 1, and writes them through an
/// OffsetTableWriter as a block of key/value entries between open and close markers. HasSameAlpha
/// compares two instances on those two values alone, and GetKind reports the ExtGState kind.
/// </summary>
internal sealed class AlphaGraphicsState : ContextualItem
{
    private float fillAlpha = 1;
    private float strokeAlpha = 1;

    internal AlphaGraphicsState(ConversionContext eldeTix)
        : base(eldeTix)
    {
    }

    public override void Write(OffsetTableWriter streamWriter)
    {
        // The record comes first and the footer last, so the marker-delimited entries always sit
        // between them.
        streamWriter.WriteRecord(this);

        streamWriter.WriteOpenMarker();
        streamWriter.WriteEntry(ResourceStrings2.GetString(-922785460), ResourceStrings2.GetString(-922786954));
        // When FeatureFlags2.IsEnabled returns true, both alpha keys get the same fixed resource
        // value instead of the stored floats, so SetFillAlpha and SetStrokeAlpha do not affect the
        // output.
        if (FeatureFlags2.IsEnabled())
        {
            streamWriter.WriteEntry(ResourceStrings2.GetString(-922787003), ResourceStrings2.GetString(-923784290));
            streamWriter.WriteEntry(ResourceStrings2.GetString(-922786997), ResourceStrings2.GetString(-923784290));
        }
        else
        {
            streamWriter.WriteEntry(ResourceStrings2.GetString(-922787003), this.fillAlpha);
            streamWriter.WriteEntry(ResourceStrings2.GetString(-922786997), this.strokeAlpha);
        }
        streamWriter.WriteCloseMarker();
        streamWriter.WriteFooter();
    }

    internal bool HasSameAlpha(AlphaGraphicsState obj)
    {
        if (obj == null) return false;

        // This is exact float equality, so 0.5f and 0.5000001f count as different.
        return fillAlpha == obj.fillAlpha && strokeAlpha == obj.strokeAlpha;
    }

    internal override ComponentKind2 GetKind() => ComponentKind2.ExtGState;

    internal float GetFillAlpha()
    {
        return this.fillAlpha;
    }

    internal void SetFillAlpha(float value)
    {
        this.fillAlpha = value;
    }

    internal float GetStrokeAlpha()
    {
        return this.strokeAlpha;
    }

    internal void SetStrokeAlpha(float value)
    {
        this.strokeAlpha = value;
    }
}
