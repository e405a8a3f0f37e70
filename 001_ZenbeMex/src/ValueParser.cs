/// <summary>
/// Base for parsers that return an Asn1Object per key and field; ParseTail hex-decodes text from an
/// offset through to its end.
/// </summary>
internal abstract class ValueParser
{
	public abstract Asn1Object ParseValue(ItemKey2 key, string fieldName);

	protected Asn1Object ParseTail(string text, int offset)
	{
		return Asn1Object.FromBytes(HexCodec.DecodeHexSegment(text, offset, text.Length - offset));
	}

	protected bool IsValidToken(string text)
	{
		return DateNode.IsValid(text);
	}
}
