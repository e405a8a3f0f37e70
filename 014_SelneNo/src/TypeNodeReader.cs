/*
 * Accepts a stream by a fixed signature and reads an EnumTypeRecord: a section identifier for that
 * signature, then two length-prefixed blocks, read in that order, as its remaining identifiers.
 */
using SelneNo;

[Tag]
internal sealed class TypeNodeReader
    : PsdFormatHandler3
{
    public override bool IsValidStream(StreamContainer stream)
    {
        return PsdFormatHandler3.IsSignatureValid(stream, 1701737837);
    }

    public override KeyedStreamBlock LoadImage(StreamContainer stream)
    {
        // The signature passed here must match the one IsValidStream checks.
        ClassIdentifier x = PsdFormatHandler3.ReadSection(stream, typeof(EnumTypeRecord), 1701737837);
        ClassIdentifier objectRefId = new ClassIdentifier(PsdIoHelpers.ReadLengthPrefixedBlock(stream));
        ClassIdentifier y = new ClassIdentifier(PsdIoHelpers.ReadLengthPrefixedBlock(stream));
        return new EnumTypeRecord(x, objectRefId, y);
    }
}
