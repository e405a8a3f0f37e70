/*
 * Reads a header from a stream: a 16-bit kind that must name a HeaderKind member, then a signed
 * 16-bit value, both stored in a context wrapping the incoming record.
 */
using System.IO;
internal sealed class HeaderDeserializer : HeaderReaderBase
{
	public HeaderDeserializer()
	{
	}

	internal override bool tU5iFd(ref RecordBase4 d, Stream v)
	{
		HeaderContext headerContext = new HeaderContext(d);
		BinaryReader binaryReader = new BinaryReader(v);
		ushort num = binaryReader.ReadUInt16();
		if (System.Enum.IsDefined(typeof(HeaderKind), num))
		{
			headerContext.d((HeaderKind)num);
		}
		else
		{
			// An unknown kind stops reading after two bytes and leaves d unchanged.
			return false;
		}
		headerContext.d(binaryReader.ReadInt16());
		d = headerContext;
		return true;
	}
}
