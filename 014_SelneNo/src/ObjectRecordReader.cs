/*
 * Recognizes a section by a signature constant and loads it as a NumericAttribute whose value is
 * the 8-byte big-endian double that follows.
 */
using SelneNo;

[Tag]
internal sealed class ObjectRecordReader : PsdFormatHandler3
{
	public override bool IsValidStream(StreamContainer streamContainer)
	{
		return IsSignatureValid(streamContainer, 1685026146);
	}

	public override KeyedStreamBlock LoadImage(StreamContainer streamContainer)
	{
		NumericAttribute numericAttribute = new NumericAttribute(ReadSection(streamContainer, typeof(NumericAttribute), 1685026146));
		// Exactly eight bytes are read after the section header.
		byte[] buf = PsdIoHelpers.ReadBytes(streamContainer, 8);
		numericAttribute.SetValue(ByteOrderConverter.ReadDoubleBigEndian(buf, 0));
		return numericAttribute;
	}
}
