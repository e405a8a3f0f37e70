/*
 * Writes one R2004 page: the object table is serialised into memory, a 20-byte header is built and
 * checksummed, then header, data and a 20-byte trailer go to the output. The table's sizes are
 * read only after ObjectDataWriter2 has closed, and output positions are stored into the document
 * state as the writing goes on.
 */
using System;

internal sealed class DwgR2004Writer : CadDwgStreamReader {
	private ObjectCollection3 objects;
	private DwgDocumentState document;
	private System.IO.Stream output;

	public DwgR2004Writer(System.IO.Stream output, DwgDocumentState document) {
		this.output = output;
		objects = document.GetLayerTable();
		this.document = document;
	}

	public override void Close() {
		System.IO.MemoryStream data = new System.IO.MemoryStream();
		System.IO.MemoryStream header = new System.IO.MemoryStream();
		new ObjectDataWriter2(data, objects).Close();
		objects.GetTable().SetPageType(1097010747);
		objects.GetTable().SetCompressionType(2);
		ByteConverter.WriteInteger(header, objects.GetTable().GetPageType(), 4);
		ByteConverter.WriteInteger(header, objects.GetTable().GetDecompressedSize(), 4);
		ByteConverter.WriteInteger(header, objects.GetTable().GetCompressedSize(), 4);
		ByteConverter.WriteInteger(header, objects.GetTable().GetCompressionType(), 4);
		// Zero placeholder at offset 16, which keeps the header at 20 bytes while the checksum is
		// computed over it.
		ByteConverter.WriteInteger(header, 0, 4);
		uint checksum = ComputeChecksum(data.ToArray(), header.ToArray());
		// The checksum is patched in over the placeholder, so the first 16 bytes and the length
		// stay the same.
		header.Seek(16, System.IO.SeekOrigin.Begin);
		ByteConverter.WriteInteger(header, (int)checksum, 4);
		// Records the output position before the page is written.
		document.SetFileSize(output.Position);
		header.WriteTo(output);
		data.WriteTo(output);
		ByteConverter.WriteInteger(output, objects.GetTable().GetPageType(), 4);
		ByteConverter.WriteInteger(output, 0, 4);
		ByteConverter.WriteInteger(output, 0, 4);
		ByteConverter.WriteInteger(output, objects.GetTable().GetCompressionType(), 4);
		ByteConverter.WriteInteger(output, 0, 4);
		document.SetModifiedTime(output.Position);
		document.SetMajorVersion(objects.GetItems().Count);
	}

	private uint ComputeChecksum(byte[] data, byte[] header) {
		int seed = 0;
		// Checksums are chained: the header sum, started from seed 0, becomes the seed for the
		// data sum.
		uint headerChecksum = ZenviNor.FileFormats.Cad.Dwg.R2004.SectionPageDataChecksum.Calculate((uint)seed, header, (uint)header.Length);
		uint result = ZenviNor.FileFormats.Cad.Dwg.R2004.SectionPageDataChecksum.Calculate(headerChecksum, data, (uint)data.Length);
		return result;
	}
}
