/*
 * Reads a version-6 file header from a binary stream: signature, version, length, options,
 * directory count and reserved field, then an info block, then one directory record per counted
 * entry. The reads must stay in this order because each one consumes bytes from the same stream
 * position.
 */
using System.IO;


internal sealed class HeaderRecordReader3 : DirectoryReaderBase
{
	public HeaderRecordReader3()
	{
	}

	internal override ShallowCopyable ReadRecord(BinaryReader reader)
	{
		FileHeader header = new FileHeader();
		header.SetSignature(reader.ReadInt16());
		header.SetVersion(reader.ReadInt16());
		// Any other version stops the read before the rest of the header is consumed.
		if (header.GetVersion() != 6)
		{
			throw new InvalidVersionException(StringTable.GetString(2013507018));
		}
		header.SetLength(reader.ReadInt32());
		header.SetOptions(reader.ReadInt16());
		header.SetDirectoryCount(reader.ReadInt16());
		header.SetReserved(reader.ReadInt16());
		header.SetInfoBlock((InfoBlock)(object)new InfoBlockReader().ReadRecord(reader));
		header.SetDirectories(new DirectoryBuilder[(int)header.GetDirectoryCount()]);
		for (int index = 0; index < header.GetDirectories().Length; index++)
		{
			header.GetDirectories()[index] = (DirectoryBuilder)(object)new DirectoryReader().Read(reader);
		}
		return header;
	}
}
