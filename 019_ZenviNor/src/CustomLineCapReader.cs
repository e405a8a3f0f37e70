/// <summary>
/// Parses a custom line cap: an int list stored as the handle, a 32-bit data type, then a payload
/// whose reader is picked by that type. For any data type other than the two listed, no further
/// bytes are read and SetData receives null.
/// </summary>
internal sealed class CustomLineCapReader
	: RecordParserBase
{
    internal override KindedBase ReadPayload(System.IO.BinaryReader reader)
    {
        var customLineCap = new LineCapRecord();
        customLineCap.SetHandle(RecordArrayReaders.ReadIntList(reader));
        customLineCap.SetDataType((CustomLineCapDataType)reader.ReadInt32());
        var data = (UnsupportedFeatureHandler)null;
        switch (customLineCap.GetDataType())
        {
            case CustomLineCapDataType.CustomLineCapDataTypeDefault:
                data = (DrawState)new StyleRecordReader().ReadPayload(reader);
                break;
            case CustomLineCapDataType.CustomLineCapDataTypeAdjustableArrow:
                data = (RenderState)new PlotRecordReader().ReadPayload(reader);
                break;
        }
        customLineCap.SetData(data);

        return customLineCap;
    }
}
