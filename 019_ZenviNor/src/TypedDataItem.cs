/// <summary>
/// Entry arguments that carry a typed data item.
/// </summary>
internal sealed partial class TypedDataItem : EntryEventArgs
{
    internal static TypedDataItem CreateWithValue(string name, int stage)
    {
        // The Integer kind records only the name and the stage; no header is set.
        var item = new TypedDataItem(name, DataType2.Integer);
        item.SetStage(stage);
        return item;
    }

    internal static TypedDataItem CreateWithDataValue(string name, DataValue header, int stage)
    {
        // The Header kind sets the stage before the header, and both are required by this factory.
        var item = new TypedDataItem(name, DataType2.Header);
        item.SetStage(stage);
        item.SetHeader(header);
        return item;
    }

    internal static TypedDataItem CreateEmpty(string name)
    {
        // The Empty and Named kinds carry only the name, with no stage, header or range.
        return new TypedDataItem(name, DataType2.Empty);
    }

    internal static TypedDataItem CreateWithRange(string name, DataValue header, long dataOffset, long dataLength)
    {
        // The Range kind sets the header, offset and length without checking them, and it sets no
        // stage.
        var item = new TypedDataItem(name, DataType2.Range);
        item.SetHeader(header);
        item.SetDataOffset(dataOffset);
        item.SetDataLength(dataLength);
        return item;
    }

    internal static TypedDataItem CreateNamed(string name)
    {
        return new TypedDataItem(name, DataType2.Named);
    }
}
