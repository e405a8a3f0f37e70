/*
 * Locates a data section and reads it: the offset comes from the layer table, four 32-bit values
 * from a 20-byte block at that offset go into the style table's sub-object, and a
 * DataSectionReader then reads the rest of the section.
 */
using System.IO;

internal sealed class CadStreamReader2 : HandlerBase
{
	private Stream stream;
	private ObjectCollection3 layerTable;
	private ObjectHandleTable handleTable;
	private long dataOffset;
	protected DimensionData context;
	public CadStreamReader2(Stream stream, DwgDocumentState fileObject, DimensionData loader)
	{
		this.stream = stream;
		layerTable = fileObject.GetLayerTable();
		handleTable = fileObject.GetStyleTable();
		context = loader;
	}
	public override void ReadBody()
	{
		ReadDataOffset();
		stream.Seek(dataOffset, SeekOrigin.Begin);
		byte[] bytes = ByteConverter.ReadBytes(stream, 20);
		handleTable.axoj().dihy(ByteConverter.ReadInt32At(bytes, 0));
		handleTable.axoj().diia(ByteConverter.ReadInt32At(bytes, 4));
		handleTable.axoj().diic(ByteConverter.ReadInt32At(bytes, 8));
		handleTable.axoj().diie(ByteConverter.ReadInt32At(bytes, 12));
		new DataSectionReader(stream, handleTable, context).ReadBody();
	}
	private void ReadDataOffset()
	{
		// With more than two items the second-to-last item's third value is the offset; otherwise
		// it stays 0, the stream start.
		if (layerTable.GetItems().Count > 2)
		{
			IndexTriple2 _previous = layerTable.GetItems()[layerTable.GetItems().Count - 2];
			dataOffset = _previous.GetThird();
		}
	}
}
