/*
 * Serializes a HeaderRecord as five header values followed by its payload. WriteTo first checks
 * the payload length against a size derived from the header, while WriteBody writes the same data
 * without that check.
 */
using System.IO;
using System.Text;

internal sealed class ImageWriter2 : EntityWriterBase
{
	internal override void WriteTo(BinaryWriter a, ShallowCloneable value)
	{
		HeaderRecord header = (HeaderRecord)value;
		a.Write(header.GetWidth());
		a.Write(header.GetHeight());
		a.Write(header.GetPitch());
		a.Write(header.GetChannelCount());
		a.Write(header.GetMode());
		// Height times Reserved is rounded up to 16-unit groups, at two bytes per group, and then
		// multiplied by Pitch. For example, Height 10, Reserved 3 and Pitch 5: 45>>4=2, <<1=4,
		// times 5 is 20 bytes.
		int num = (header.GetHeight() * header.GetReserved() + 15 >> 4 << 1) * header.GetPitch();
		if (header.GetPayload().Length != num)
		{
			throw new InvalidBitmapException(ResourceStrings2.GetString(-922804366));
		}
		a.Write(header.GetPayload());
	}

	internal void WriteBody(BinaryWriter w, HeaderRecord d)
	{
		w.Write(d.GetWidth());
		w.Write(d.GetHeight());
		w.Write(d.GetPitch());
		w.Write(d.GetChannelCount());
		w.Write(d.GetMode());
		w.Write(d.GetPayload());
	}
}
