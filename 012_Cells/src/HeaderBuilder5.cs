/*
 * Builds the body of a record with type code 419 from a source description. The constructor calls
 * Build once. Build lays out a header written by HeaderWriter4, one flags byte, four bytes each of
 * scg and scd, and then the scf chunks from ChunkWriter.
 */
using System;

internal sealed class HeaderBuilder5 : RecordBase3
{
	[Tracked]
	private Workbook workbook;

	[Tracked]
	private SourceInfo source;

	internal HeaderBuilder5(SourceInfo sourceInfo, Workbook book)
	{
		typeCode = 419;
		workbook = book;
		source = sourceInfo;
		Build();
	}

	private void Build()
	{
		// The body is 27 bytes plus 16 per scf entry. Two entries give 59 bytes.
		int size = 27;
		if (source.scf != null && source.scf.Count > 0)
		{
			size += 16 * source.scf.Count;
		}
		bodyBytes = new byte[size];
		HeaderWriter4 writer = new HeaderWriter4(source);
		int position = writer.xex(bodyBytes);
		// Bit 1 is set when sch is true. Bit 2 is set only together with bit 1, when scc is also
		// present. Bit 4 is set independently when sce is true.
		int flags = 0;
		if (source.sch)
		{
			flags |= 1;
			if (source.scc != null)
			{
				flags |= 2;
			}
		}
		if (source.sce)
		{
			flags |= 4;
		}
		bodyBytes[position] = (byte)flags;
		position++;
		// BitConverter writes in the machine's byte order. Only the first four bytes of each value
		// are copied.
		Array.Copy(BitConverter.GetBytes(source.scg), 0, bodyBytes, position, 4);
		position += 4;
		Array.Copy(BitConverter.GetBytes(source.scd), 0, bodyBytes, position, 4);
		position += 4;
		ChunkWriter.bwvs(source.scf, bodyBytes, position);
	}
}
