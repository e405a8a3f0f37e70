/// <summary>
/// Reads tagged fields until field number 0. Field 3 is added to session.aglj as a CellRef2 keyed
/// by pxe, and field 4 is added to session.aglk as a RecordHeader5 keyed by Version. Other fields
/// are skipped by their wire type.
/// </summary>
internal sealed class TemplateApplier
{
	internal static void ReadRecords(ByteReader2 reader, Session session)
	{
		while (true)
		{
			ReadToken token = reader.ReadTagWire();
			switch (token.fieldNumber)
			{
			case 0:
				return;
			case 3:
			{
				CellRef2 cellRef = CellRef2.pxj(reader);
				session.aglj.Add(cellRef.pxe, cellRef);
				break;
			}
			case 4:
			{
				RecordHeader5 header = RecordHeader5.Read(reader);
				session.aglk.Add(header.Version, header);
				break;
			}
			default:
				reader.SkipField(token.wireType);
				break;
			}
		}
	}
}
