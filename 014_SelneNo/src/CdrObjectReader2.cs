/// <summary>
/// Checks a stream for a fixed signature and then loads a ClassDataRecord. Loading reads a signed
/// section, a byte-swapped Unicode creator string and three length-prefixed blocks, all in sequence
/// from the current stream position.
/// </summary>
internal sealed class CdrObjectReader2:PsdFormatHandler3{public override bool IsValidStream(SelneNo.StreamContainer stream){return PsdFormatHandler3.IsSignatureValid(stream,
1164864882);}public override KeyedStreamBlock LoadImage(SelneNo.StreamContainer stream){ClassIdentifier name=PsdFormatHandler3.ReadSection(stream,typeof(ClassDataRecord),1164864882);
// This read order is required because each call consumes the stream in turn; the creator string is
// only applied through SetClassName after the record has been built.
string creator=PsdIoHelpers.ReadSwappedUnicodeString(stream);ClassIdentifier unknown1=new ClassIdentifier(PsdIoHelpers.ReadLengthPrefixedBlock(stream));ClassIdentifier unknown2=new ClassIdentifier(
PsdIoHelpers.ReadLengthPrefixedBlock(stream));ClassIdentifier origin=new ClassIdentifier(PsdIoHelpers.ReadLengthPrefixedBlock(stream));ClassDataRecord record=
new ClassDataRecord(name,unknown1,unknown2,origin);record.SetClassName(creator);return record;}}
