/*
 * Writes a block of records holding a label table followed by one record group per diagram shape
 * from builder.agof.ord(). The constructor collects each distinct shape label once, in order of
 * first appearance, so shape records can refer to a label by its index. WriteTo brackets
 * everything with records 628 and 629, the labels with 630 and 631, and the shapes with 633 and
 * 634, and each shape group ends with record 636.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.IO;

internal sealed class IndexWriter : RecordBase2
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private ReportBuilder builder;

	/// <summary>
	/// Maps each distinct label to its position in labels; for shapes labelled A, B, A this gives
	/// A→0 and B→1.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private Hashtable labelIndexes;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private ArrayList labels;

	internal IndexWriter(ReportBuilder reportBuilder)
	{
		builder = reportBuilder;
		labelIndexes = new Hashtable();
		labels = new ArrayList();
		for (int i = 0; i < builder.agof.ord().Count; i++)
		{
			DiagramShape shape = builder.agof.ord()[i];
			// The Hashtable indexer returns null for a missing key, so only the first occurrence
			// of a label is added.
			if (labelIndexes[shape.Label] == null)
			{
				labelIndexes.Add(shape.Label, labels.Count);
				labels.Add(shape.Label);
			}
		}
	}

	internal override void WriteTo(ArchiveWriter writer)
	{
		StreamFactory.CreateEntry(abvf, writer);
		RecordBase3 begin = new RecordBase3(628);
		begin.cagq(writer);
		WriteLabels(writer);
		WriteShapes(writer);
		RecordBase3 end = new RecordBase3(629);
		end.cagq(writer);
	}

	private void WriteLabels(Stream output)
	{
		RecordBase3 begin = new RecordBase3(630);
		begin.cagq(output);
		for (int i = 0; i < labels.Count; i++)
		{
			new jgi((string)labels[i]).cagq(output);
		}
		new RecordBase3(631).cagq(output);
	}

	private void WriteShapes(Stream output)
	{
		new RecordBase3(633).cagq(output);
		for (int i = 0; i < builder.agof.ord().Count; i++)
		{
			DiagramShape shape = builder.agof.ord()[i];
			WriteShape(shape, output);
		}
		new RecordBase3(634).cagq(output);
	}

	private void WriteShape(DiagramShape shape, Stream output)
	{
		new jd((int)labelIndexes[shape.Text()], shape).cagq(output);
		// The optional selection record sits between the shape record and that shape's closing 636
		// record.
		if (shape.Model().bico() != null)
		{
			SelectionRecordWriter selectionWriter = new SelectionRecordWriter();
			selectionWriter.WriteRecord(shape.Model(), builder.agog);
			selectionWriter.cagq(output);
		}
		new RecordBase3(636).cagq(output);
	}
}
