/// <summary>
/// The kind of value a DXF group code carries.
/// </summary>
internal enum CadDxfCode
{
    Unknown,
    Boolean,
    Short,
    Int16,
    Int32,
    Int64,
    Double,
    String,
    Binary,
    BinaryChunk,
    Handle,
    SoftPointerId
}
