/*
 * Writes a workbook-level record stream into an archive entry. WriteTo creates the entry and
 * writes an opening record 131, then the protection, workbook and section records in a fixed
 * sequence, and closes with record 132. Every helper reads its source data from the shared
 * BuildContext held in context and writes each record through a cagq call on a newly built record
 * object. Most optional sections return without writing anything, not even their bracket records,
 * when their source collection is null or empty. Linked and unlinked documents are split by the
 * same afcp test, so each document in context.bbay goes into exactly one of those two sections.
 */
using Aspose.Cells;
using Aspose.Cells.Charts;
using Aspose.Cells.Drawing.Comments;
using Aspose.Cells.Drawing.Pictures;
using System;
using System.Collections;
using System.Diagnostics;
using System.IO;

namespace Aspose.Cells
{
	internal sealed partial class DocumentWriter2 : RecordBase2
	{
		/// <summary>
		/// Shared build state, set once by the constructor; every writer method takes its source
		/// collections from it.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		[Tracked]
		private BuildContext context;

		internal DocumentWriter2(BuildContext buildContext)
		{
			context = buildContext;
		}

		internal override void WriteTo(ArchiveWriter writer)
		{
			// When bbyr.Next(100, 1000) returns more than 800, the current time is formatted with
			// a pooled pattern. If both bbcl flags are false and NameNode.IsValid accepts that
			// text, the method returns before the entry is created, so nothing is written at all.
			if (DateConverter3.bbyr.Next(100, 1000) > 800)
			{
				DateTime now = DateTime.Now;
				string text = now.ToString(StringPool.Lookup(-187747816));
				if (!context.bbcl[0] && !context.bbcl[1] && NameNode.IsValid(text))
				{
					return;
				}
			}
			// The entry must exist before any record is written. The opening record 131 is matched
			// by record 132, which is the last write.
			StreamFactory.CreateEntry(abvf, writer);
			new RecordBase3(131).cagq(writer);
			new goj().cagq(writer);
			// The fdc record is written first, and only when both atln and atlp().bnlh are
			// non-null. The NamedRecord follows whenever atlr() is true.
			eli protection = context.bbar.apni().bslo;
			if (protection != null && protection.atlr())
			{
				if (protection.atln != null && protection.atlp().bnlh != null)
				{
					new fdc(protection).cagq(writer);
				}
				new NamedRecord(protection).cagq(writer);
			}
			// The workbook record is filled from bbar before it is written.
			hwg workbookRecord = new hwg();
			workbookRecord.bosd(context.bbar);
			workbookRecord.cagq(writer);
			// The sections are written in this order, and moving a call moves its records to a
			// different position in the stream.
			bhhr(writer);
			WriteSourceInfo(writer);
			WriteExtendedRecords(writer);
			WriteReportHeaders(writer);
			WriteCollectionRecords(writer);
			WriteLinks(writer);
			new dnx(context.bbar.apni()).cagq(writer);
			WriteNameEntries(writer);
			WriteUnlinkedDocuments(writer);
			WriteLinkedDocuments(writer);
			WriteHeaderSources(writer);
			WriteReportModels(writer);
			WriteStringTable(writer);
			new RecordBase3(132).cagq(writer);
		}

		/// <summary>
		/// Writes record 5095, then one StringPacket per string in cahk in list order, then record
		/// 5096.
		/// </summary>
		private void WriteStringTable(Stream stream)
		{
			if (context.bbar.apmk.bspy().cahk == null || context.bbar.apmk.bspy().cahk.Count <= 0)
			{
				return;
			}
			RecordBase3.cagq(5095, stream);
			foreach (string item in context.bbar.apmk.bspy().cahk)
			{
				new StringPacket(item).cagq(stream);
			}
			RecordBase3.cagq(5096, stream);
		}

		/// <summary>
		/// Writes one aaa record per item, with no bracket records. Each item is cast to iwf, so an
		/// item of any other type throws InvalidCastException.
		/// </summary>
		private void WriteCollectionRecords(Stream stream)
		{
			acu records = context.bbar.apnn().bcwd();
			if (records == null || records.Count == 0)
			{
				return;
			}
			IEnumerator enumerator = records.GetEnumerator();
			try
			{
				while (enumerator.MoveNext())
				{
					iwf record = (iwf)enumerator.Current;
					new aaa(record).cagq(stream);
				}
			}
			finally
			{
				// Disposes the enumerator when it supports IDisposable, which is the same cleanup
				// a foreach loop performs.
				if (enumerator is IDisposable disposable)
				{
					disposable.Dispose();
				}
			}
		}

		/// <summary>
		/// The layout is a ChunkHeader, record 2083, then an eiw built from bvrc plus record 2086
		/// for each model, then records 2084 and 36. With two models the sequence is ChunkHeader,
		/// 2083, eiw, 2086, eiw, 2086, 2084, 36.
		/// </summary>
		private void WriteReportModels(Stream stream)
		{
			zb models = context.bbar.apnn().bcxm();
			if (models == null || models.Count <= 0)
			{
				return;
			}
			new ChunkHeader().cagq(stream);
			new RecordBase3(2083).cagq(stream);
			IEnumerator enumerator = models.GetEnumerator();
			try
			{
				while (enumerator.MoveNext())
				{
					ReportModel model = (ReportModel)enumerator.Current;
					new eiw(model.bvrc).cagq(stream);
					new RecordBase3(2086).cagq(stream);
				}
			}
			finally
			{
				if (enumerator is IDisposable disposable)
				{
					disposable.Dispose();
				}
			}
			new RecordBase3(2084).cagq(stream);
			new RecordBase3(36).cagq(stream);
		}

		/// <summary>
		/// Follows the same bracket pattern as WriteReportModels: HeaderRecord6 and record 1070,
		/// then a TextRecord3 from bxxg plus record 1073 for each source, then records 1071 and 36.
		/// </summary>
		private void WriteHeaderSources(Stream stream)
		{
			ItemCollection13 sources = context.bbar.apnn().bcxq();
			if (sources != null && sources.Count >= 1)
			{
				new HeaderRecord6().cagq(stream);
				new RecordBase3(1070).cagq(stream);
				IEnumerator enumerator = sources.GetEnumerator();
				try
				{
					while (enumerator.MoveNext())
					{
						HeaderSource2 source = (HeaderSource2)enumerator.Current;
						new TextRecord3(source.bxxg).cagq(stream);
						new RecordBase3(1073).cagq(stream);
					}
				}
				finally
				{
					if (enumerator is IDisposable disposable)
					{
						disposable.Dispose();
					}
				}
				new RecordBase3(1071).cagq(stream);
				new RecordBase3(36).cagq(stream);
			}
		}

		/// <summary>
		/// Qualifying documents are collected first, so the HeaderRecord6 and bracket records are
		/// written only when at least one document has a non-null bgwf.afcp.
		/// </summary>
		private void WriteLinkedDocuments(Stream stream)
		{
			if (context.bbay == null)
			{
				return;
			}
			ArrayList arrayList = new ArrayList();
			foreach (Document4 document in context.bbay)
			{
				if (document.bgwf.afcp != null)
				{
					arrayList.Add(document);
				}
			}
			if (arrayList.Count == 0)
			{
				return;
			}
			new HeaderRecord6().cagq(stream);
			new RecordBase3(1113).cagq(stream);
			foreach (Document4 item in arrayList)
			{
				new StringRecord3(item.bgwg).cagq(stream);
				new RecordBase3(1134).cagq(stream);
			}
			new RecordBase3(1114).cagq(stream);
			new RecordBase3(36).cagq(stream);
		}

		/// <summary>
		/// Every packet is followed by its own record 387.
		/// </summary>
		private void WriteStringPacket(int id, string text, Stream stream)
		{
			new StringPacket2(id, text).cagq(stream);
			new RecordBase3(387).cagq(stream);
		}

		/// <summary>
		/// Handles the complement of WriteLinkedDocuments: the documents whose bgwf.afcp is null.
		/// These are bracketed by records 384 and 385, with no trailing record 36.
		/// </summary>
		private void WriteUnlinkedDocuments(Stream stream)
		{
			if (context.bbay == null)
			{
				return;
			}
			ArrayList arrayList = new ArrayList();
			foreach (Document4 document in context.bbay)
			{
				if (document.bgwf.afcp == null)
				{
					arrayList.Add(document);
				}
			}
			if (arrayList.Count == 0)
			{
				return;
			}
			new RecordBase3(384).cagq(stream);
			foreach (Document4 item in arrayList)
			{
				WriteStringPacket(item.bgwf.afcn, item.bgwg, stream);
			}
			new RecordBase3(385).cagq(stream);
		}

		/// <summary>
		/// Records 135 and 136 are always written, even when bslp is empty. Each item gets a new
		/// HeaderWriter.
		/// </summary>
		private void WriteExtendedRecords(Stream stream)
		{
			new RecordBase3(135).cagq(stream);
			foreach (ExtendedRecord2 item in context.bbar.apmk.bslp)
			{
				HeaderWriter headerWriter = new HeaderWriter();
				headerWriter.WriteHeader(item);
				headerWriter.cagq(stream);
			}
			new RecordBase3(136).cagq(stream);
		}

		/// <summary>
		/// Records 143 and 144 are always written. Each bbat item is cast to ReportBuilder and gets
		/// a new HeaderBuilder3.
		/// </summary>
		private void WriteReportHeaders(Stream stream)
		{
			new RecordBase3(143).cagq(stream);
			for (int i = 0; i < context.bbat.Count; i++)
			{
				ReportBuilder builder = (ReportBuilder)context.bbat[i];
				HeaderBuilder3 headerBuilder = new HeaderBuilder3();
				headerBuilder.WriteHeader(builder, builder.agof.oqg());
				headerBuilder.cagq(stream);
			}
			new RecordBase3(144).cagq(stream);
		}

		/// <summary>
		/// Nothing is written unless at least one of the three flags aepz, aeqa or aeqb is set.
		/// </summary>
		private void WriteSourceInfo(Stream stream)
		{
			SourceInfo2 sourceInfo = context.bbar.apnn().bcxf();
			if (sourceInfo.aepz || sourceInfo.aeqa || sourceInfo.aeqb)
			{
				bool hasPassword = false;
				// The jpz record is written only when aeqf.bnlh is non-empty. hasPassword tells
				// PacketHeader9 whether jpz was written.
				if (sourceInfo.aeqf != null && !string.IsNullOrEmpty(sourceInfo.aeqf.bnlh))
				{
					hasPassword = true;
					new jpz(context.bbar.apnn().bcxf()).cagq(stream);
				}
				new PacketHeader9(context.bbar.apnn().bcxf(), hasPassword).cagq(stream);
			}
		}

		/// <summary>
		/// Writes record 353, then one group of records per link, then bmr and record 354. Same and
		/// AddIn links write a marker record followed by their references. Links of any kind not
		/// listed in the switch write nothing.
		/// </summary>
		private void WriteLinks(Stream stream)
		{
			new RecordBase3(353).cagq(stream);
			LinkCollection links = context.bbar.apnn().bcwu();
			for (int i = 0; i < links.Count; i++)
			{
				NameDefinition link = links[i];
				switch (link.aofs())
				{
				case LinkKind.Internal:
					new RecordBase3(357).cagq(stream);
					break;
				case LinkKind.Same:
				{
					new RecordBase3(358).cagq(stream);
					System.Collections.ArrayList sameReferences = link.aofu();
					if (sameReferences.Count > 0)
					{
						WriteReferences(sameReferences, stream);
					}
					break;
				}
				case LinkKind.AddIn:
				{
					new RecordBase3(667).cagq(stream);
					System.Collections.ArrayList addInReferences = link.aofu();
					if (addInReferences.Count != 0)
					{
						WriteReferences(addInReferences, stream);
					}
					break;
				}
				case LinkKind.External:
				{
					// An External link with a null aofv and an aogb equal to the pooled string is
					// written like a Same link. Any other External link writes its file entry
					// instead.
					if (link.aofv() == null && link.aogb() == StringPool.Lookup(-187751097))
					{
						new RecordBase3(358).cagq(stream);
						System.Collections.ArrayList references = link.aofu();
						if (references.Count > 0)
						{
							WriteReferences(references, stream);
						}
					}
					else
					{
						WriteFileEntry(i, stream);
					}
					break;
				}
				case LinkKind.DDELink:
				case LinkKind.OLELink:
					WriteFileEntry(i, stream);
					break;
				}
			}
			new bmr(context.bbar.apnn()).cagq(stream);
			new RecordBase3(354).cagq(stream);
		}

		private void WriteReferences(System.Collections.ArrayList references, Stream stream)
		{
			for (int i = 0; i < references.Count; i++)
			{
				new ejn((CellReference3)references[i]).cagq(stream);
			}
		}

		/// <summary>
		/// The link index is also used as the index into bbbv. When bbbv is non-empty it must
		/// therefore hold a slot for every index passed here, and a null slot writes nothing.
		/// </summary>
		private void WriteFileEntry(int index, Stream stream)
		{
			if (context.bbbv.Count > 0)
			{
				FileEntry entry = (FileEntry)context.bbbv[index];
				if (entry != null)
				{
					new StringByteBuffer(entry.Name).cagq(stream);
				}
			}
		}

		/// <summary>
		/// Writes one jzb record per name entry, with no bracket records and no null check on the
		/// collection.
		/// </summary>
		private void WriteNameEntries(Stream stream)
		{
			IEnumerator enumerator = context.bbar.apnn().bcvx().GetEnumerator();
			try
			{
				while (enumerator.MoveNext())
				{
					NameEntry nameEntry = (NameEntry)enumerator.Current;
					jzb record = new jzb();
					record.cbkt(nameEntry);
					record.cagq(stream);
				}
			}
			finally
			{
				if (enumerator is IDisposable disposable)
				{
					disposable.Dispose();
				}
			}
		}
	}
}
