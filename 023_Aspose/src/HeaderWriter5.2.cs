/*
 * Casts the record to HeaderData, throwing InvalidCastException for any other type, and writes its
 * six accessor values in a fixed order.
 */
using System.IO;

internal sealed class HeaderWriter5 : RecordWriter4
{
	public HeaderWriter5()
	{
	}

	internal override void Write(BinaryWriter writer, Record2 record)
	{
		HeaderData header = (HeaderData)record;
		writer.Write(header.d());
		writer.Write(header.v());
		writer.Write(header.lwy());
		writer.Write(header.lwz());
		writer.Write(header.c());
		writer.Write(header.t());
	}
}
