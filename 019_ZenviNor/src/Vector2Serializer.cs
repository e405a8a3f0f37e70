/*
 * Writes a WorldTranslateRecord's X and Y offsets as two floats, X first. Passing any other
 * PacketHeader3 makes the cast throw InvalidCastException.
 */
using System.IO;

internal sealed class Vector2Serializer : ValueSerializer3
{
    internal override void Write2(PacketHeader3 _contentOwner, Stream _stream)
    {
        WorldTranslateRecord record = (WorldTranslateRecord)_contentOwner;
        BinaryWriter binaryWriter = new BinaryWriter(_stream);
        binaryWriter.Write((float)record.GetOffsetX());
        binaryWriter.Write((float)record.GetOffsetY());
    }
}
