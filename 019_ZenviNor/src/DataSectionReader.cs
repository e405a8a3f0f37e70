/*
 * Reads a compressed data section, expands it and adds the entity groups it holds to the handle
 * table. ReadBody takes exactly the header's compressed byte count from the stream and
 * decompresses it into a buffer of the header's decompressed size. ParseGroups then walks that
 * buffer, decoding each group's text with the style from the DimensionData.
 */
using System.IO;

internal sealed class DataSectionReader : HandlerBase
{
	private System.IO.Stream stream;
	private ObjectHandleTable table;
	private DimensionData data;
	public DataSectionReader(System.IO.Stream docsStream, ObjectHandleTable acsmRecord, DimensionData conditions)
	{
		stream = docsStream;
		table = acsmRecord;
		data = conditions;
	}
	public override void ReadBody()
	{
		byte[] arr = ByteConverter.ReadBytes(stream, table.GetHeader().GetCompressedSize());
		byte[] outMeshBytes = new byte[table.GetHeader().GetDecompressedSize()];
		DecompressData(arr, outMeshBytes);
		ParseGroups(outMeshBytes);
	}
	private void DecompressData(byte[] compressedBytes, byte[] decompressedBytes)
	{
		byte[] comprBytes = compressedBytes;
		byte[] destBytes = decompressedBytes;
		var decompressor = new LzDecompressor(comprBytes, destBytes);
		decompressor.Decompress();
	}
	private void ParseGroups(byte[] decompressed)
	{
		int offset;
		EntityGroup mesh;
		MetricsRecord filFace;
		int index, innerIndex;
		EnsureAvailable(decompressed, 0, 4);
		int indexAAR = ByteConverter.ReadInt32At(decompressed, 0);
		// The group count is the int at offset 0; bytes 4 to 19 are skipped, so records start at
		// 20.
		offset = 20;
		for (index = 0; index < indexAAR; index++)
		{
			// Each group has a 96-byte header: position at 0, width at 8, height at 12, indexes
			// and length at 20 to 31, and text from 32.
			EnsureAvailable(decompressed, offset, 96);
			mesh = new EntityGroup();
			mesh.SetPosition(ByteConverter.ReadInt64At(decompressed, offset));
			mesh.SetWidth(ByteConverter.ReadInt32At(decompressed, offset + 8));
			mesh.SetHeight(ByteConverter.ReadInt32At(decompressed, offset + 12));
			mesh.SetLineIndex(ByteConverter.ReadInt32At(decompressed, offset + 20));
			mesh.SetStartIndex(ByteConverter.ReadInt32At(decompressed, offset + 24));
			mesh.SetLength(ByteConverter.ReadInt32At(decompressed, offset + 28));
			mesh.SetText(ByteConverter.DecodeString(decompressed, offset + 32, data.GetStyle()));
			offset += 96;

			// Width also counts the 16-byte fragments that follow. For example, width 3 makes the
			// group 96 + 48 = 144 bytes, so the next group starts at 20 + 144 = 164.
			EnsureAvailable(decompressed, offset, (long)mesh.GetWidth() * 16);
			for (innerIndex = 0; innerIndex < mesh.GetWidth(); innerIndex++)
			{
				filFace = new MetricsRecord();
				filFace.SetFirstValue(ByteConverter.ReadInt32At(decompressed, offset));
				filFace.SetSecondValue(ByteConverter.ReadInt32At(decompressed, offset + 4));
				filFace.SetTotalValue(ByteConverter.ReadInt64At(decompressed, offset + 8));
				mesh.GetFragments().Add(filFace);
				offset += 16;
			}
			table.GetGroups().Add(mesh);
		}
	}
	private static void EnsureAvailable(byte[] buffer, int offset, long count)
	{
		if (offset < 0 || count < 0 || buffer.Length - (long)offset < count)
		{
			throw new InvalidDataException("Data section is shorter than its declared contents.");
		}
	}
}
