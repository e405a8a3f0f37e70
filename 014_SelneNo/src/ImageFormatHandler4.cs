/*
 * Recognizes a stream by one fixed signature and decodes it into a StringRecordObject. It reads a
 * versioned header checked against that signature, then sets a UTF-16 string as the text.
 */
using SelneNo;

internal sealed class ImageFormatHandler4 : ChunkReaderBase
{
	#region Public Methods

	public override bool CanDecode(StreamContainer dataStream)
	{
		return MatchSignature(dataStream, 0x54455854);
	}

	public override WmfObjectBase Decode(StreamContainer dataStream)
	{
		var record = new StringRecordObject(ReadVersionedHeader(dataStream, typeof(StringRecordObject), 0x54455854));
		record.SetText(PsdStrings.ReadUtf16String(dataStream));
		return record;
	}

	#endregion
}
