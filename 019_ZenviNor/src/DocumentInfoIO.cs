using System.IO;
using System.Text;

internal sealed class DocumentInfoIO
{
	public static DocumentProperties ReadDocumentInfo(BinaryReader reader)
	{
		DocumentProperties properties = new DocumentProperties(RecordSerializer10.ReadRecord(reader));
		// The fixed 256-byte block holds UTF-16 text: a 64-character title in bytes 0 to 127, then
		// 32-character author and subject fields.
		byte[] bytes = reader.ReadBytes(256);
		properties.SetTitle(Encoding.Unicode.GetString(bytes, 0, 128));
		properties.SetAuthor(Encoding.Unicode.GetString(bytes, 128, 64));
		properties.SetSubject(Encoding.Unicode.GetString(bytes, 192, 64));
		return properties;
	}

	public static void WriteDocumentInfo(BinaryWriter writer, DocumentProperties properties)
	{
		RecordSerializer10.WriteRecord(writer, properties);
		// The strings are padded with null characters to 64, 32 and 32 characters so that
		// they fill the block that the reader expects.
		writer.Write(Encoding.Unicode.GetBytes(properties.GetTitle().PadRight(64, '\0')));
		writer.Write(Encoding.Unicode.GetBytes(properties.GetAuthor().PadRight(32, '\0')));
		writer.Write(Encoding.Unicode.GetBytes(properties.GetSubject().PadRight(32, '\0')));
	}
}
