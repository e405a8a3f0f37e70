using System.IO;
using ZenviNor.FileFormats.Dgn.V8.Model.Structs;

/// <summary>
/// Origin AssocOption record.
/// </summary>
internal struct OriginAssocRecord
{
    /// <summary>
    /// The association option.
    /// </summary>
    public OriginAssocOption AssocOption;

    /// <summary>
    /// The square clip offset.
    /// </summary>
    public ulong SquareClipOffset;

    /// <summary>
    /// The quad tree clip offset.
    /// </summary>
    public ulong QuadTreeClipOffset;

    /// <summary>
    /// Reads the record from the specified reader.
    /// </summary>
    /// <param name="reader">The reader.</param>
    /// <returns>The filled record.</returns>
    public OriginAssocRecord ReadFrom(BinaryReader reader)
    {
        // The option is read as a four-byte integer before the two eight-byte offsets; the record
        // spans twenty bytes and the reader moves on by that amount.
        AssocOption = (OriginAssocOption)reader.ReadInt32();
        SquareClipOffset = reader.ReadUInt64();
        QuadTreeClipOffset = reader.ReadUInt64();
        // This is a struct, so the filled copy is returned; callers must use the return value, as
        // in default(OriginAssocRecord).ReadFrom(reader).
        return this;
    }
}
