/*
 * Serializes a ListLink into an archive as a sequence of numbered records. An entry is created
 * first, then an optional source block, a pelnelin record and an optional nested block for awgk
 * and awgl. Record 448 always closes the output.
 */
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;

internal sealed class BinaryRecordWriter4 : RecordBase2
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private ListLink link;

	internal BinaryRecordWriter4(ListLink link)
	{
		this.link = link;
	}

	private void WriteSourceRecords(Stream stream)
	{
		// With no awge, the whole 37/38 bracket is skipped.
		if (link.awge == null)
		{
			return;
		}
		RecordBase3 header = new RecordBase3(37);
		header.bodyBytes = new byte[6];
		header.bodyBytes[0] = 1;
		header.bodyBytes[2] = 5;
		header.bodyBytes[3] = 17;
		header.bodyBytes[5] = 128;
		header.cagq(stream);
		link.awge.cagq(stream);
		new RecordBase3(38).cagq(stream);
	}

	internal override void WriteTo(ArchiveWriter writer)
	{
		StreamFactory.CreateEntry(abvf, writer);
		WriteSourceRecords(writer);
		new pelnelin(link).cagq(writer);
		if (link.awgk != null && link.awgk.Count > 0)
		{
			new dzh(link).cagq(writer);
			if (link.awgk != null && link.awgk.Count > 0)
			{
				// Each group opens with a record carrying its item count, writes one body and a
				// 458 or 454 trailer per item, and closes with 456 or 452.
				RecordBase3.cagq(455, link.awgk.Count, 4, writer);
				for (int i = 0; i < link.awgk.Count; i++)
				{
					new FlaggedTextRecord(link.awgk[i]).cagq(writer);
					RecordBase3.cagq(458, writer);
				}
				RecordBase3.cagq(456, writer);
			}
			if (link.awgl != null && link.awgl.Count > 0)
			{
				RecordBase3.cagq(451, link.awgl.Count, 4, writer);
				for (int j = 0; j < link.awgl.Count; j++)
				{
					new UnicodeBlock(link.awgl[j]).cagq(writer);
					RecordBase3.cagq(454, writer);
				}
				RecordBase3.cagq(452, writer);
			}
			RecordBase3.cagq(450, writer);
		}
		RecordBase3.cagq(448, writer);
	}
}
