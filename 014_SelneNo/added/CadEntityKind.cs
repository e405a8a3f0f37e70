/// <summary>
/// The kind of value a drawing group code carries: the group ranges and the DWF value kinds read by code.
/// </summary>
internal enum CadEntityKind
{
    Unknown,
    Text,
    String,
    StringValue,
    Name,
    Comment,
    CommentString,
    LineTypeElementRelatedValue,
    DoubleValue,
    ScaleValue,
    ShortValue,
    LongValue,
    Long,
    Int64Value,
    Boolean,
    BinaryData,
    BinaryChunkValue,
    UnknownString,
    UnknownBinaryData,
    ArbitraryReference,
    LayoutName,
    Handle,
    HexHandle,
    ObjectId,
    ExtendedData,
    ExtendedString,
    DwfString,
    DwfBinaryData,
    DwfHandle,
    DwfChar,
    DwfXDataSentinel
}
