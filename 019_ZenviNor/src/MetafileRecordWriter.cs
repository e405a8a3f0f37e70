/// <summary>
/// Treats the record as a ShortPairBox: its second value becomes the window width and its first the
/// height, and then the device state's base transform is recomputed.
/// </summary>
internal sealed class MetafileRecordWriter : EntityReaderBase
{
    internal override void ReadFrom(ShapeRecord5 record, RenderBridge resources, DeviceContext2 state)
    {
        ShortPairBox specifiedRecord = (ShortPairBox)record;
        IntRectangle penDirect = state.GetWindowRect();
        penDirect.SetWidth(specifiedRecord.GetSecondValue());
        penDirect.SetHeight(specifiedRecord.GetFirstValue());
        state.SetWindowRect(penDirect);
        state.UpdateBaseTransform();
    }
}
