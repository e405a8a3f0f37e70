/*
 * Reads one record type identified by a fixed signature. CanDecode checks that signature. Decode
 * reads a versioned header, a UTF-16 name and three length-prefixed byte blocks in that fixed
 * order, builds an lcd from them and then sets the name through cwke.
 */
using SelneNo;

internal sealed class ComplexRecordReader : ChunkReaderBase
{
	public ComplexRecordReader()
	{
	}

	public override bool CanDecode(StreamContainer stream)
	{
		return ChunkReaderBase.MatchSignature(stream, 1164864882);
	}

	public override WmfObjectBase Decode(StreamContainer stream)
	{
		PrefixedValue header = ChunkReaderBase.ReadVersionedHeader(stream, typeof(lcd), 1164864882);
		string name = PsdStrings.ReadUtf16String(stream);
		PrefixedValue first = new PrefixedValue(PsdStrings.ReadLengthPrefixedBytes(stream));
		PrefixedValue second = new PrefixedValue(PsdStrings.ReadLengthPrefixedBytes(stream));
		PrefixedValue third = new PrefixedValue(PsdStrings.ReadLengthPrefixedBytes(stream));
		lcd result = new lcd(header, first, second, third);
		result.cwke(name);
		return result;
	}
}
