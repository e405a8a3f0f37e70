/*
 * Serializes a Table into an ArchiveWriter as a fixed sequence of records: entry header, table
 * record, optional filter, columns, options, future records, and a final record 344. Each column
 * writes a header record, then optional formula, value and comment records, then record 348.
 */
using System.Diagnostics;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.IO;
using System.Security.Cryptography;

internal sealed class DocumentWriter3 : RecordBase2
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private Table table;

	///<summary>
	///Constructor of <see cref="T:DocumentWriter3"/>
	///</summary>
	internal DocumentWriter3(Table table)
	{
		this.table = table;
	}
	
	///<summary>
	///Serializes the table into the given stream.
	///</summary>
	///<param name="stream">The given stream.</param>
	internal override void WriteTo(ArchiveWriter stream)
	{
		StreamFactory.CreateEntry(abvf,stream);
		RecordMapper record0 = new RecordMapper(table);
		record0.cagq((Stream) stream);
		if (table.HasFilter())
		{
			ModuleWriter.WriteCellSet(table.GetFilter(),(Stream) stream);
		}
		WriteColumns(stream);
		
		WriteOptions(stream);
		
		WriteFutureRecords((Stream) stream);
		
		RecordBase3 record1 = new RecordBase3(344);
		record1.cagq((Stream) stream);
	}

	private void WriteFutureRecords(Stream stream)
	{
		RecordBase3.cagq(35, 3586, 4, stream);
		// Record 35 is written in every case. The extension and record 36 follow only when the
		// table has a non-empty tag or note.
		if (string.IsNullOrEmpty(table.GetTag()) && string.IsNullOrEmpty(table.GetNote()))
		{
			return;
		}
		WriteTableExtension(stream);
		RecordBase3.cagq(36, stream);
	}

	private void WriteTableExtension(Stream stream)
	{
		// Repeats the caller's test, so no extension is written for a table with neither a tag nor
		// a note.
		if (!string.IsNullOrEmpty(this.table.GetTag()) || !string.IsNullOrEmpty(this.table.GetNote()))
		{
			HeaderPacket2 header = new HeaderPacket2(this.table);
			header.cagq(stream);
		}
	}

	private void WriteColumns(Stream stream)
	{
		int count = this.table.GetColumns().Count;
		// Record 345 carries the column count ahead of the columns, and record 346 follows the
		// last column. A table with zero columns still writes both records.
		new RecordBase3(345, count).cagq(stream);
		for (int i = 0; i < count; i++)
		{
			Cell dv = this.table.GetColumns()[i];
			this.WriteColumn(dv, stream);
		}
		new RecordBase3(346).cagq(stream);
	}

	private void WriteColumn(Cell dv, Stream stream)
	{
		SeriesHeaderWriter record = new SeriesHeaderWriter(dv);
		record.cagq(stream);
		if (dv.FormulaData != null)
		{
			SeriesLabelWriter record2 = new SeriesLabelWriter(dv);
			record2.cagq(stream);
		}
		if (dv.ValueData != null)
		{
			TaggedDataBlock record3 = new TaggedDataBlock(dv);
			record3.cagq(stream);
		}

	    if (dv.GetComment() != null)
		{
			SeriesExtWriter record4 = new SeriesExtWriter(dv.GetComment());
			record4.cagq(stream);
			// Record 350 is written straight after the comment record, and only when a comment
			// exists.
			RecordBase3.cagq(350, stream);
			
		}

		RecordBase3 record5 = new RecordBase3(348);
		record5.cagq(stream);
	}

	private void WriteOptions(Stream stream)
	{
        OptionsBlock record = new OptionsBlock(this.table);
		record.cagq(stream);
	}
}
