/*
 * Collects the three parts of an arc, a bounding box, a start point and an end point, and then
 * draws them or writes them out. WriteValue files each incoming holder by its payload tag. Accept
 * draws only when all three parts are present: it fits the box quad to the document body and adds
 * a curve segment from the start offset to the end offset. WriteMarker writes the holders in the
 * order box, start, end and then the record's one-byte code, which GetName passes to ToHexString.
 */
using ZenviNor;

internal sealed class ArcShape : RecordBase4
{
    private ElementHolder2 boundingBox;

    private ElementHolder2 arcStart;

    private ElementHolder2 arcEnd;

    public override void Accept(IDocumentState state)
    {
        // If any of the three holders is missing, nothing is added to the path.
        if (boundingBox != null && arcStart != null && arcEnd != null)
        {
            FloatRect rect = RecordBase4.FitRectangle(RecordBase4.GetFloatQuad(boundingBox), state.GetBody());
            // Each pair holds two values: index 0 is used as the first offset coordinate and index
            // 1 as the second.
            float[] startValues = RecordBase4.GetFloatPair(arcStart);
            float[] endValues = RecordBase4.GetFloatPair(arcEnd);
            ((IPathBuilder)(object)state.GetBody()).AddCurveSegment(rect, new Offset2D(startValues[0], startValues[1]), new Offset2D(endValues[0], endValues[1]), true);
        }
    }

    public override string GetName()
    {
        return RecordBase4.ToHexString(151);
    }

    public override void WriteMarker(ExtendedBinaryWriter writer)
    {
        RecordBase4.WriteObject(boundingBox, writer);
        RecordBase4.WriteObject(arcStart, writer);
        RecordBase4.WriteObject(arcEnd, writer);
        writer.WriteByte(151);
    }

    /// <summary>
    /// A holder with any other payload is ignored. A second holder with the same payload replaces
    /// the first.
    /// </summary>
    protected internal override void WriteValue(ElementHolder2 holder)
    {
        if (holder.GetPayload() == PrintCommand.BoundingBox)
        {
            boundingBox = holder;
        }
        else if (holder.GetPayload() == PrintCommand.StartPoint)
        {
            arcStart = holder;
        }
        else if (holder.GetPayload() == PrintCommand.EndPoint)
        {
            arcEnd = holder;
        }
    }

    public ElementHolder2 GetBoundingBox()
    {
        return boundingBox;
    }

    public void SetBoundingBox(ElementHolder2 value)
    {
        boundingBox = value;
    }

    public ElementHolder2 GetArcStart()
    {
        return arcStart;
    }

    public void SetArcStart(ElementHolder2 value)
    {
        arcStart = value;
    }

    public ElementHolder2 GetArcEnd()
    {
        return arcEnd;
    }

    public void SetArcEnd(ElementHolder2 value)
    {
        arcEnd = value;
    }
}
