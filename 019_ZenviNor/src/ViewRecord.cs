/// <summary>
/// Reads and writes a view table record. After InitializeState, the name is taken from the text
/// already read, followed by the height, 2D center, width, 3D target and direction, mode, lens
/// length, front and back clipping, and twist angle. Process writes the handle data and then the
/// same fields in the same order. The trailing short is read and discarded, and is always written
/// as zero.
/// </summary>
internal sealed class ViewRecord : CadViewRecord2
{
    public override void ReadBody()
    {
        InitializeState();
        GetView().Name = TextValue;
        GetView().ViewHeight = ReadDouble();
        ReadPoint2DInto(GetView().CenterPoint);
        GetView().ViewWidth = ReadDouble();
        ReadPoint3DInto(GetView().TargetPoint);
        ReadPoint3DInto(GetView().ViewDirection);
        GetView().ViewMode = ReadShortFromHandle();
        GetView().LensLength = ReadDouble();
        GetView().FrontClipping = ReadDouble();
        GetView().BackClipping = ReadDouble();
        GetView().TwistAngle = ReadDouble();
        ReadShortFromHandle();
    }

    public override void Process(BitWriter5 writer)
    {
        WriteHandleData();
        reader.WriteReal(GetView().ViewHeight);
        reader.WritePoint2DCoords(GetView().CenterPoint);
        reader.WriteReal(GetView().ViewWidth);
        reader.WritePoint3DCoords(GetView().TargetPoint);
        reader.WritePoint3DCoords(GetView().ViewDirection);
        reader.WriteShortFlagged(GetView().ViewMode);
        reader.WriteReal(GetView().LensLength);
        reader.WriteReal(GetView().FrontClipping);
        reader.WriteReal(GetView().BackClipping);
        reader.WriteReal(GetView().TwistAngle);
        reader.WriteShortFlagged(0);
    }
}
