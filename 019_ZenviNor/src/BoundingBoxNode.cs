/*
 * Holds an optional bounding-box element, writes it to a binary stream followed by marker byte
 * 161, and, when visited, draws it as a path outline fitted to the writer's body.
 */
using ZenviNor.Primitives;

internal sealed class BoundingBoxNode : RecordBase4
{
    private ElementHolder2 boundingBox;

    public override void Accept(IDocumentState writer)
    {
        // Nothing is drawn until a box has been stored through WriteValue or SetBoundingBox.
        if (boundingBox != null)
        {
            FloatRect rectangle = RecordBase4.FitRectangle(RecordBase4.GetFloatQuad(boundingBox), writer.GetBody());

            ((IPathBuilder)writer.GetBody()).AddPathOutline(rectangle, true);
        }
    }

    [global::System.Runtime.CompilerServices.SpecialName]
    public override string GetName()
    {
        return RecordBase4.ToHexString(161);
    }

    public override void WriteMarker(ExtendedBinaryWriter reader)
    {
        RecordBase4.WriteObject(boundingBox, reader);
        reader.WriteByte(161);
    }

    protected internal override void WriteValue(ElementHolder2 value)
    {
        // Values with any other payload are ignored and leave the stored box unchanged.
        if (value.GetPayload() == PrintCommand.BoundingBox)
        {
            boundingBox = value;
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
}
