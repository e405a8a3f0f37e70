/// <summary>
/// Holds three record handlers. Two of them turn short-valued records into rectangle results by
/// passing stored values to RenderResult2.FromRectangle in reverse field order. An abstract base
/// casts records to ImagePointsRecord, loads the fill mode into the state, then calls the subclass
/// writer.
/// </summary>
internal sealed class LayerBoundsConverter : RectangleUnionBase
{
    internal override RenderResult2 CreateOutput(ShapeRecord5 record, RenderBridge bridge, DeviceContext2 context)
    {
        EightShortRecord values = (EightShortRecord)record;
        return RenderResult2.FromRectangle(values.GetValueEight(), values.GetValueSeven(), values.GetValueSix(), values.GetValueFive());
    }
}

internal sealed class ViewBoundsConverter : RectangleUnionBase
{
    internal override RenderResult2 CreateOutput(ShapeRecord5 record, RenderBridge bridge, DeviceContext2 context)
    {
        ShortQuad3 values = (ShortQuad3)record;
        return RenderResult2.FromRectangle(values.GetFourthShort(), values.GetThirdShort(), values.GetSecondShort(), values.GetFirstShort());
    }
}

internal abstract class RecordWriterBase : DelegatingRecordVisitor
{
    protected abstract void WriteRecordBody(ImagePointsRecord record, RenderState11 state);

    public override void Process(PacketHeader3 header, RenderState11 state)
    {
        ImagePointsRecord record = (ImagePointsRecord)header;
        // The fill mode is loaded before WriteRecordBody, so subclass output sees the record's
        // mode.
        state.LoadFill(record.GetMode());
        WriteRecordBody(record, state);
    }
}
