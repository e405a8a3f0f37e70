/*
 * Reads a uint index, then a CustomLineCapReader payload that must be a LineCapRecord, and returns
 * both in a new ReferenceUintKey.
 */
using System.IO;

internal sealed class ObjectDeserializer : RecordParserBase
{
    internal override KindedBase ReadPayload(BinaryReader binaryReader)
    {
        ReferenceUintKey key = new ReferenceUintKey();
        key.SetIndex(binaryReader.ReadUInt32());
        key.SetReference((LineCapRecord)new CustomLineCapReader().ReadPayload(binaryReader));
        return key;
    }
}
