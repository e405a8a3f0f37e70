/// <summary>
/// Collects a bounding box, a start point and an end point, each routed in by WriteValue according
/// to its payload kind, and draws them as one line segment. Accept fits the box to the document
/// body and adds a segment from start to end to the body's path builder. WriteMarker writes the
/// three elements in a fixed order, followed by the same value 158 that GetName returns through
/// RecordBase4.ToHexString.
/// </summary>
internal class BoundaryPrimitive : RecordBase4
{
    private ElementHolder2 boundingBox;
    private ElementHolder2 startPoint;
    private ElementHolder2 endPoint;

    public override void Accept(IDocumentState context)
    {
        // Drawing is skipped without error until all three elements are set, through WriteValue or
        // the setters.
        if (boundingBox == null || startPoint == null || endPoint == null)
            return;

        // The box is read as four floats and fitted against the body; the two points are read as
        // float pairs whose first and second values become each offset.
        FloatRect function = RecordBase4.FitRectangle(RecordBase4.GetFloatQuad(boundingBox), context.GetBody());
        float[] vec2d = RecordBase4.GetFloatPair(startPoint);
        float[] vec2d2 = RecordBase4.GetFloatPair(endPoint);

        ((IPathBuilder)context.GetBody()).AddLineSegment(function, new Offset2D(vec2d[0], vec2d[1]), new Offset2D(vec2d2[0], vec2d2[1]), false);
    }

    public override string GetName() => RecordBase4.ToHexString(158);

    public override void WriteMarker(ExtendedBinaryWriter writer)
    {
        RecordBase4.WriteObject(boundingBox, writer);
        RecordBase4.WriteObject(startPoint, writer);
        RecordBase4.WriteObject(endPoint, writer);
        // The trailing byte comes after its three operands, so this order has to match whatever
        // reads it back.
        writer.WriteByte(158);
    }

    /// <summary>
    /// A later item with the same payload replaces the earlier one, and items with any other
    /// payload are ignored.
    /// </summary>
    protected internal override void WriteValue(ElementHolder2 item)
    {
        if (item.GetPayload() == PrintCommand.BoundingBox)
        {
            boundingBox = item;
            return;
        }

        if (item.GetPayload() == PrintCommand.StartPoint)
        {
            startPoint = item;
            return;
        }

        if (item.GetPayload() == PrintCommand.EndPoint)
            endPoint = item;
    }

    public ElementHolder2 GetBoundingBox() => boundingBox;
    public void SetBoundingBox(ElementHolder2 value) => boundingBox = value;

    public ElementHolder2 GetStartPoint() => startPoint;
    public void SetStartPoint(ElementHolder2 value) => startPoint = value;

    public ElementHolder2 GetEndPoint() => endPoint;
    public void SetEndPoint(ElementHolder2 value) => endPoint = value;
}
