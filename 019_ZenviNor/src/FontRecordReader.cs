/*
 * Parses a font style record from a binary stream: fixed numeric fields, a key read by a nested
 * reader, more fixed fields, then ASCII face-name bytes.
 */
using System.IO;
using System.Text;

/// <summary>
/// Reads a font style record.
/// </summary>
internal sealed class FontRecordReader : EntityReader
{
	internal override ShallowCloneable ReadEntity(BinaryReader reader)
	{
		long start = reader.BaseStream.Position - 8L;
		StyleRecord3 record = new StyleRecord3();
		record.SetHeight(reader.ReadUInt32());
		record.SetWidth(reader.ReadUInt32());
		record.SetCharSet((CharSet2)(int)reader.ReadUInt32());
		record.SetPitch((FontPitch)(int)reader.ReadUInt32());
		record.SetKey((ThreeSlotKey)new ObjectReader3().ReadEntity(reader));
		record.SetWeight(reader.ReadInt32());
		record.SetEscapement(reader.ReadInt32());
		record.SetOrientation(reader.ReadInt32());

		// The byte count is the distance from start, set 8 bytes before the first field, to the
		// position after the fixed fields and key.
		int length = (int)(reader.BaseStream.Position - start);
		if (length > 0)
		{
			byte[] bytes = reader.ReadBytes(length);
			record.SetFaceName(Encoding.ASCII.GetString(bytes));
		}

		return record;
	}
}
