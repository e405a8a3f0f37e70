/*
 * Serializes one document entry as nested records. Each section opens with a begin record (usually
 * carrying an item count), writes its children, and closes with a matching end record, so the
 * begin and end records must stay paired. WriteTo sets the order: entry creation, header rows,
 * definition, mode-specific view records, per-field records, metadata blocks and the summary, then
 * record 180. The entry is taken from the document once, in the constructor, and every method here
 * reads it.
 */
using System;
using System.Collections;
using System.Runtime.CompilerServices;
using System.Diagnostics;
using System.IO;

internal sealed class RecordWriter9 : RecordBase2
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	[Tracked]
	private EntryBase entry;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	[Tracked]
	private Document4 document;

	internal RecordWriter9(Document4 source)
	{
		document = source;
		entry = source.bgwf;
	}

	internal override void WriteTo(ArchiveWriter writer)
	{
		// Nothing is written when the entry is null or the document-level zne check returns true.
		if (entry != null && !entry.Document.apzc.bcwg().apmv.zne())
		{
			StreamFactory.CreateEntry(this.abvf, writer);
			WriteHeaderRecords(writer);
			gxi definition = new gxi(document);
			definition.cagq(writer);
			WriteModeRecords(writer);
			WriteSheetRecords(writer);
			WriteBlockRecords(writer);
			WriteSummaryRecords(writer);
			RecordBase3 endRecord = new RecordBase3(180);
			endRecord.cagq(writer);
		}
	}

	/// <summary>
	/// Rows are written as-is in list order; a null list writes nothing.
	/// </summary>
	internal void WriteHeaderRecords(Stream stream)
	{
		if (entry.Rows == null)
		{
			return;
		}
		int count = entry.Rows.Count;
		int index = 0;
		while (true)
		{
			if (index < count)
			{
				((RecordBase3)entry.Rows[index]).cagq(stream);
				index++;
				continue;
			}
			return;
		}
	}

	/// <summary>
	/// Always writes the same trailer: HeaderRecord6, a HeaderBuilder6 for the entry, then records
	/// 1067 and 36.
	/// </summary>
	internal void WriteSummaryRecords(Stream stream)
	{
		HeaderRecord6 header = new HeaderRecord6();
		header.cagq(stream);
		new HeaderBuilder6(entry).cagq(stream);
		RecordBase3 extensionRecord = new RecordBase3(1067);
		extensionRecord.cagq(stream);
		RecordBase3 endRecord = new RecordBase3(36);
		endRecord.cagq(stream);
	}

	/// <summary>
	/// For each field, this writes its record. If the field is not locked, it adds a header, the
	/// filter points and 190. With grouping, it adds group records, and it wraps named items in
	/// 253/254. Record 184 is always last. The list sits between 181 (with the count) and 182 and
	/// is skipped when empty.
	/// </summary>
	internal void WriteSheetRecords(Stream stream)
	{
		if (entry.Children == null || entry.Children.Count == 0)
		{
			return;
		}
		RecordBase3 beginRecord = new RecordBase3(181, entry.Children.Count);
		beginRecord.cagq(stream);
		foreach (PivotField field in entry.Children)
		{
			cwd fieldRecord = new cwd(field);
			fieldRecord.cagq(stream);
			if (!field.IsLocked())
			{
				HeaderWriter8 headerWriter = new HeaderWriter8(field);
				headerWriter.cagq(stream);
				WriteFilterRecords(field, stream);
				RecordBase3 tableEnd = new RecordBase3(190);
				tableEnd.cagq(stream);
			}
			if (field.HasGrouping())
			{
				WriteSheetRecord(field, stream);
			}
			if (field.uri != null && field.uri.Count != 0)
			{
				RecordBase3 itemsBegin = new RecordBase3(253, field.uri.Count);
				itemsBegin.cagq(stream);
				for (int i = 0; i < field.uri.Count; i++)
				{
					WriteNameRecord(field.uri[i], stream);
				}
				RecordBase3 itemsEnd = new RecordBase3(254);
				itemsEnd.cagq(stream);
			}
			RecordBase3 fieldEnd = new RecordBase3(184);
			fieldEnd.cagq(stream);
		}
		RecordBase3 endRecord = new RecordBase3(182);
		endRecord.cagq(stream);
	}

	internal void WriteSheetRecord(PivotField field, Stream stream)
	{
		ReportSettings grouping = field.Grouping;
		fyk groupRecord = new fyk(grouping);
		groupRecord.cagq(stream);
		if (field.IsLocked() || (grouping.Layout != null && grouping.Layout.bmrm() >= 0) || field.Grouping != null)
		{
			// With no layout or a zero count, discrete entries (ry, then 224) are written if any
			// exist. Otherwise each layout value becomes a record 26 between 225 and 226; a count
			// of 3 gives 225, three 26 records, then 226.
			if (grouping.Layout == null || grouping.Layout.bmrm() == 0)
			{
				if (grouping.Entries != null && grouping.Entries.Count > 0)
				{
					new ry(grouping).cagq(stream);
					RecordBase3 discreteEnd = new RecordBase3(224);
					discreteEnd.cagq(stream);
				}
			}
			else
			{
				RecordBase3 layoutBegin = new RecordBase3(225, grouping.Layout.bmrm());
				layoutBegin.cagq(stream);
				for (int i = 0; i < grouping.Layout.bmrm(); i++)
				{
					RecordBase3 layoutItem = new RecordBase3(26, grouping.Layout[i]);
					layoutItem.cagq(stream);
				}
				RecordBase3 layoutEnd = new RecordBase3(226);
				layoutEnd.cagq(stream);
			}
			// Column records follow either branch, and record 220 closes the group in every case.
			WriteColumnRecords(grouping, stream);
		}
		RecordBase3 endRecord = new RecordBase3(220);
		endRecord.cagq(stream);
	}

	/// <summary>
	/// Each entry becomes a record through the shared factory from geu.begf(). The entries are
	/// written between 221 (with the count) and 222; a null or empty list writes nothing.
	/// </summary>
	internal void WriteColumnRecords(ReportSettings settings, Stream stream)
	{
		if (settings.Entries == null || settings.Entries.Count == 0)
		{
			return;
		}
		RecordBase3 beginRecord = new RecordBase3(221, settings.Entries.Count);
		beginRecord.cagq(stream);
		for (int i = 0; i < settings.Entries.Count; i++)
		{
			geu.begf().begf(settings.Entries[i]).cagq(stream);
		}
		RecordBase3 endRecord = new RecordBase3(222);
		endRecord.cagq(stream);
	}

	/// <summary>
	/// Points are written with no begin or end records, unlike the other lists here.
	/// </summary>
	internal void WriteFilterRecords(PivotField field, Stream stream)
	{
		if (field.Points != null && field.Points.Count != 0)
		{
			for (int i = 0; i < field.Points.Count; i++)
			{
				geu.begf().begf(field.Points[i]).cagq(stream);
			}
		}
	}

	/// <summary>
	/// Writes the item record, then its entries, each followed by 260, inside 257/258 when any
	/// exist. Record 256 always closes the item.
	/// </summary>
	internal void WriteNameRecord(Polyline item, Stream stream)
	{
		new eov(item).cagq(stream);
		Requirement entries = item.GetEntries();
		if (entries != null && entries.Count != 0)
		{
			RecordBase3 beginRecord = new RecordBase3(257, entries.Count);
			beginRecord.cagq(stream);
			for (int i = 0; i < entries.Count; i++)
			{
				new czv(entries[i]).cagq(stream);
				RecordBase3 memberEnd = new RecordBase3(260);
				memberEnd.cagq(stream);
			}
			RecordBase3 membersEnd = new RecordBase3(258);
			membersEnd.cagq(stream);
		}
		RecordBase3 endRecord = new RecordBase3(256);
		endRecord.cagq(stream);
	}

	/// <summary>
	/// For each metadata item: its record, an optional table block, named tokens inside 253/254,
	/// then 246. The list sits between 243 (with the count) and 244.
	/// </summary>
	internal void WriteBlockRecords(Stream stream)
	{
		if (entry.Metadata == null || entry.Metadata.Count == 0)
		{
			return;
		}
		RecordBase3 beginRecord = new RecordBase3(243, entry.Metadata.Count);
		beginRecord.cagq(stream);
		foreach (CellFormula item in entry.Metadata)
		{
			new hym(item).cagq(stream);
			if (item.adms != null)
			{
				WriteTableRecord(item.adms, stream);
			}
			if (item.Tokens != null && item.Tokens.Count != 0)
			{
				RecordBase3 itemsBegin = new RecordBase3(253, item.Tokens.Count);
				itemsBegin.cagq(stream);
				for (int i = 0; i < item.Tokens.Count; i++)
				{
					WriteNameRecord(item.Tokens[i], stream);
				}
				RecordBase3 itemsEnd = new RecordBase3(254);
				itemsEnd.cagq(stream);
			}
			RecordBase3 itemEnd = new RecordBase3(246);
			itemEnd.cagq(stream);
		}
		RecordBase3 endRecord = new RecordBase3(244);
		endRecord.cagq(stream);
	}

	/// <summary>
	/// Each command writes its record, then each of its entries as an Int32Token followed by 383,
	/// then 252. The block ends with 250 and 248 and has no counted begin record.
	/// </summary>
	internal void WriteTableRecord(DrawState state, Stream stream)
	{
		new aqg(state, true).cagq(stream);
		new cgk(state).cagq(stream);
		ArrayList values = null;
		for (int i = 0; i < state.Commands.Count; i++)
		{
			CellValue4 value = state.Commands[i];
			new dn(value).cagq(stream);
			values = value.entries;
			for (int j = 0; j < values.Count; j++)
			{
				new Int32Token((int)values[j]).cagq(stream);
				RecordBase3 groupEnd = new RecordBase3(383);
				groupEnd.cagq(stream);
			}
			RecordBase3 levelEnd = new RecordBase3(252);
			levelEnd.cagq(stream);
		}
		RecordBase3 levelsEnd = new RecordBase3(250);
		levelsEnd.cagq(stream);
		RecordBase3 endRecord = new RecordBase3(248);
		endRecord.cagq(stream);
	}

	internal void WriteModeRecords(Stream stream)
	{
		new gbh(entry).cagq(stream);
		// Only Sheet and Consolidation add records; any other kind writes just gbh and the closing
		// 186.
		BuiltinKind kind = entry.afcr.uzz();
		if (kind != BuiltinKind.Sheet)
		{
			if (kind == BuiltinKind.Consolidation)
			{
				WriteConsolidationRecords(stream);
			}
		}
		else
		{
			WriteSheetView(stream);
		}
		RecordBase3 endRecord = new RecordBase3(186);
		endRecord.cagq(stream);
	}

	internal void WriteSheetView(Stream stream)
	{
		// The view is built from the document's first bgwi element.
		new DeclarationBlob(document.bgwi[0]).cagq(stream);
		RecordBase3 endRecord = new RecordBase3(188);
		endRecord.cagq(stream);
	}

	internal void WriteConsolidationRecords(Stream stream)
	{
		// Assumes that an entry of kind Consolidation holds a ConsolidatedView.
		ConsolidatedView view = (ConsolidatedView)entry.afcr;
		new ProtocolHeader3(view).cagq(stream);
		WriteLabelRecords(stream, view);
		WriteRangeRecords(stream, view);
		RecordBase3 endRecord = new RecordBase3(208);
		endRecord.cagq(stream);
	}

	internal void WriteLabelRecords(Stream stream, ConsolidatedView view)
	{
		if (view.zlg == null || view.zlg.Length == 0)
		{
			return;
		}
		RecordBase3 beginRecord = new RecordBase3(209, view.zlg.Length);
		beginRecord.cagq(stream);
		for (int i = 0; i < view.zlg.Length; i++)
		{
			string[] labels = view.zlg[i];
			// Empty label groups write nothing, yet they still count toward the count in the 209
			// record.
			if (labels.Length != 0)
			{
				RecordBase3 groupBegin = new RecordBase3(211, labels.Length);
				groupBegin.cagq(stream);
				for (int j = 0; j < labels.Length; j++)
				{
					new elr(labels[j]).cagq(stream);
					RecordBase3 labelEnd = new RecordBase3(214);
					labelEnd.cagq(stream);
				}
				RecordBase3 groupEnd = new RecordBase3(212);
				groupEnd.cagq(stream);
			}
		}
		RecordBase3 endRecord = new RecordBase3(210);
		endRecord.cagq(stream);
	}

	internal void WriteRangeRecords(Stream stream, ConsolidatedView view)
	{
		if (view.zlf != null && view.zlf.Length != 0)
		{
			RecordBase3 beginRecord = new RecordBase3(215, view.zlf.Length);
			beginRecord.cagq(stream);
			for (int i = 0; i < view.zlf.Length; i++)
			{
				// Range i is paired with document.bgwi[i], so bgwi needs at least as many elements
				// as zlf.
				new BlockHeader(view.zlf[i].bmdm, document.bgwi[i]).cagq(stream);
				RecordBase3 rangeEnd = new RecordBase3(218);
				rangeEnd.cagq(stream);
			}
			RecordBase3 endRecord = new RecordBase3(216);
			endRecord.cagq(stream);
		}
	}

	/// <summary>
	/// Compares each item's runtime type with the first item's type. Lists of 0 or 1 items return
	/// true, and the first mismatch ends the scan.
	/// </summary>
	internal bool AllSameType(ArrayList items)
	{
		bool result = true;
		int index = 1;
		while (index < items.Count)
		{
			if (items[0].GetType() == items[index].GetType())
			{
				index++;
				continue;
			}
			result = false;
			break;
		}
		return result;
	}
}
