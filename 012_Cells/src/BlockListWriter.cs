/*
 * Writes the owner's cell rows into the archive as a bracketed block of records, and writes
 * nothing when a document-level check is set or the row list is null or empty.
 */
using System;
using System.Collections.Generic;

internal sealed class BlockListWriter : RecordBase2
{

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private EntryBase owner;

	internal BlockListWriter(EntryBase owner)
	{
		this.owner = owner;
	}

	internal override void WriteTo(ArchiveWriter writer)
	{
		if (this.owner.Document.apzc.bcwg().apmv.zne())
		{
			return;
		}
		if (this.owner.Elements == null)
		{
			return;
		}
		List<CellValue5[]> rows = this.owner.Elements;
		if (rows.Count == 0)
		{
			return;
		}
		StreamFactory.CreateEntry(this.abvf, writer);
		RecordBase3.cagq(193, rows.Count, 4, writer);
		// Each row is a code-34 record followed by one packed record per cell, and the row count
		// has already gone out in the 193 record above.
		foreach (CellValue5[] row in rows)
		{
			RecordBase3 header = new RecordBase3(34);
			header.cagq(writer);
			for (int i = 0; i < row.Length; i++)
			{
				RecordBase3 record = ArgumentPacker.CreateFor(row[i]);
				record.cagq(writer);
			}
		}
		RecordBase3.cagq(194, writer);
	}
}
