/*
 * Serializes an EmfPlusHeaderState through a BinaryWriter in a fixed order: the coded payload,
 * then flags, kind and size.
 */
using System.IO;

internal sealed class RecordSerializer9 : ValueSerializer3
{
    internal override void Write2(PacketHeader3 cb, Stream stream)
    {
        EmfPlusHeaderState headerState = (EmfPlusHeaderState)cb;
        BinaryWriter binaryWriter = new BinaryWriter(stream);
        ArrayWriters2.WriteCodedValue(headerState.GetPayload(), binaryWriter);
        binaryWriter.Write(headerState.GetFlags());
        binaryWriter.Write(headerState.GetKind());
        binaryWriter.Write(headerState.GetSize());
    }
}
