/*
 * Turns a document into a single stream of numbered records. The document is first rendered
 * through the HTML save path into a memory stream. The pieces that rendering yields become
 * sections, extra flows and resources, and from these the method builds text records, navigation,
 * reference and entry indexes, and a flow table. The total record count is worked out and passed
 * to n before anything is written. The records are then written in exactly that counted order, and
 * each one's stream position is stored under its index through D().d.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;

internal sealed class gXa : fXa, tka
{
	public gXa() : base()
	{
	}
	ZenbeMex.Saving.SaveOutputParameters tka.tka1RIa(mbb context)
	{
		// The context and the options are set up before the renderer reads this.z(), so
		// ConfigureHtmlSaveOptions has to run first.
		this.y(context);
		this.x().T();
		this.A(((ZenbeMex.Saving.HtmlSaveOptions)this.x().d).ca());
		ConfigureHtmlSaveOptions(this.z());
		int recordCount;
		int recordIndex;
		GVa parts = new GVa();
		kTa navigation = new kTa(this.z().NavigationMapLevel);
		List<ZWa> sections = new List<ZWa>();
		YWa sectionContext = new YWa(this.z());
		MemoryStream stream = new MemoryStream();
		int sectionIndex;
		// The memory stream is disposed right after rendering, so everything needed later
		// (renderer.bfp turned into ZWa sections) must be taken inside the try block.
		try
		{
			TRa renderer = new TRa(this.x().a, stream, null, this.z(), this.x(), parts, navigation);
			navigation.e(renderer);
			renderer.Y();
			for (sectionIndex = 0; sectionIndex < renderer.bfp.Count; sectionIndex++)
			{
				ZWa item = new ZWa(renderer.bfp[sectionIndex], this.z(), sectionContext, sectionIndex);
				sections.Add(item);
			}
		}
		finally
		{
			stream.Dispose();
		}
		// Offsets are assigned before any section's s(), q() or o() is read below.
		AssignSectionOffsets(sections);
		List<JVa> firstKindFlows = GetFlowsOfFirstKind(parts);
		List<JVa> secondKindFlows = GetFlowsOfSecondKind(parts);
		List<vVa> firstResources = fXa.j(parts);
		List<vVa> secondResources = fXa.k(parts);
		StringBuilder stringBuilder = new StringBuilder();
		int flowCount = 1;
		flowCount += firstKindFlows.Count;
		flowCount += secondKindFlows.Count;
		QWa flowTable = new QWa((uint)flowCount);
		int textLength = 0;
		foreach (ZWa section in sections)
		{
			stringBuilder.Append(section.s());
			textLength += section.u();
		}
		flowTable.b((uint)textLength);
		AppendFlows(stringBuilder, firstKindFlows);
		this.AddFlowLengths(flowTable, firstKindFlows);
		AppendFlows(stringBuilder, secondKindFlows);
		this.AddFlowLengths(flowTable, secondKindFlows);
		string text = stringBuilder.ToString();
		// Byte count of the full text including flows. The navigation map and the second closing
		// record use it.
		int byteCount = this.z().Encoding.GetByteCount(text);
		List<UWa> references = CollectReferences(sections);
		List<cXa> indexEntries = CollectIndexEntries(sections);
		List<IXa> textRecords = fXa.h(text, this.z().Encoding, 4096, true);
		eXa entryBuilder = new eXa(indexEntries, references);
		List<KXa> navigationEntries = entryBuilder.a(navigation.h(), this.z().Encoding);
		JXa navigationMap = new JXa(navigationEntries, byteCount);
		List<DXa> navigationRecords = null;
		xXa navigationIndex = null;
		if (navigationMap.e())
		{
			navigationRecords = navigationMap.b(this.z().Encoding);
			navigationIndex = BuildNavigationIndex(navigationMap.c(), this.z().Encoding, navigationRecords.Count);
		}
		List<PWa> referenceRecords = BuildReferenceRecords(references, this.z().Encoding);
		xXa referenceIndex = BuildReferenceIndex(references, this.z().Encoding, referenceRecords.Count);
		xXa entryIndex = BuildEntryIndex(indexEntries, this.z().Encoding, 0);
		pXa firstClosingRecord = new pXa();
		firstClosingRecord.a();
		oXa secondClosingRecord = new oXa();
		secondClosingRecord.a((uint)byteCount);
		hXa lastClosingRecord = new hXa();
		lastClosingRecord.a();
		this.C(new fo(this.x().b));
		// For example, 3 text records, no navigation, a reference index with one l() entry, 2
		// reference records, an entry index with one l() entry, and 3 resources give 1+3=4
		// (firstNonTextRecord), then 6, 8, 10, 11 with the flow table (firstResourceRecord), 14,
		// and 17 after the three closing records.
		recordCount = 1;
		recordCount += textRecords.Count;
		int firstNonTextRecord = recordCount;
		if (navigationMap.e())
		{
			recordCount += 1 + navigationIndex.l().Count;
			recordCount += navigationRecords.Count;
		}
		recordCount += 1 + referenceIndex.l().Count;
		recordCount += referenceRecords.Count;
		recordCount += 1 + entryIndex.l().Count;
		recordCount++;
		int firstResourceRecord = recordCount;
		recordCount += firstResources.Count;
		recordCount += secondResources.Count;
		recordCount++;
		recordCount++;
		recordCount++;
		this.n(recordCount);
		recordIndex = 0;
		// Record 0 starts at the current stream position and receives the totals and first-record
		// indexes computed above.
		int position = (int)this.B().b().Position;
		this.D().d(recordIndex, (uint)position);
		this.p(byteCount, textRecords.Count, firstNonTextRecord, 8, firstResourceRecord);
		recordIndex++;
		this.o(position);
		this.q(textRecords, recordIndex);
		recordIndex += textRecords.Count;
		if (navigationMap.e())
		{
			// Each block's starting record index is handed to F() before the block is written. The
			// l and m methods advance recordIndex through ref.
			this.F().l(recordIndex);
			this.l(navigationIndex, ref recordIndex);
			this.m(navigationRecords, ref recordIndex);
		}
		this.F().m(recordIndex);
		this.l(referenceIndex, ref recordIndex);
		this.WriteReferenceRecords(referenceRecords, ref recordIndex);
		this.F().n(recordIndex);
		this.l(entryIndex, ref recordIndex);
		this.WriteFlowTable(flowTable, flowCount, ref recordIndex);
		this.r(firstResources, recordIndex);
		recordIndex += firstResources.Count;
		this.s(secondResources, recordIndex);
		recordIndex += secondResources.Count;
		this.t(firstClosingRecord, recordIndex);
		recordIndex++;
		this.u(secondClosingRecord, recordIndex);
		recordIndex++;
		this.v(lastClosingRecord, recordIndex);
		recordIndex++;
		return new ZenbeMex.Saving.SaveOutputParameters(iEb.i(-612971910));
	}

	private static void ConfigureHtmlSaveOptions(ZenbeMex.Saving.HtmlSaveOptions options)
	{
		fXa.i(options);
		options.PrettyFormat = false;
		options.CssStyleSheetType = ZenbeMex.Saving.CssStyleSheetType.External;
		options.CssStyleSheetFileName = string.Empty;
		options.ExportRelativeFontSize = true;
	}

	private static List<JVa> GetFlowsOfFirstKind(GVa parts)
	{
		List<JVa> list = new List<JVa>();
		// Only parts whose g() matches and that are JVa are kept, in parts order. That order fixes
		// both the appended text and the flow-table entries.
		foreach (uVa item in (IEnumerable<uVa>)parts.c())
		{
			if (item.g() == iEb.i(-612898223) && item is JVa flow)
			{
				list.Add(flow);
			}
		}
		return list;
	}

	private static List<JVa> GetFlowsOfSecondKind(GVa parts)
	{
		List<JVa> list = new List<JVa>();
		foreach (uVa item in (IEnumerable<uVa>)parts.c())
		{
			if (item.g() == iEb.i(-612971824) && item is JVa flow)
			{
				list.Add(flow);
			}
		}
		return list;
	}

	private static void AppendFlows(StringBuilder sb, List<JVa> flows)
	{
		foreach (JVa item in flows)
		{
			sb.Append(item.b());
		}
	}

	/// <summary>
	/// Must get the same list, in the same order, as AppendFlows so each length matches its
	/// appended text.
	/// </summary>
	private void AddFlowLengths(QWa flowTable, List<JVa> flows)
	{
		foreach (JVa item in flows)
		{
			flowTable.b((uint)this.z().Encoding.GetByteCount(item.b()));
		}
	}

	private void WriteReferenceRecords(List<PWa> records, ref int recordIndex)
	{
		foreach (PWa item in records)
		{
			// Stores this record's start position under its index before the record writes itself.
			this.D().d(recordIndex, (uint)this.B().b().Position);
			item.f(this.B());
			recordIndex++;
		}
	}

	private void WriteFlowTable(QWa flowTable, int flowCount, ref int recordIndex)
	{
		this.D().d(recordIndex, (uint)this.B().b().Position);
		this.F().f(recordIndex);
		this.F().g(flowCount);
		flowTable.f(this.B());
		recordIndex++;
	}

	private static List<UWa> CollectReferences(List<ZWa> sections)
	{
		List<UWa> list = new List<UWa>();
		foreach (ZWa item in sections)
		{
			foreach (UWa reference in item.q())
			{
				list.Add(reference);
			}
		}
		return list;
	}

	private static List<cXa> CollectIndexEntries(List<ZWa> sections)
	{
		List<cXa> list = new List<cXa>();
		foreach (ZWa item in sections)
		{
			// Takes exactly one entry per section.
			list.Add(item.o());
		}
		return list;
	}

	private static void AssignSectionOffsets(List<ZWa> sections)
	{
		// Running totals: sections with u() of 100 and 50 and q().Count of 2 and 3 receive (0,0)
		// and (100,2). The k() and l() passes follow only after every section has its offset.
		int position = 0;
		int ordinal = 0;
		foreach (ZWa item in sections)
		{
			item.j(position, ordinal);
			position += item.u();
			ordinal += item.q().Count;
		}
		foreach (ZWa item2 in sections)
		{
			item2.k();
		}
		foreach (ZWa item3 in sections)
		{
			item3.l();
		}
	}

	private static xXa BuildNavigationIndex(List<KXa> entries, Encoding encoding, int recordCount)
	{
		return xXa.f<KXa>(entries, encoding, recordCount, new aXa());
	}

	private static List<PWa> BuildReferenceRecords(List<UWa> references, Encoding encoding)
	{
		// Always starts with one record, so the list is never empty even when there are no
		// references.
		PWa record;
		List<PWa> list = new List<PWa>();
		record = new PWa();
		list.Add(record);
		OWa entry;
		foreach (UWa reference in references)
		{
			entry = new OWa();
			entry.a(reference, encoding);
			// When adding the entry would pass 64512, the current record is closed with c() and a
			// new one is started.
			if (record.g() + entry.g() > 64512)
			{
				record.c();
				record = new PWa();
				list.Add(record);
			}
			// Packs record number and offset: an entry at offset 200 in the second record gets
			// 1*65536+200 = 65736.
			reference.D((list.Count - 1) * 65536 + record.g());
			record.a(entry);
		}
		return list;
	}

	private static xXa BuildReferenceIndex(List<UWa> references, Encoding encoding, int recordCount)
	{
		return xXa.f<UWa>(references, encoding, recordCount, new SWa());
	}

	private static xXa BuildEntryIndex(List<cXa> entries, Encoding encoding, int recordCount)
	{
		// Passes 0 as the record count, unlike the navigation and reference indexes.
		return xXa.f<cXa>(entries, encoding, recordCount, new bXa());
	}
}
