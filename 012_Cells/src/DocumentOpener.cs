/*
 * Loads a packaged workbook into a Workbook. The constructor sets up a Document2 and fresh lookup
 * tables, and Run then takes the package through fixed steps: format and encryption info, the
 * command part, prefixed entry copying, the backup part, two content passes around the worksheet
 * read, and a final fix-up of names and sheets. A FormulaException from any step is recorded in
 * the workbook settings rather than rethrown, and the package is released in every case.
 */
using System;
using System.Collections;
using Aspose.Cells.GridDesktop;
using System.IO;
using System.Security.Permissions;
using System.Windows.Forms;

internal sealed class DocumentOpener
{
	[Tracked]
	private Workbook workbook;

	[Tracked]
	private Package package;

	private Document2 document;

	internal bool isEncrypted;

	internal DocumentOpener(Workbook target, ControlProperties properties)
	{
		workbook = target;
		document = new Document2(target, properties);
		workbook.apne = new LookupTables2();
		target.GetWorksheets().bcwx();
	}

	internal void Run(Package source)
	{
		package = source;
		document.alxo = source;
		try
		{
			ReadEncryptionInfo();
			ProcessCommandStream();
			document.alxw = FormatConverter.ParseBooleanFlag(workbook.GetStyles().qqx());
			PrefixedEntryCopier copier = new PrefixedEntryCopier(package, workbook);
			copier.CopyMatchingEntries();
			// Content is loaded with flag false before the worksheet part is read and with flag
			// true after it, so each pass sees what the earlier steps left.
			ReadBackup();
			LoadContent(flag: false);
			ReadWorksheets();
			LoadContent(flag: true);
			if (document.alyb != null)
			{
				document.alxf.GetWorksheets().bcvw(document.alyb.avpc.opo());
			}
			FinalizeWorksheets();
			return;
		}
		catch (FormulaException ex)
		{
			workbook.GetSettings().bspu().xfy(ErrorRecord.auvh(ex));
			return;
		}
		finally
		{
			package.bypw();
		}
	}

	private void FinalizeWorksheets()
	{
		foreach (object item in document.alxf.GetWorksheets().bcvx())
		{
			NameEntry current = (NameEntry)item;
			DataBlock data = current.bjdg;
			// Spaces in each name entry's rrj text become underscores, so "My Range" becomes
			// "My_Range".
			data.rrj = current.bjdg.rrj.Replace(' ', '_');
		}
		document.alxf.GetWorksheets().bcvx().btyr = null;
		// When no worksheet was read, bcws is called on the collection before the oqv scan below.
		if (document.alxf.GetWorksheets().Count == 0)
		{
			document.alxf.GetWorksheets().bcws();
		}
		bool flag = false;
		foreach (Worksheet3 sheet in document.alxf.GetWorksheets())
		{
			if (sheet.oqv())
			{
				flag = true;
				break;
			}
		}
		// If no sheet reports oqv true, the last sheet gets oqr(true); with three such sheets,
		// index 2 is chosen.
		if (!flag)
		{
			document.alxf.GetWorksheets()[document.alxf.GetWorksheets().Count - 1].oqr(true);
		}
	}

	private void ReadEncryptionInfo()
	{
		OptionsParser parser = new OptionsParser();
		parser.asti(package);
		document.alxx = parser.asth;
		FlagState state = parser.asti();
		// Only the Xlsx, Xlsm and Xltx kinds overwrite workbook.Format; other kinds leave it
		// unchanged.
		if (state.Kind == DocumentFormat2.Xlsx || state.Kind == DocumentFormat2.Xlsm || state.Kind == DocumentFormat2.Xltx)
		{
			workbook.Format = state.Kind;
		}
		isEncrypted = state.IsCompressed();
		if (state.IsCompressed())
		{
			System.Collections.Hashtable hashtable = parser.astj();
			Package decrypted = DecryptPackage(hashtable);
			package.bypw();
			package = decrypted;
			document.alxo = decrypted;
		}
	}

	private void ProcessCommandStream()
	{
		CommandProcessor processor = new CommandProcessor(document);
		// A result of -1 from bypn means the command part was not found, so nothing is processed.
		if (package.bypn(StringPool.Lookup(-187935025), true) == -1)
		{
			return;
		}
		TokenReader reader = StreamFactory.OpenPart(package, StringPool.Lookup(-187935025), false);
		// When ajig is true, ajhx is called and the stream is not processed; otherwise it is
		// processed and ajhn is called afterwards.
		if (reader.ajig())
		{
			reader.ajhx();
		}
		else
		{
			processor.ProcessStream(reader);
			reader.ajhn();
		}
	}

	private void LoadContent(bool flag)
	{
		ContentLoader loader = new ContentLoader(workbook, document, flag);
		loader.LoadFile(package);
	}

	private void ReadWorksheets()
	{
		WorksheetReader worksheetReader = new WorksheetReader(document);
		MessageHelper.Notify(workbook);
		TokenReader reader = StreamFactory.OpenPart(package, StringPool.Lookup(-187939883), false);
		if (reader != null)
		{
			worksheetReader.ReadDocument(reader);
			reader.ajhn();
		}
	}

	private void ReadBackup()
	{
		// A FormulaException while reading the backup part is recorded and swallowed here, so Run
		// still goes on to the content loads.
		try
		{
			BackupWriter backupWriter = new BackupWriter(document);
			TokenReader reader = StreamFactory.OpenPart(package, StringPool.Lookup(-187935706), false);
			if (reader != null)
			{
				backupWriter.ReadDocument(reader);
				reader.ajhn();
			}
		}
		catch (FormulaException ex)
		{
			workbook.GetSettings().bspu().xfy(ErrorRecord.auvh(ex));
		}
	}

	/// <summary>
	/// Copies every entry into an uncompressed in-memory archive. Entries where abum is true are
	/// skipped, entries with no match in the table are copied as they are, and matched entries are
	/// decrypted with the settings' bsnw value. Three particular parts are decrypted with verify
	/// set to false. The stream is rewound before the new package is opened from it.
	/// </summary>
	private Package DecryptPackage(System.Collections.Hashtable entries)
	{
		System.IO.MemoryStream memoryStream = new System.IO.MemoryStream();
		ArchiveWriter writer = new ArchiveWriter(memoryStream);
		writer.asro(ByteValue2.Always);
		writer.asru(CompressionLevel.None);
		foreach (PackageEntry entry in package)
		{
			if (entry.abum())
			{
				continue;
			}
			writer.assb(entry.abue());
			EncryptedEntry encrypted = (EncryptedEntry)entries[entry.abue()];
			if (encrypted == null)
			{
				Compressor.nqy(package, entry, writer);
			}
			else
			{
				bool verify = true;
				if (entry.abue().Equals(StringPool.Lookup(-187747259)) || entry.abue().Equals(StringPool.Lookup(-187939883)) || entry.abue().Equals(StringPool.Lookup(-187935706)))
				{
					verify = false;
				}
				byte[] array = encrypted.Decrypt(workbook.GetSettings().bsnw(), verify);
				writer.Write(array, 0, array.Length);
			}
			writer.assf();
		}
		writer.asse();
		memoryStream.Position = 0L;
		return Package.bypn(memoryStream);
	}
}
