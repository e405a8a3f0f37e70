/// <summary>
/// Builds segment and curve paths over its document's content, scoped to a start and end position.
/// When the instance is not relative, it asks the content for a path already limited to that range.
/// When it is relative, it wraps the content's unrestricted path in an OffsetFrameSink or RankedKey
/// that carries the range. The At variants do the same with caller-given positions instead of
/// GetStart and GetEnd. CreateOffset makes a new factory with the same isAuto flag and location but
/// a new footnote type and index.
/// </summary>
internal class CurveFactory : SourceStream
{
    public CurveFactory(int footnoteType, NodeBase2 location) : base(true, footnoteType, location)
    {
    }

    public CurveFactory(int footnoteType, int index, NodeBase2 location) : base(true, footnoteType, index, location)
    {
    }

    public CurveFactory(bool isAuto, int footnoteType, NodeBase2 location) : base(isAuto, footnoteType, location)
    {
    }

    public CurveFactory(bool isAuto, int footnoteType, int index, NodeBase2 location) : base(isAuto, footnoteType, index, location)
    {
    }

    internal CurveFactory(int footnoteType, int index, int anchorPosition, NodeBase2 location) : base(footnoteType, index, anchorPosition, location)
    {
    }

    internal override IFrameSink CreateSegmentPath(int flags)
    {
        // The incoming flags value is replaced by 3 before either branch uses it, so the path is
        // always built with 3, whatever the caller passed.
        flags = 3;
        AsnObject docIn = GetDocument().GetContent();
        if (!this.IsRelative()) 
            return docIn.CreateSegmentPathAt(flags, GetStart(), GetEnd());
        return new OffsetFrameSink(GetStart(), GetEnd(), docIn.CreateSegmentPath(flags));
    }

    internal override IFrameSink CreateSegmentPathAt(int flags, int startPos, int endPos)
    {
        // As in CreateSegmentPath, the caller's flags are overwritten with 3 before use.
        flags = 3;
        AsnObject docIn = GetDocument().GetContent();
        if (!this.IsRelative()) 
            return docIn.CreateSegmentPathAt(flags, startPos, endPos);
        return new OffsetFrameSink(startPos, endPos, docIn.CreateSegmentPath(flags));
    }


    internal sealed override OrderedItem CreateCurvePath()
    {
        AsnObject docIn = GetDocument().GetContent();
        if (!this.IsRelative()) 
            return docIn.CreateCurvePathAt(GetStart(), GetEnd());
        return new RankedKey(GetStart(), GetEnd(), docIn.CreateCurvePath());
    }

    internal sealed override OrderedItem CreateCurvePathAt(int startPos, int endPos)
    {
        AsnObject docIn = GetDocument().GetContent();
        if (!this.IsRelative()) 
            return docIn.CreateCurvePathAt(startPos, endPos);
        return new RankedKey(startPos, endPos, docIn.CreateCurvePath());
    }

    internal override ArgumentList CreateTransformed(AsnObject story)
    {
        // The cast throws InvalidCastException when story is not a NodeBase2.
        return new ValueCollection2((NodeBase2)story);
    }

    internal override SourceStream CreateOffset(int footnoteType, int index)
    {
        return new CurveFactory(isAuto, footnoteType, index, location);
    }
}
