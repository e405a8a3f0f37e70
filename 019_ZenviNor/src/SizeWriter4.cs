/*
 * Writes a UShortPair2 entity to the stream in binary, first value then second, and always reports
 * success.
 */
using System.IO;

internal sealed class SizeWriter4 : EntityWriter4
{
    /// <inheritdoc />
    internal override bool WriteContent(ShapeRecord5 entity, Stream stream)
    {
        UShortPair2 pair = (UShortPair2)entity;
        BinaryWriter writer = new BinaryWriter(stream);
        writer.Write(pair.GetFirst());
        writer.Write(pair.GetSecond());
        return true;
    }
}
