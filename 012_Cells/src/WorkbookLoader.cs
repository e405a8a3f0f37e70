/*
 * Loads a Workbook from a named stream by working out its document format and handing the stream
 * to the matching reader. Load makes the stream seekable and rewound, and DetectFormat tries, in
 * turn, header bytes, explicit options, content sniffing, the file extension and the separator
 * character. A switch then dispatches to text import, compound-file, package or other readers.
 * InitializeWorkbook resets the workbook's format, settings and palette before a reader runs.
 * Compound files are probed entry by entry and may recurse into Load, while older record streams
 * are converted through an in-memory package. The settingsLoaded flag decides whether Load applies
 * default settings at the end.
 */
using System;
using System.IO;

internal sealed class WorkbookLoader
{
	private string fileName;

	private Stream stream;

	private DocumentFormat2 format;

	/// <summary>
	/// LoadLegacyBiff points this at a temporary workbook while reading and then restores it.
	/// </summary>
	[Tracked]
	private Workbook workbook;

	private ControlProperties options;

	/// <summary>
	/// Set by readers that load settings themselves, and by LoadEncrypted. While it is false, Load
	/// calls bsmy(null) after any dispatch that does not return early.
	/// </summary>
	private bool settingsLoaded;

	/// <summary>
	/// -1 means no override. DetectFormat stores 59 (';') here, and ImportText uses it only for
	/// CSV.
	/// </summary>
	private int separator;

	internal WorkbookLoader(Workbook a)
	{
		separator = -1;
		workbook = a;
	}

	internal void Load(string a, Stream b, ControlProperties e)
	{
		fileName = a;
		// Non-seekable input is buffered because format detection reads ahead and seeks back.
		stream = ((!b.CanSeek) ? StreamHelper.BufferStream(b) : b);
		workbook.SetSourcePath(a);
		options = ((e != null) ? e : new ControlProperties());
		PrepareStream();
		DetectFormat();
		// Streams under 8 bytes are too short for the header checks. Empty ones get an empty
		// workbook with no sheets added (Xlsx when nothing was detected). The text-like formats
		// listed below continue to normal dispatch. Anything else gets an empty workbook plus an
		// InvalidData error record.
		if (stream.Length < 8)
		{
			if (stream.Length == 0L)
			{
				InitializeWorkbook((format == DocumentFormat2.Unknown) ? DocumentFormat2.Xlsx : format, false);
				return;
			}
			switch (format)
			{
			default:
				InitializeWorkbook(format, false);
				workbook.GetSettings().bsle.GetProvider().xfy(new ErrorRecord(ErrorKind2.InvalidData, StringPool.Lookup(-187747607)));
				return;
			case DocumentFormat2.Csv:
			case DocumentFormat2.TabDelimited:
			case DocumentFormat2.Pdf:
			case DocumentFormat2.Json:
			case DocumentFormat2.Dbf:
			case DocumentFormat2.Markdown:
			case DocumentFormat2.Sql:
			case DocumentFormat2.Xps:
			case DocumentFormat2.Epub:
			case DocumentFormat2.MHtml:
				break;
			}
		}
		// Cases that return skip the final settings and defaults step; cases that break reach it.
		switch (format)
		{
		case DocumentFormat2.Excel97To2003:
			LoadCompoundFile();
			break;
		case DocumentFormat2.Csv:
		case DocumentFormat2.TabDelimited:
			ImportText(format);
			break;
		case DocumentFormat2.Xlsx:
		case DocumentFormat2.Xlsm:
		case DocumentFormat2.Xltx:
		case DocumentFormat2.Xltm:
		case DocumentFormat2.Xlam:
		case DocumentFormat2.Ods:
		case DocumentFormat2.Xlsb:
		case DocumentFormat2.Ots:
		case DocumentFormat2.Et:
		case DocumentFormat2.Sxc:
		case DocumentFormat2.Numbers:
		case DocumentFormat2.StrictOoxml:
			LoadPackage(stream);
			break;
		case DocumentFormat2.ZipArchive:
			InitializeWorkbook(format, true);
			WorkbookWriter workbookWriter = new WorkbookWriter(workbook, options);
			workbookWriter.Load(stream);
			break;
		case DocumentFormat2.Html:
		case DocumentFormat2.Xhtml:
			InitializeWorkbook(format, true);
			XlsxReader xlsxReader = new XlsxReader(workbook, options);
			xlsxReader.apxd(stream);
			break;
		case DocumentFormat2.Xml:
			InitializeWorkbook(DocumentFormat2.Xml, true);
			ContentLoader3 contentLoader = new ContentLoader3(workbook, options);
			contentLoader.bvlg(stream);
			break;
		case DocumentFormat2.SpreadsheetML:
			InitializeWorkbook(DocumentFormat2.SpreadsheetML, true);
			SpreadsheetImporter spreadsheetImporter = new SpreadsheetImporter();
			spreadsheetImporter.Import(stream, workbook, options);
			break;
		case DocumentFormat2.Sylk:
			InitializeWorkbook(DocumentFormat2.Xlsx, false);
			HtmlReader htmlReader = new HtmlReader(workbook);
			htmlReader.zew(b, e);
			break;
		case DocumentFormat2.Fods:
			InitializeWorkbook(DocumentFormat2.Fods, true);
			TextReader2 textReader = new TextReader2(workbook, options);
			textReader.anto(stream);
			break;
		case DocumentFormat2.Excel95:
			InitializeWorkbook(DocumentFormat2.Excel95, true);
			RecordReaderBase recordReader = new RecordReaderBase(workbook, options, 5);
			recordReader.lzx(stream);
			recordReader.axwx();
			return;
		case DocumentFormat2.Dif:
		case DocumentFormat2.FlatOpc:
		case DocumentFormat2.Json:
		case DocumentFormat2.Dbf:
		case DocumentFormat2.Markdown:
		case DocumentFormat2.Sql:
		case DocumentFormat2.Xps:
		case DocumentFormat2.Epub:
			InitializeWorkbook(DocumentFormat2.Xlsx, false);
			FlatOpcReader flatOpcReader = new FlatOpcReader(workbook);
			flatOpcReader.bugc(a, b, e, format);
			return;
		case DocumentFormat2.MHtml:
			InitializeWorkbook(DocumentFormat2.Xlsx, false);
			NestedLoader nestedLoader = new NestedLoader(workbook);
			nestedLoader.bwdy(a, b, e);
			return;
		case DocumentFormat2.Excel4:
		case DocumentFormat2.Excel3:
		case DocumentFormat2.Excel2:
			LoadLegacyBiff(stream, format);
			return;
		default:
			throw new FormulaException(ErrorKind.FileFormat, StringPool.Lookup(-187747633));
		}
		// Default settings are applied only when no reader has loaded its own.
		if (!settingsLoaded)
		{
			workbook.GetSettings().bsmy(null);
		}
		CellFormatTable2 cells = workbook.GetWorksheets().bcxe();
		// A persisted format table with fewer than 15 entries is filled with defaults.
		if (cells.EntryCount() < 15 && cells.IsPersisted())
		{
			((DefinedNameCollection2)cells).InitializeDefaults();
		}
	}

	private void ImportText(DocumentFormat2 a)
	{
		InitializeWorkbook(a, true);
		TextOptions txtLoadOptions = null;
		// Caller-supplied TextOptions are used as given. When bwew is false, their bwfc() value is
		// also pushed into the workbook settings.
		if (options is TextOptions txtLoadOptions2)
		{
			txtLoadOptions = txtLoadOptions2;
			if (!txtLoadOptions.bwew)
			{
				workbook.GetSettings().bsmv(txtLoadOptions.bwfc());
			}
		}
		else
		{
			// Otherwise options are built here: a tab separator for non-CSV text, or the separator
			// DetectFormat stored when CSV has one.
			txtLoadOptions = new TextOptions();
			if (a != DocumentFormat2.Csv)
			{
				txtLoadOptions.yam('\t');
			}
			else if (separator != -1)
			{
				txtLoadOptions.yam((char)separator);
			}
			if (!workbook.GetSettings().bslk)
			{
				txtLoadOptions.bwfc(workbook.GetSettings().bsnv());
			}
		}
		StreamReader reader;
		// bwew decides whether bwfc() is passed as the StreamReader's second argument.
		if (txtLoadOptions.bwew)
		{
			reader = new StreamReader(stream);
		}
		else
		{
			reader = new StreamReader(stream, txtLoadOptions.bwfc());
		}
		// Text always goes into the first worksheet, starting at row 0, column 0.
		CsvCellImporter.ImportStream(reader, workbook.GetWorksheets()[0].opj(), 0, 0, txtLoadOptions);
	}

	private void LoadCompoundFile()
	{
		Archive archive = null;
		// Each failure below reports a Corrupted record when an error provider exists and throws
		// when there is none. The unreadable-archive and null-directory cases then leave an empty
		// workbook.
		try
		{
			archive = new Archive(stream);
		}
		catch (FormulaException)
		{
			if (options.GetProvider() != null)
			{
				ErrorRecord record = new ErrorRecord(ErrorKind2.Corrupted, StringPool.Lookup(-187747682));
				options.GetProvider().xfy(record);
			}
			else
			{
				throw new FormulaException(ErrorKind.IO, StringPool.Lookup(-187747682));
			}
			InitializeWorkbook(DocumentFormat2.Excel97To2003, false);
			return;
		}
		// When zux is set, the problem is reported but loading carries on.
		if (archive.zux)
		{
			if (options.GetProvider() != null)
			{
				ErrorRecord record = new ErrorRecord(ErrorKind2.Corrupted, StringPool.Lookup(-187747682));
				options.GetProvider().xfy(record);
			}
			else
			{
				throw new FormulaException(ErrorKind.IO, StringPool.Lookup(-187747682));
			}
		}
		// Directory entries are probed in a fixed order, and the first one present decides the
		// path; later names are not checked.
		if (archive.zvl() == null)
		{
			if (options.GetProvider() != null)
			{
				ErrorRecord record = new ErrorRecord(ErrorKind2.Corrupted, StringPool.Lookup(-187747682));
				options.GetProvider().xfy(record);
			}
			else
			{
				throw new FormulaException(ErrorKind.IO, StringPool.Lookup(-187747682));
			}
			InitializeWorkbook(DocumentFormat2.Excel97To2003, false);
		}
		else if (archive.zvl().bwkt(StringPool.Lookup(-187746954)) != null)
		{
			LoadEncrypted(archive);
		}
		else if (archive.zvl().bwkt(StringPool.Lookup(-187746995)) != null)
		{
			LoadBiff8(archive, StringPool.Lookup(-187746995));
		}
		else if (archive.zvl().bwkt(StringPool.Lookup(-187746990)) != null)
		{
			LoadBiff8(archive, StringPool.Lookup(-187746990));
		}
		else if (archive.zvl().bwkt(StringPool.Lookup(-187747037)) != null)
		{
			LoadBookStream(archive, StringPool.Lookup(-187747037));
		}
		else if (archive.zvl().bwkt(StringPool.Lookup(-187747020)) != null)
		{
			throw new FormulaException(ErrorKind.FileFormat, StringPool.Lookup(-187747071));
		}
		else if (archive.zvl().bwkt(StringPool.Lookup(-187746842)) != null)
		{
			throw new FormulaException(ErrorKind.FileFormat, StringPool.Lookup(-187746824));
		}
		else if (archive.zvl().bwkt(StringPool.Lookup(-187746853)) != null)
		{
			// This entry's stream goes back through Load, so its format is detected from scratch.
			Load(fileName, (Stream)archive.zvl().bwkt(StringPool.Lookup(-187746853)), options);
		}
		else if (archive.zvl().bwkt(StringPool.Lookup(-187746903)) != null)
		{
			throw new FormulaException(ErrorKind.Permission, StringPool.Lookup(-187746938));
		}
		else
		{
			throw new FormulaException(ErrorKind.FileFormat, StringPool.Lookup(-187747633));
		}
	}

	private void LoadLegacyBiff(Stream a, DocumentFormat2 b)
	{
		// Older record streams are read into a temporary workbook, saved as Xlsx to memory and
		// loaded into the real workbook through LoadPackage. The field must point at the temporary
		// workbook while InitializeWorkbook and the reader run, and be restored before
		// LoadPackage.
		Workbook converted = new Workbook();
		Workbook original = workbook;
		workbook = converted;
		InitializeWorkbook(b, true);
		BiffRecordReader2 reader = null;
		switch (b)
		{
		case DocumentFormat2.Excel4:
			reader = new BiffRecordReader2(workbook, options, 4);
			break;
		case DocumentFormat2.Excel3:
			reader = new FrameHeaderDecoder(workbook, options, 3);
			break;
		case DocumentFormat2.Excel2:
			reader = new jb(workbook, options, 2);
			break;
		}
		if (reader != null)
		{
			reader.ReadStream(a);
			reader.axwx();
			MemoryStream memoryStream = new MemoryStream();
			try
			{
				workbook.SaveToStream(memoryStream, DocumentFormat.Xlsx);
				memoryStream.Seek(0L, SeekOrigin.Begin);
				workbook = original;
				LoadPackage(memoryStream);
				// If the first sheet still has the pooled default name, it is renamed after the
				// file. The text from PathUtil.avzm is cut at its first '.' and then to 31
				// characters, so "a.b.xls" becomes "a".
				if (!string.IsNullOrEmpty(fileName) && workbook.GetWorksheets()[0].opo() == StringPool.Lookup(-187747210))
				{
					string text = PathUtil.avzm(fileName);
					int num = text.IndexOf('.');
					if (num != -1)
					{
						text = text.Substring(0, num);
					}
					if (text.Length > 31)
					{
						text = text.Substring(0, 31);
					}
					workbook.GetWorksheets()[0].opp(text);
				}
			}
			finally
			{
				((IDisposable)memoryStream)?.Dispose();
			}
		}
	}

	private void LoadBookStream(Archive a, string b)
	{
		Stream bookStream = a.zvl().bwkt(b);
		// Six bytes are read and the stream is moved back six, so whichever reader follows starts
		// at the same position.
		byte[] array = new byte[6];
		bookStream.Read(array, 0, array.Length);
		bookStream.Seek(-6L, SeekOrigin.Current);
		// The first four bytes, read little-endian, select one of three older readers. The
		// six-byte pattern below selects LoadBiff8, and anything else is read by ObjectReader with
		// version 7.
		switch (BitConverter.ToInt32(array, 0))
		{
		case 393737:
			LoadLegacyBiff(bookStream, DocumentFormat2.Excel3);
			return;
		case 262153:
			LoadLegacyBiff(bookStream, DocumentFormat2.Excel2);
			return;
		case 394249:
			LoadLegacyBiff(bookStream, DocumentFormat2.Excel4);
			return;
		}
		if (array[0] == 9 && array[1] == 8 && array[2] == 16 && array[3] == 0 && array[4] == 0 && array[5] == 6)
		{
			LoadBiff8(a, b);
			return;
		}
		// The entry is removed from the archive directory before ObjectReader, which is given the
		// archive, starts reading.
		a.zvl().Remove(b);
		InitializeWorkbook(DocumentFormat2.Excel95, true);
		ObjectReader objectReader = new ObjectReader(workbook, options, 7);
		objectReader.amau = a;
		objectReader.lzx(bookStream);
		BiffRecordReader.ApplyProperties(a, workbook.GetWorksheets());
		objectReader.amed();
		workbook.GetWorksheets().bcvn(null);
		objectReader.axwx();
	}

	private void LoadBiff8(Archive a, string b)
	{
		InitializeWorkbook(DocumentFormat2.Excel97To2003, true);
		// In PropertiesOnly mode only the archive properties are applied; the record stream is not
		// parsed.
		if (options.GetCollection().amsg() == RecordFlags.PropertiesOnly)
		{
			BiffRecordReader.ApplyProperties(a, workbook.GetWorksheets());
			workbook.GetWorksheets().bcvn(a);
			return;
		}
		BiffRecordReader biffReader = new BiffRecordReader(workbook, options, 8);
		biffReader.LoadPart(a, b);
		// The archive is attached to the worksheets only when zux is not set.
		if (!a.zux)
		{
			workbook.GetWorksheets().bcvn(a);
		}
		settingsLoaded = biffReader.amav;
		biffReader.axwx();
	}

	private void LoadEncrypted(Archive a)
	{
		// Set first, so Load never overwrites the decrypted workbook's settings with defaults.
		settingsLoaded = true;
		Stream decrypted = PasswordHelper.btfx(a, options.GetLabel());
		// A null result leaves an empty Xlsx workbook, set up the same way as InitializeWorkbook
		// with addSheets false.
		if (decrypted == null)
		{
			workbook.InitializeFormat(DocumentFormat2.Xlsx);
			workbook.Settings = new CultureData(workbook, options, options.GetState());
			workbook.Palette = new CalcPolicy(true);
			workbook.GetWorksheets().bcwh(65535);
			return;
		}
		LoadPackage(decrypted);
		// The archive is kept on the worksheets only while it still has entries.
		if (a.zvl().Count > 0)
		{
			workbook.GetWorksheets().bctx = a;
		}
	}

	private void PrepareStream()
	{
		workbook.apmm.pta(options.GetParent());
		if (!stream.CanSeek)
		{
			stream = StreamHelper.BufferStream(stream);
		}
		else if (stream.Length == stream.Position)
		{
			// A seekable stream already read to its end is rewound so detection sees the header.
			stream.Seek(0L, SeekOrigin.Begin);
		}
		if (stream.Length == 0L)
		{
			ProgressReporter.bfbe(1L);
		}
		else
		{
			// The progress total is a ceiling division by 20971520. A 50,000,000-byte stream gives
			// (50,000,000 + 20,971,519) / 20,971,520 = 3; an empty stream reports 1.
			ProgressReporter.bfbe((stream.Length + 20971519L) / 20971520L);
			ProgressReporter.bfbe((double)stream.Length);
		}
	}

	private void InitializeWorkbook(DocumentFormat2 a, bool addSheets)
	{
		workbook.InitializeFormat(a);
		workbook.Settings = new CultureData(workbook, options, options.GetState());
		workbook.Palette = new CalcPolicy(true);
		// With addSheets false the call is always bcwh(65535). Otherwise the value depends on the
		// format, and Excel97To2003 makes no call.
		if (!addSheets)
		{
			workbook.GetWorksheets().bcwh(65535);
			return;
		}
		switch (a)
		{
		case DocumentFormat2.Excel95:
		case DocumentFormat2.Excel4:
		case DocumentFormat2.Excel3:
		case DocumentFormat2.Excel2:
			workbook.GetWorksheets().bcwh(65535);
			break;
		case DocumentFormat2.Xlsb:
			workbook.GetWorksheets().bcwh(17);
			break;
		case DocumentFormat2.Xlsx:
		case DocumentFormat2.Xlsm:
		case DocumentFormat2.Xltx:
		case DocumentFormat2.Xltm:
		case DocumentFormat2.Xlam:
			workbook.GetWorksheets().bcwh(17);
			break;
		case DocumentFormat2.Ods:
		case DocumentFormat2.Et:
		case DocumentFormat2.Fods:
		case DocumentFormat2.Sxc:
		case DocumentFormat2.Numbers:
		case DocumentFormat2.MHtml:
			workbook.GetWorksheets().bcwh(49);
			break;
		case DocumentFormat2.Html:
		case DocumentFormat2.Xml:
			workbook.GetWorksheets().bcwh(65535);
			break;
		case DocumentFormat2.Excel97To2003:
			break;
		default:
			workbook.GetWorksheets().bcwh(65535);
			break;
		}
	}

	private void LoadPackage(Stream a)
	{
		FileReferenceSet references = new FileReferenceSet();
		references.project = new ViewStateStore();
		references.project.LoadFrom(a);
		Package package = references.project.Content;
		FlagState state = new FlagState();
		// When the package type is not recognised directly, named entries are probed in order,
		// with bypn returning -1 for an absent entry. A match on the fourth name marks Numbers as
		// compressed, which is rejected below.
		if (!FormatDetector.TryReadOpenXmlKind(package, state))
		{
			if (package.bypn(StringPool.Lookup(-187747259), true) != -1)
			{
				FormatDetector.ReadWorkbookPart(state, package);
			}
			else if (package.bypn(StringPool.Lookup(-187747241), true) != -1)
			{
				state.Kind = DocumentFormat2.Et;
			}
			else if (package.bypn(StringPool.Lookup(-187747289), true) != -1)
			{
				state.Kind = DocumentFormat2.Numbers;
			}
			else if (package.bypn(StringPool.Lookup(-187747273), true) != -1)
			{
				state.Kind = DocumentFormat2.Numbers;
				state.Compressed = true;
			}
			else if (FormatDetector.HasSheetEntries(package))
			{
				state.Kind = DocumentFormat2.Numbers;
			}
			else
			{
				FormatDetector.ClassifyZipEntries(package, state);
			}
		}
		InitializeWorkbook(state.GetKind(), true);
		switch (state.GetKind())
		{
		case DocumentFormat2.Ods:
		case DocumentFormat2.Ots:
		case DocumentFormat2.Sxc:
			DocumentOpener opener = new DocumentOpener(workbook, options);
			opener.Run(package);
			settingsLoaded = opener.isEncrypted;
			break;
		case DocumentFormat2.Et:
			new CsvSheetLoader(workbook, package, options).bxmq();
			break;
		case DocumentFormat2.Numbers:
			if (state.Compressed)
			{
				throw new FormulaException(ErrorKind.FileFormat, StringPool.Lookup(-187747270));
			}
			new DocumentLoader2(workbook, package, options).RunPipeline();
			break;
		case DocumentFormat2.Xlsx:
		case DocumentFormat2.Xlsm:
		case DocumentFormat2.Xltx:
		case DocumentFormat2.Xltm:
		case DocumentFormat2.Xlam:
			// ExternalLinks is set while calculation runs and kept afterwards only when
			// options.bmer is true. The Xlsb case differs only in passing false.
			workbook.ExternalLinks = references;
			FieldValueUpdater.ApplyCalculation(workbook, options, true);
			if (!options.bmer)
			{
				workbook.ExternalLinks = null;
			}
			break;
		case DocumentFormat2.Xlsb:
			workbook.ExternalLinks = references;
			FieldValueUpdater.ApplyCalculation(workbook, options, false);
			if (!options.bmer)
			{
				workbook.ExternalLinks = null;
			}
			break;
		case DocumentFormat2.StrictOoxml:
			CsvFormatLoader formatLoader = new CsvFormatLoader(workbook, options);
			formatLoader.aqly(package);
			settingsLoaded = formatLoader.aqls;
			break;
		default:
		{
			// Known but unsupported kinds name their extension without its first character, so
			// ".abc" gives "abc". Unknown kinds, or kinds with no extension, get the generic
			// message.
			string text = ((state.GetKind() != DocumentFormat2.Unknown) ? FormatDetector.GetExtension(state.GetKind(), null) : null);
			throw new FormulaException(ErrorKind.FileFormat, (text != null) ? (StringPool.Lookup(-187747096) + text.Substring(1)) : StringPool.Lookup(-187747122));
		}
		}
	}

	private void DetectFormat()
	{
		format = DocumentFormat2.Unknown;
		// Short streams skip the signature checks. An explicit option wins, an empty stream falls
		// back to its extension, and anything else is taken as CSV.
		if (stream.Length < 8)
		{
			if (options.GetAlignment() != FileFormat.Auto)
			{
				format = MapFormatCode(options.GetAlignment());
			}
			else if (stream.Length == 0L)
			{
				string extension = Path.GetExtension(fileName);
				format = FormatDetector.ParseFormatName(extension, DocumentFormat2.Unknown);
			}
			else
			{
				format = DocumentFormat2.Csv;
			}
			return;
		}
		BinaryReader binaryReader = new BinaryReader(stream);
		// The first 8 bytes are read as a little-endian Int64 and the stream is moved back, so
		// every later probe starts at the beginning.
		long num = binaryReader.ReadInt64();
		int num2 = (int)(num & 0xFFFF);
		stream.Seek(-8L, SeekOrigin.Current);
		// Checks narrow from the full 8-byte value to the low 4 bytes, then the low 2 bytes. If
		// the 8-byte signature matches on a stream under 64 bytes, the method returns with the
		// format still Unknown.
		if (num == -2226271756974174256L)
		{
			if (stream.Length < 64)
			{
				return;
			}
			format = DocumentFormat2.Excel97To2003;
		}
		else if ((num & 0xFFFFFFFFu) == 67324752)
		{
			format = DocumentFormat2.Xlsx;
		}
		else if ((num & 0xFFFFFFFFu) == 1178882085)
		{
			format = DocumentFormat2.Pdf;
		}
		else
		{
			switch (num2)
			{
			case 2057:
				format = DocumentFormat2.Excel95;
				break;
			case 1033:
				format = DocumentFormat2.Excel4;
				break;
			case 521:
				format = DocumentFormat2.Excel3;
				break;
			case 9:
				format = DocumentFormat2.Excel2;
				break;
			default:
				if (FormatDetector.HasWorkbookMarker(stream, binaryReader))
				{
					format = DocumentFormat2.ZipArchive;
				}
				break;
			}
		}
		// Later stages run only while nothing has matched, in this order: explicit option (Biff
		// means a BiffStreamReader probe), content sniffing, file extension, separator detection.
		if (format != DocumentFormat2.Unknown)
		{
			return;
		}
		if (options.GetAlignment() != FileFormat.Auto && options.GetAlignment() != FileFormat.Biff)
		{
			format = MapFormatCode(options.GetAlignment());
			return;
		}
		if (options.GetAlignment() == FileFormat.Biff)
		{
			ImageFormatCode file = BiffStreamReader.adlq(stream);
			format = FormatDetector.BiffToKind(file);
		}
		else
		{
			int num3 = FormatUtilities.DetectFormatBySignature(stream, binaryReader, num);
			switch (num3)
			{
			case 7:
				format = DocumentFormat2.MHtml;
				break;
			case 6:
				format = DocumentFormat2.FlatOpc;
				break;
			case 5:
				format = DocumentFormat2.SpreadsheetML;
				break;
			case 2:
				format = DocumentFormat2.Html;
				break;
			case 3:
				format = DocumentFormat2.Xml;
				break;
			case 8:
				format = DocumentFormat2.Xhtml;
				break;
			case 4:
				format = DocumentFormat2.Fods;
				break;
			case 1:
				format = DocumentFormat2.Sylk;
				break;
			default:
			{
				// Any sniff result outside the listed codes falls back to the same
				// BiffStreamReader probe.
				ImageFormatCode file2 = BiffStreamReader.adlq(stream);
				format = FormatDetector.BiffToKind(file2);
				break;
			}
			}
		}
		if (format != DocumentFormat2.Unknown)
		{
			return;
		}
		if (fileName != null)
		{
			string extension2 = Path.GetExtension(fileName);
			format = FormatDetector.ParseFormatName(extension2, DocumentFormat2.Unknown);
			// An extension that maps to Excel97To2003 throws here, because the content did not
			// match the signature the compound-file check looks for.
			if (format == DocumentFormat2.Excel97To2003)
			{
				throw new FormulaException(ErrorKind.FileFormat, StringPool.Lookup(-187747155));
			}
			if (format != DocumentFormat2.Unknown)
			{
				return;
			}
		}
		int num4 = FormatUtilities.awwy(stream);
		// awwy returns a character code: 44 (',') gives CSV, 9 (tab) gives tab-delimited, and 59
		// (';') gives CSV with the separator remembered for ImportText. A result of -1 or any
		// other code leaves Unknown, which Load rejects.
		if (num4 != -1)
		{
			switch (num4)
			{
			case 44:
				format = DocumentFormat2.Csv;
				break;
			case 9:
				format = DocumentFormat2.TabDelimited;
				break;
			case 59:
				separator = num4;
				format = DocumentFormat2.Csv;
				break;
			}
		}
	}

	internal static DocumentFormat2 DetectTextFormat(Stream a)
	{
		// Only the first line is counted, and characters between double quotes are skipped, so
		// "a,b",c counts one comma. Commas win ties, and a line with neither separator gives
		// Unknown.
		string text = new StreamReader(a).ReadLine();
		int num = 0;
		int num2 = 0;
		char[] array = text.ToCharArray();
		for (int i = 0; i < array.Length; i++)
		{
			switch (array[i])
			{
			case '\t':
				num2++;
				break;
			case '"':
				for (i++; i < array.Length && array[i] != '"'; i++)
				{
				}
				break;
			case ',':
				num++;
				break;
			}
		}
		if (num != 0 || num2 != 0)
		{
			if (num >= num2)
			{
				return DocumentFormat2.Csv;
			}
			return DocumentFormat2.TabDelimited;
		}
		return DocumentFormat2.Unknown;
	}

	internal static DocumentFormat2 MapFormatCode(FileFormat a)
	{
		// Values without a case here, including Auto and Biff, map to Unknown.
		switch (a)
		{
		case FileFormat.Csv:
			return DocumentFormat2.Csv;
		case FileFormat.TabDelimited:
			return DocumentFormat2.TabDelimited;
		case FileFormat.Excel97To2003:
			return DocumentFormat2.Excel97To2003;
		case FileFormat.Xlsx:
			return DocumentFormat2.Xlsx;
		case FileFormat.Xlsb:
			return DocumentFormat2.Xlsb;
		case FileFormat.SpreadsheetML:
			return DocumentFormat2.SpreadsheetML;
		case FileFormat.Html:
			return DocumentFormat2.Html;
		case FileFormat.Xml:
			return DocumentFormat2.Xml;
		case FileFormat.Ods:
			return DocumentFormat2.Ods;
		case FileFormat.Ots:
			return DocumentFormat2.Ots;
		case FileFormat.Sylk:
			return DocumentFormat2.Sylk;
		case FileFormat.StrictOoxml:
			return DocumentFormat2.StrictOoxml;
		case FileFormat.Fods:
			return DocumentFormat2.Fods;
		case FileFormat.Sxc:
			return DocumentFormat2.Sxc;
		case FileFormat.MHtml:
			return DocumentFormat2.MHtml;
		default:
			return DocumentFormat2.Unknown;
		}
	}

	internal static DocumentFormat2 ValidateFormat(DocumentFormat2 a)
	{
		return DocumentFormat2.Unknown;
	}
}
