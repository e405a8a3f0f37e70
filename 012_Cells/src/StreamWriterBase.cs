/*
 * Saves a workbook as an archive of named parts written to a stream. SaveOutput is the entry
 * point: it may buffer a non-seekable stream in memory, then either hands the whole job to
 * DirectWorkbookWriter when passThrough is set, or runs InitializeWriter and then WriteContent.
 * WriteContent writes the sorted prepared parts, parts copied from the source package, the
 * spreadsheet content and finally the file-sharing stream. InitializeWriter sets writer,
 * metadataStore and entries, which every later step uses, so the call order matters; Dispose drops
 * them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

internal abstract class StreamWriterBase : WriterBase, IDisposable
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	[Tracked]
	internal Workbook context;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	[Tracked]
	internal Stream outputStream;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal ArchiveWriter writer;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal BuildContext metadataStore;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal bool preserveTokens;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	[Tracked]
	internal Package entries;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	[Tracked]
	internal SaveOptions options;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal bool passThrough;

	[Toggle(true)]
	public abstract void WriteTo(Stream output);

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal DocumentFormat2 currentPhase = DocumentFormat2.Xlsx;

	internal StreamWriterBase(Workbook workbook, SaveOptions saveOptions)
	{
		context = workbook;
		// True only when encryption settings exist, are enabled and the provider's flags equal
		// RecordFlags.External; it selects the DirectWorkbookWriter path and is also passed to
		// BuildContext.
		passThrough = context.GetSettings().Encryption != null && context.GetSettings().Encryption.IsEnabled && context.GetSettings().Encryption.GetProvider().GetFlags() == RecordFlags.External;
	}

	internal static void WriteBytes(ArchiveWriter archive, string partName, byte[] data, int offset, int count)
	{
		// Adds one entry stamped with the current local time, writes count bytes starting at
		// offset, and flushes.
		archive.PutNextEntry(partName).SetLastModified(DateTime.Now);
		archive.Write(data, offset, count);
		archive.Flush();
	}

	public void Close()
	{
		Dispose();
	}

	/// <summary>
	/// Disposes metadataStore and clears the references the save steps use; Close does the same.
	/// </summary>
	public void Dispose()
	{
		if (metadataStore != null)
		{
			metadataStore.Dispose();
		}
		metadataStore = null;
		writer = null;
		options = null;
		outputStream = null;
		context = null;
		entries = null;
		GC.SuppressFinalize(this);
	}

	internal void SaveOutput(Stream output)
	{
		Stream original = output;
		// Output is buffered in a MemoryStream only for a non-seekable stream whose options are
		// ExportSettings with arup() true; both paths below copy the buffer from position 0 into
		// the caller's stream and then close it.
		if (!output.CanSeek)
		{
			ExportSettings exportSettings = options as ExportSettings;
			if (exportSettings != null && exportSettings.arup())
			{
				output = new MemoryStream();
			}
		}
		outputStream = output;
		if (passThrough)
		{
			DirectWorkbookWriter directWriter = new DirectWorkbookWriter(this);
			directWriter.Write();
			if (output != original)
			{
				output.Seek(0L, SeekOrigin.Begin);
				StreamHelper.CopyStreamTo(output, original);
				output.Close();
			}
			return;
		}
		// InitializeWriter runs before the try, so if it throws, the finally block does not reset
		// the tracker or the caches.
		InitializeWriter();
		try
		{
			context.Tracker.SetState(HandleToken.All, ParseMode2.Saving);
			WriteContent();
			// A linked source that reports no entries is detached from the workbook after writing.
			if (context.ExternalLinks != null && context.ExternalLinks.Source != null && !context.ExternalLinks.Source.HasEntries(null))
			{
				context.ExternalLinks.Source = null;
			}
			if (output != original)
			{
				output.Seek(0L, SeekOrigin.Begin);
				StreamHelper.CopyStreamTo(output, original);
				output.Close();
			}
		}
		finally
		{
			// Runs even when writing fails: calls SetState with true after the Saving state set
			// above, clears the cache when Properties exists, and releases the style cache
			// prepared in InitializeWriter.
			context.Tracker.SetState(HandleToken.All, true);
			if (metadataStore.Properties != null)
			{
				metadataStore.Cache.Clear();
			}
			context.GetWorksheets().GetStyleCache().Release();
		}
	}

	internal void WriteStream(Stream output)
	{
		if (context.FileSharing != null && context.FileSharing.GetCount() > 0)
		{
			// Runs only when the workbook has file-sharing entries; setting Position rewinds to
			// the start and throws on a stream that cannot seek.
			output.Position = 0L;
			EntryList7 sharing = context.FileSharing;
			bool keepHistory = context.GetSettings().IsShared && context.KeepSharedHistory;
			PackageWriter3 packageWriter = new PackageWriter3(sharing, keepHistory);
			packageWriter.Write(output);
		}
	}

	private void WriteContent()
	{
		SortAndWrite(writer, metadataStore.Parts);
		WriteMetadataTables();
		WriteSpreadsheet();
		// Finish comes before WriteStream, so the archive is complete before the sharing package
		// is written from position 0.
		writer.Finish();
		WriteStream(outputStream);
	}

	private void WriteSpreadsheet()
	{
		SpreadsheetWriter spreadsheetWriter = new SpreadsheetWriter(metadataStore, writer);
		spreadsheetWriter.Write();
	}

	internal static void SortAndWrite(ArchiveWriter archive, List<ContentBase> parts)
	{
		// Sorts the caller's list in place using ContentBase's own ordering, so the archive order
		// does not depend on the order the parts were added.
		parts.Sort();
		for (int i = 0; i < parts.Count; i++)
		{
			parts[i].WriteTo(archive);
		}
	}

	internal virtual void InitializeWriter()
	{
		Workbook3 worksheets = context.GetWorksheets();
		worksheets.GetStyleCache().Prepare();
		MessageHelper.Publish(context.GetWorksheets());
		if (context.ExternalLinks != null)
		{
			if (context.ExternalLinks.Source != null)
			{
				// entries stays null when there is no linked source, and WriteMetadataTables then
				// copies nothing.
				entries = context.ExternalLinks.Source.Package;
			}
		}
		metadataStore = new BuildContext(context, entries, preserveTokens, currentPhase, options, passThrough);
		if (metadataStore.Properties != null)
		{
			worksheets.Register((CellFormatTable2)new CoreProperties(metadataStore.Properties));
			worksheets.Register((IItemStore)new NameTable(metadataStore.Properties));
		}
		// A normal save with no sheets fails here, before any archive entry exists.
		if (!passThrough && metadataStore.Sheets.Count == 0)
		{
			throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-187923749));
		}
		writer = new ArchiveWriter(outputStream);
	}

	internal virtual void WriteMetadataTables()
	{
		if (entries == null)
		{
			return;
		}
		// Each name acts as a prefix: every source entry whose name starts with it is copied under
		// its own name.
		TryWriteEntry(StringPool.Lookup(-187923084));
		TryWriteEntry(StringPool.Lookup(-187910965));
		if (context.IsFlagSet())
		{
			TryWriteEntry(StringPool.Lookup(-187695385));
		}
		TryWriteEntry(StringPool.Lookup(-187923121));
		WriteLinkedRecords();
	}

	private void WriteLinkedRecords()
	{
		if (context.ExternalLinks == null || entries == null || context.ExternalLinks.Records.Count == 0)
		{
			return;
		}
		ArrayList records = context.ExternalLinks.Records;
		for (int i = 0; i < records.Count; i++)
		{
			ParsedRecord record = (ParsedRecord)records[i];
			// Records whose Location starts with this prefix are skipped; each of the others is
			// copied from Description to Location, and then its converted names go to
			// WriteLinkedEntry.
			if (!record.Location.StartsWith(StringPool.Lookup(-187923110)))
			{
				TryWriteEntryAs(record.Description, record.Location);
				string text = ColorCodec.AlignmentToText(record.Description);
				string type = ColorCodec.AlignmentToText(record.Location);
				WriteLinkedEntry(text, type);
			}
		}
	}

	internal bool TryWriteEntry(string pName)
	{
		return TryWriteMatching(entries, writer, pName, pName, true);
	}

	internal bool TryWriteEntryAs(string srcPartName, string destPartName)
	{
		return TryWriteMatching(entries, writer, srcPartName, destPartName, false);
	}

	/// <summary>
	/// With matchPrefix, copies every entry that starts with sourceName under its own name and
	/// returns false after the loop; otherwise copies only the first entry named exactly sourceName
	/// to targetName and returns true, or false if none matches. Directory entries get an archive
	/// entry with no data.
	/// </summary>
	internal static bool TryWriteMatching(Package package, ArchiveWriter archive, string sourceName, string targetName, bool matchPrefix)
	{
		IEnumerator enumerator = package.GetEnumerator();
		while (enumerator.MoveNext())
		{
			PackageEntry entry = (PackageEntry)enumerator.Current;
			if (matchPrefix)
			{
				if (!entry.GetName().StartsWith(sourceName))
				{
					continue;
				}
				targetName = entry.GetName();
			}
			else if (!(entry.GetName() == sourceName))
			{
				continue;
			}
			archive.PutNextEntry(targetName).SetLastModified(DateTime.Now);
			if (!entry.IsDirectory())
			{
				Compressor.CopyEntry(package, entry, archive);
			}
			archive.Flush();
			if (!matchPrefix)
			{
				return true;
			}
		}
		return false;
	}

	internal void WriteLinkedEntry(string sourceName, string targetName)
	{
		// Does nothing when the source part is missing; the reader is closed even if reading
		// fails, and the records read are added to the workbook's links before they are written to
		// the target part.
		if (entries.IndexOf(sourceName, true) == -1)
		{
			return;
		}
		TokenReader reader = StreamFactory.OpenPart(entries, sourceName, true);
		ArrayList list;
		try
		{
			list = EntryCollection8.ReadEntryList(reader);
		}
		finally
		{
			reader.Close();
		}
		context.ExternalLinks.AddRecords(list);
		MarkupWriter markupWriter = StreamFactory.CreatePartWriter(targetName, writer, true);
		ElementHelper.WriteRecords(markupWriter, list);
		markupWriter.Close();
	}
}
