/// <summary>
/// Keeps two element holders, routed in by WriteValue according to their payload, and draws them on
/// a visit: Accept fits the quad read from the bounding box to the state's body, reads a float pair
/// from the dimension holder and passes both to AddEllipse on that body cast to IPathBuilder.
/// </summary>
internal sealed class EllipseShape : RecordBase4
{
    private ElementHolder2 boundingBox;
    
    private ElementHolder2 ellipseDimension;

    public override void Accept(IDocumentState state)
    {
        // With either holder missing, a visit adds nothing.
        if (boundingBox != null && ellipseDimension != null)
        {
            FloatRect rect = RecordBase4.FitRectangle(RecordBase4.GetFloatQuad(boundingBox), state.GetBody());
            float[] dimensions;

            dimensions = RecordBase4.GetFloatPair(ellipseDimension);

            ((IPathBuilder)state.GetBody())
                .AddEllipse(rect, dimensions[0], dimensions[1], true);
        }
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override string GetName()
    {
        return RecordBase4.ToHexString(163);
    }

    public override void WriteMarker(ExtendedBinaryWriter writer)
    {
        RecordBase4.WriteObject(boundingBox, writer);
        RecordBase4.WriteObject(ellipseDimension, writer);
        // The marker byte comes after both operands and is the same value GetName formats.
        writer.WriteByte(163);
    }

    protected internal override void WriteValue(ElementHolder2 value)
    {
        // Other payloads are ignored, and a repeated payload replaces the earlier holder.
        if (value.GetPayload() == PrintCommand.BoundingBox)
        {
            this.boundingBox = value;
            return;
        }

        if (value.GetPayload() == PrintCommand.EllipseDimension)
        {
            this.ellipseDimension = value;
        }
    }

    public ElementHolder2 GetBoundingBox()
    {
        return this.boundingBox;
    }

    public void SetBoundingBox(ElementHolder2 value)
    {
        this.boundingBox = value;
    }

    public ElementHolder2 GetEllipseDimension()
    {
        return this.ellipseDimension;
    }

    public void SetEllipseDimension(ElementHolder2 value)
    {
        this.ellipseDimension = value;
    }
}
