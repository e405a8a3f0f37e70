/// <summary>
/// Collects a bounding box, a start point and an end point, each routed by WriteValue from its
/// PrintCommand tag. Accept fits the box to the state's body and passes it, with the two points as
/// Offset2D values, to the body's AddLineSegment. WriteMarker emits the three elements in that
/// fixed order, then the 159 marker byte that GetName also returns in hex form.
/// </summary>
internal sealed class ArcRecord2 : RecordBase4
{
    private ElementHolder2 _mx;

    private ElementHolder2 _sp;

    private ElementHolder2 _ep;

    public override void Accept(IDocumentState state)
    {
        // Does nothing until all three elements have been supplied.
        if (_mx != null && _sp != null && _ep != null)
        {
            var w = RecordBase4.FitRectangle(RecordBase4.GetFloatQuad(_mx), state.GetBody());
            var s = RecordBase4.GetFloatPair(_sp);
            var e = RecordBase4.GetFloatPair(_ep);
            ((IPathBuilder)(object)state.GetBody()).AddLineSegment(w, new Offset2D(s[0], s[1]), new Offset2D(e[0], e[1]), true);
        }
    }

    public override string GetName()
    {
        return RecordBase4.ToHexString(159);
    }

    public override void WriteMarker(ExtendedBinaryWriter stream)
    {
        RecordBase4.WriteObject(_mx, stream);
        RecordBase4.WriteObject(_sp, stream);
        RecordBase4.WriteObject(_ep, stream);
        stream.WriteByte(159);
    }

    protected internal override void WriteValue(ElementHolder2 value)
    {
        // A repeated tag overwrites the earlier element, and any other tag is dropped.
        if (value.GetPayload() == PrintCommand.BoundingBox)
        {
            _mx = value;
        }
        else if (value.GetPayload() == PrintCommand.StartPoint)
        {
            _sp = value;
        }
        else if (value.GetPayload() == PrintCommand.EndPoint)
        {
            _ep = value;
        }
    }

    public ElementHolder2 GetBoundingBoxPoint()
    {
        return _mx;
    }

    public void SetBoundingBoxPoint(ElementHolder2 @value)
    {
        _mx = @value;
    }

    public ElementHolder2 GetStartPoint()
    {
        return _sp;
    }

    public void SetStartPoint(ElementHolder2 @value)
    {
        _sp = @value;
    }

    public ElementHolder2 GetEndPoint()
    {
        return _ep;
    }

    public void SetEndPoint(ElementHolder2 @value)
    {
        _ep = @value;
    }
}
