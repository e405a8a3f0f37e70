/*
 * Holds a spreadsheet workbook's state and drives its load, save, recalculation and
 * format-conversion paths. Constructors either build an empty workbook for a format or load one
 * through WorkbookLoader, then clear the change flags so the loaded state counts as unchanged.
 * Saving runs SaveAs/Save/SaveWithOptions into WriteToStream, which prepares the options, may
 * recalculate and applies the target format to the workbook itself before an exporter writes it.
 * The calculation methods share the CalcState in Settings.bslc and walk each worksheet's formula
 * cells. Format changes that switch compatibility rewrite formulas through a visitor passed to
 * AcceptVisitor, and most mutators OR a bit into changeFlags, which HasPendingChanges reads.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.IO.Compression;
using System.Web;

/// <summary>
/// Owns the worksheet collection, settings, palette and lazily built side collections; disposing
/// releases them and marks the instance disposed.
/// </summary>
internal sealed class Workbook : IDisposable
{
	/// <summary>
	/// Builds an empty workbook. InitializeFormat runs first so compatibility is known before
	/// Settings and the worksheet collection (created with false, unlike the load paths) are built.
	/// ClearChanges runs last so the setup is not reported by HasPendingChanges.
	/// </summary>
	public Workbook(DocumentFormat2 a)
	{
		ProgressReporter.bfbe(1L);
		this.InitializeFormat(a);
		this.Settings = new CultureData(this);
		this.worksheets = new Workbook3(this, false);
		this.Palette = new CalcPolicy(true);
		this.changeNotifier = new ChangeNotifier(this);
		this.ClearChanges();
	}

	/// <summary>
	/// Loads from a path with default ControlProperties; only the change notifier is created here,
	/// and the worksheet collection is created inside LoadFromFile.
	/// </summary>
	[InternalUseAttribute2]
	public Workbook(string a)
	{
		this.changeNotifier = new ChangeNotifier(this);
		this.LoadFromFile(a, new ControlProperties());
	}

	/// <summary>
	/// Stream counterpart of the path constructor; this code does not close the stream and records
	/// no source path.
	/// </summary>
	[InternalUseAttribute2]
	internal Workbook(Stream a)
	{
		this.changeNotifier = new ChangeNotifier(this);
		this.LoadFromStream(a, new ControlProperties(), true);
	}

	/// <summary>
	/// Same as the path constructor but with caller-supplied load options.
	/// </summary>
	[InternalUseAttribute2]
	public Workbook(string a, ControlProperties b)
	{
		this.changeNotifier = new ChangeNotifier(this);
		this.LoadFromFile(a, b);
	}

	[InternalUseAttribute2]
	internal Workbook(Stream a, ControlProperties b)
	{
		this.changeNotifier = new ChangeNotifier(this);
		this.LoadFromStream(a, b, true);
	}

	/// <summary>
	/// ORs a bit into changeFlags; bits are cleared only by ClearChanges.
	/// </summary>
	internal void MarkDirty(int a)
	{
		this.changeFlags |= a;
	}

	/// <summary>
	/// Returns true as soon as any workbook-level bit is set, otherwise asks each worksheet through
	/// opc(); with no bits set and no worksheets it returns false.
	/// </summary>
	internal bool HasPendingChanges()
	{
		int num;
		if (this.changeFlags != 0)
		{
			return true;
		}
		num = 0;
		while (num < this.GetWorksheets().Count)
		{
			if (!this.GetWorksheets()[num].opc())
			{
				num++;
				continue;
			}
			return true;
		}
		return false;
	}

	/// <summary>
	/// Called after construction and after each load so the state just read becomes the baseline:
	/// zeroes the workbook bits and calls opd() on every worksheet.
	/// </summary>
	private void ClearChanges()
	{
		this.changeFlags = 0;
		for (int i = 0; i < this.GetWorksheets().Count; i++)
		{
			this.GetWorksheets()[i].opd();
		}
	}

	public CultureData GetSettings()
	{
		return this.Settings;
	}

	/// <summary>
	/// Drops the current content: the old collection gets bcwx() before it is replaced, Settings
	/// and the worksheet collection are rebuilt, the source path is emptied and external links are
	/// dropped. Palette, Format and compatibility are kept. WriteToStream calls this after writing
	/// when the options' bash() is true.
	/// </summary>
	internal void ResetWorkbook()
	{
		this.sourcePath = string.Empty;
		this.worksheets.bcwx();
		this.worksheets = null;
		this.Settings = new CultureData(this);
		this.worksheets = new Workbook3(this, false);
		this.ExternalLinks = null;
	}

	/// <summary>
	/// Runs CalculateFormulas(false), then detaches each sheet's aier collection when the CalcState
	/// flag caid() is set.
	/// </summary>
	internal void RecalculateAll()
	{
		this.CalculateFormulas(false);
		this.RemoveDirtyFormulas();
	}

	internal void RemoveDirtyFormulas()
	{
		if (this.Settings.bslc.caid())
		{
			foreach (Worksheet3 worksheet in this.worksheets)
			{
				worksheet.opj().aier.Detach();
			}
		}
	}

	/// <summary>
	/// Does nothing unless CalcState.caie() is set. The argument is inverted into the parser's
	/// bkyh; WriteToStream passes true for Excel97To2003, and MergeFrom passes true for the target
	/// and false for the source. The parser is disposed when the pass ends.
	/// </summary>
	public void CalculateFormulas(bool a)
	{
		if (!this.Settings.bslc.caie())
		{
			return;
		}
		using (FormulaParser parser = new FormulaParser(this, ParseMode2.Recalculate, false))
		{
			parser.bkyh = !a;
			this.CalculateWithContext(parser);
		}
	}

	/// <summary>
	/// Walks sheets and their formula cells from the last index down, so RemoveAt on the current
	/// slot never affects a slot still to be visited. A cell with aurd() set is evaluated only if
	/// the engine entry at its auqm/auqn position still points back at it; otherwise it is removed.
	/// auqp may return a different context, which is used for the remaining cells. Afterwards
	/// caic(false) is applied to the CalcState.
	/// </summary>
	internal void CalculateWithContext(FormulaParser a)
	{
		a.bkyb = Context2.Formulas;
		int num = this.worksheets.Count - 1;
		while (num > -1)
		{
			Worksheet2 worksheet = this.worksheets[num].opj();
			a.aisw(worksheet.workbook);
			CellCollection3 cells = worksheet.aier;
			if (cells.Count >= 1)
			{
				CellValue2 key = new CellValue2();
				FormulaEngine engine = worksheet.aify().bigc;
				int num2 = cells.UsedLength - 1;
				while (num2 > -1)
				{
					FormulaCell2 cell = cells.Cells[num2];
					if (cell != null && cell.aurd())
					{
						key.aktq = cell.auqn;
						CellValue2 entry = engine.LookupEntry(cell.auqm, key, 4);
						if (entry != null && entry.aktt == cell && cell.aurd())
						{
							a = cell.auqp(a);
						}
						else
						{
							cells.RemoveAt(num2);
						}
					}
					num2--;
				}
			}
			num--;
		}
		this.Settings.bslc.caic(false);
	}

	/// <summary>
	/// Sends the token to the change notifier, then gives sheet 0 the first call to aifk; the
	/// remaining sheets, from last to second, are updated only when sheet 0 returns true. Requires
	/// at least one worksheet, since index 0 is read unconditionally.
	/// </summary>
	public void NotifyTargetChanged(HandleToken a)
	{
		this.changeNotifier.pta(a, ParseMode2.Default);
		if (this.worksheets[0].opj().aifk(a))
		{
			for (int i = this.worksheets.Count - 1; i > 0; i--)
			{
				Worksheet3 worksheet = this.worksheets[i];
				worksheet.saveOptions.bdvw(a);
				worksheet.opj().aifk(a);
			}
		}
	}

	/// <summary>
	/// Unlike NotifyTargetChanged, every sheet, including the first, gets bdvx and aifr whatever
	/// the results.
	/// </summary>
	public void RefreshTarget(HandleToken a)
	{
		this.changeNotifier.pta(a, true);
		foreach (Worksheet3 worksheet in this.worksheets)
		{
			worksheet.saveOptions.bdvx(a);
			worksheet.opj().aifr(a);
		}
	}

	/// <summary>
	/// sourcePath is recorded before loading. The file is opened read-only with
	/// FileShare.ReadWrite, so a file that another process holds open for writing can still be
	/// read. The loader receives both the path and the stream, and ClearChanges afterwards marks
	/// the loaded state as unchanged.
	/// </summary>
	private void LoadFromFile(string a, ControlProperties b)
	{
		this.sourcePath = a;
		this.worksheets = new Workbook3(this, true);
		using (Stream stream = File.Open(DateTimeValidator.btsr(a), FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
		{
			WorkbookLoader loader = new WorkbookLoader(this);
			loader.Load(a, stream, b);
		}
		this.ClearChanges();
	}

	/// <summary>
	/// The loader gets a null path; the stream is left open for the caller.
	/// </summary>
	private void LoadFromStream(Stream a, ControlProperties b, bool e)
	{
		this.worksheets = new Workbook3(this, true);
		WorkbookLoader loader = new WorkbookLoader(this);
		loader.Load(null, a, b);
		this.ClearChanges();
	}

	/// <summary>
	/// A format of 0 or Unknown falls back to FormatDetector.ResolveFormat, which receives the
	/// target path and the current format; any other value is used as given.
	/// </summary>
	public void SaveAs(string a, DocumentFormat b)
	{
		SaveOptions a2 = FormatDetector.CreateWriter((b != 0 && b != DocumentFormat.Unknown) ? b : FormatDetector.ResolveFormat(a, this.GetFormat()));
		this.SaveWithOptions(a, a2);
	}

	/// <summary>
	/// Chooses the options from the path's extension, with the current Format passed to
	/// ParseFormatName, rather than from a format argument.
	/// </summary>
	public void Save(string a)
	{
		DocumentFormat2 a2 = FormatDetector.ParseFormatName(Path.GetExtension(a), this.Format);
		this.SaveWithOptions(a, FormatDetector.CreateReader(a2));
	}

	public void SaveWithOptions(string a, SaveOptions b)
	{
		// barp holds the target path only while the write runs; WriteToStream clears it in its
		// finally block.
		b.barp = a;
		// When basn() is set, missing parent directories are created; a bare file name yields an
		// empty directory name and is skipped.
		if (b.basn())
		{
			string directoryName = Path.GetDirectoryName(a);
			if (!string.IsNullOrEmpty(directoryName) && !Directory.Exists(directoryName))
			{
				Directory.CreateDirectory(directoryName);
			}
		}
		ExportSettings exportSettings = b as ExportSettings;
		if (exportSettings != null)
		{
			bool arug = exportSettings.arug;
			if (!arug)
			{
				DocumentFormat format = b.basg();
				if ((int)format < 6 || (int)format > 10)
				{
					arug = true;
				}
			}
			if (arug)
			{
				DocumentFormat extensionFormat = FormatDetector.FileExtensionToFormat(Path.GetExtension(a));
				if ((int)extensionFormat >= 6 && (int)extensionFormat <= 10)
				{
					b.mgi(extensionFormat);
				}
			}
		}
		else if (b is XlsSaveOptions2)
		{
			// The switch to Xlt needs an exact, case-sensitive match between the extension and the
			// pooled string.
			if (Path.GetExtension(a) == StringPool.Lookup(-187823046))
			{
				((XlsSaveOptions2)b).mgi(DocumentFormat.Xlt);
			}
		}
		// sourcePath is updated only for formats other than those listed here and the 261–263 and
		// 513–514 ranges, so writing those formats leaves the recorded path as it was. An empty
		// target path never overwrites it.
		DocumentFormat saveFormat = b.basg();
		switch (saveFormat)
		{
		case DocumentFormat.Pdf:
		case DocumentFormat.Xps:
		case DocumentFormat.Tiff:
		case DocumentFormat.Svg:
		case DocumentFormat.Xml:
		case DocumentFormat.Emf:
		case DocumentFormat.Gif:
			break;
		default:
			if (((int)saveFormat >= 261 && (int)saveFormat <= 263) || ((int)saveFormat >= 513 && (int)saveFormat <= 514))
			{
				break;
			}
			if (!string.IsNullOrEmpty(a))
			{
				this.sourcePath = a;
			}
			break;
		}
		// File.Create replaces an existing file, and the finally block closes the file even when
		// writing throws.
		FileStream fileStream = File.Create(a);
		try
		{
			this.WriteToStream(fileStream, b);
		}
		finally
		{
			if (fileStream != null)
			{
				fileStream.Close();
			}
		}
	}

	[ReflectionUsed]
	internal void SaveToStream(Stream a, DocumentFormat b)
	{
		// Like SaveAs, but ResolveFormat receives a null path together with the current format.
		SaveOptions a2 = FormatDetector.CreateWriter((b != 0 && b != DocumentFormat.Unknown) ? b : FormatDetector.ResolveFormat(null, this.GetFormat()));
		this.WriteToStream(a, a2);
	}

	[ReflectionUsed]
	internal void WriteToStream(Stream a, SaveOptions b)
	{
		if (b != null)
		{
			ExportSettings exportSettings = b as ExportSettings;
			if (exportSettings != null)
			{
				// Options that still carry format 0 are set to Xlsx when the workbook's
				// compatibility is Legacy.
				if (b.basg() == 0 && this.GetCompatibility() == ChangeKind.Legacy)
				{
					b.mgi(DocumentFormat.Xlsx);
				}
				// When aruo() is set, every sheet whose oqm().bmok() is false gets bmoa with the
				// result of an ImageDecoder built on that sheet and on one RenderOptions5 shared
				// by all sheets.
				if (exportSettings.aruo())
				{
					RenderOptions5 renderOptions = new RenderOptions5();
					foreach (Worksheet3 worksheet in this.GetWorksheets())
					{
						if (!worksheet.oqm().bmok())
						{
							ImageDecoder decoder = new ImageDecoder(worksheet, renderOptions);
							worksheet.oqm().bmoa(decoder.bnoq());
						}
					}
				}
			}
			else
			{
				ImageFormatDescriptor descriptor = b as ImageFormatDescriptor;
				if (descriptor != null)
				{
					descriptor.UpdateFormatFromCodec();
				}
			}
			// Excel97To2003 output runs a pending-formula pass first with CalculateFormulas(true).
			if (b.basg() == DocumentFormat.Excel97To2003)
			{
				this.CalculateFormulas(true);
			}
		}
		// barq receives the format the workbook had before ApplyFormat runs below.
		b.barq = this.GetFormat();
		// When basq() is set, bwpk() is called on each item of each sheet's orc() list.
		if (b.basq())
		{
			for (int i = 0; i < this.GetWorksheets().Count; i++)
			{
				Worksheet3 worksheet = this.GetWorksheets()[i];
				for (int j = 0; j < worksheet.orc().Count; j++)
				{
					worksheet.orc()[j].bwpk();
				}
			}
		}
		// Sheet index fields are renumbered 0 to Count-1 so the exporter sees positions that match
		// the collection order.
		for (int k = 0; k < this.worksheets.Count; k++)
		{
			this.worksheets[k].index = k;
		}
		// ToKindCode maps the save format, with the current Format, to the DocumentFormat2 used by
		// ApplyFormat and the exporter; styles are requested only when the options are
		// SpreadsheetSaveOptions.
		DocumentFormat2 a2 = FormatDetector.ToKindCode(b.basg(), this.Format);
		bool b2 = false;
		if (b is SpreadsheetSaveOptions)
		{
			b2 = ((SpreadsheetSaveOptions)b).GetIncludeStyles();
		}
		// Passing true lets a compatibility change convert formulas before writing.
		this.ApplyFormat(a2, b2, true);
		try
		{
			using (WriterBase writer = ExportWriter.CreateExporter(this, a2, b))
			{
				writer.WriteTo(a);
			}
			// After a successful write, bash() makes the workbook discard its content through
			// ResetWorkbook.
			if (b.bash())
			{
				this.ResetWorkbook();
			}
		}
		catch (Exception ex)
		{
			throw ex;
		}
		finally
		{
			// When LoadDefaultProfile() is non-zero, the written length is reported, and for a
			// GZipStream the base stream's length is used. barp is cleared whatever the outcome.
			if (SessionState2.LoadDefaultProfile() != 0)
			{
				ProgressReporter.bfbe((double)((a is GZipStream) ? ((GZipStream)a).BaseStream.Length : a.Length));
			}
			b.barp = null;
		}
	}

	/// <summary>
	/// Writes with XlsSaveOptions2 on every call; the stream is returned without being rewound
	/// here.
	/// </summary>
	public MemoryStream ToMemoryStream()
	{
		MemoryStream memoryStream = new MemoryStream();
		SaveOptions a = new XlsSaveOptions2();
		this.WriteToStream(memoryStream, a);
		return memoryStream;
	}

	/// <summary>
	/// Buffers the whole output first so its length is known when bcvn writes the response details,
	/// then rewinds, copies the buffer to the response and flushes.
	/// </summary>
	[InternalUse]
	public void WriteToResponse(HttpResponse a, string b, ContentDisposition e, SaveOptions g)
	{
		MemoryStream memoryStream = new MemoryStream();
		this.WriteToStream(memoryStream, g);
		DocumentFormat2 format = FormatDetector.ToKindCode(g.basg(), this.Format);
		Workbook3.bcvn(a, e, b, format, memoryStream.Length, false);
		memoryStream.Seek(0L, SeekOrigin.Begin);
		memoryStream.WriteTo(a.OutputStream);
		a.Flush();
		memoryStream.Close();
	}

	/// <summary>
	/// Same as WriteToResponse, except that r is forwarded to bcvn instead of false.
	/// </summary>
	[InternalUse]
	public void WriteToResponseInline(HttpResponse a, string b, ContentDisposition e, SaveOptions g, bool r)
	{
		MemoryStream memoryStream = new MemoryStream();
		this.WriteToStream(memoryStream, g);
		DocumentFormat2 format = FormatDetector.ToKindCode(g.basg(), this.Format);
		Workbook3.bcvn(a, e, b, format, memoryStream.Length, r);
		memoryStream.Seek(0L, SeekOrigin.Begin);
		memoryStream.WriteTo(a.OutputStream);
		a.Flush();
		memoryStream.Close();
	}

	public Workbook3 GetWorksheets()
	{
		return this.worksheets;
	}

	/// <summary>
	/// The value is what the resource handler's bjlw returns for the resource stream, the literal
	/// key and this workbook, unboxed to bool.
	/// </summary>
	public bool ValidationPassed
	{
		get
		{
			return (bool)EmbeddedResourceLoader.GetHandler().bjlw(EmbeddedResourceLoader.GetResourceStream(), ".muls5sRe@", new object[]
			{
				this
			});
		}
	}

	/// <summary>
	/// Sets bit 4, calls caru() on bcyp() when it is present, then compacts bcxe(), which must be a
	/// DefinedNameCollection2 for the cast to succeed.
	/// </summary>
	public void RefreshCharts()
	{
		this.changeFlags |= 4;
		if (this.worksheets.bcyp() != null)
		{
			this.worksheets.bcyp().caru();
		}
		((DefinedNameCollection2)this.GetWorksheets().bcxe()).Compact(16, CompactMode.None);
	}

	/// <summary>
	/// The new CellFormat7 is bound to the worksheet collection through bmjm with the argument 15;
	/// unlike CreateChartFromType, this sets no change bit.
	/// </summary>
	public CellFormat7 CreateChart()
	{
		CellFormat7 chart = new CellFormat7(this.worksheets);
		chart.bmjm(this.worksheets, 15);
		return chart;
	}

	public CellFormat7 CreateChartFromType(ChartType a)
	{
		this.changeFlags |= 4;
		return ChartFactory.vah(a, this.GetWorksheets());
	}

	public Fill3 CreateMergeCollection()
	{
		return new Fill3(this);
	}

	/// <summary>
	/// Each SetNamedValue overload sets bit 1, delegates to a new CellWriter over all worksheets
	/// and returns the writer's result unchanged; the array overloads pass their bool on, and only
	/// the MatchOptions overload gives the writer options.
	/// </summary>
	public int SetNamedValue(string a, string b)
	{
		this.changeFlags |= 1;
		return new CellWriter(this.worksheets).ReplaceText(a, b);
	}

	public int SetNamedValue(string a, int b)
	{
		this.changeFlags |= 1;
		return new CellWriter(this.worksheets).ReplaceIntCells(a, b);
	}

	public int SetNamedValue(string a, double b)
	{
		this.changeFlags |= 1;
		return new CellWriter(this.worksheets).ReplaceDoubleCells(a, b);
	}

	public int SetNamedValue(string a, string[] b, bool e)
	{
		this.changeFlags |= 1;
		return new CellWriter(this.worksheets).FillStrings(a, b, e);
	}

	public int SetNamedValue(string a, int[] b, bool e)
	{
		this.changeFlags |= 1;
		return new CellWriter(this.worksheets).FillInts(a, b, e);
	}

	public int SetNamedValue(string a, double[] b, bool e)
	{
		this.changeFlags |= 1;
		return new CellWriter(this.worksheets).FillDoubles(a, b, e);
	}

	[InternalUse]
	public int SetNamedValue(string a, DataTable b)
	{
		this.changeFlags |= 1;
		return new CellWriter(this.worksheets).FillFromTable(a, b);
	}

	public int SetNamedValue(bool a, object b)
	{
		this.changeFlags |= 1;
		return new CellWriter(this.worksheets).ReplaceBoolValues(a, b);
	}

	public int SetNamedValue(int a, object b)
	{
		this.changeFlags |= 1;
		return new CellWriter(this.worksheets).ReplaceIntValues(a, b);
	}

	public int SetNamedValue(string a, string b, MatchOptions e)
	{
		this.changeFlags |= 1;
		return new CellWriter(this.worksheets, e).ReplaceText(a, b);
	}

	/// <summary>
	/// Copies in a fixed order: bcwq() on the target collection first, then format and
	/// compatibility, palette, sheets, settings, links, drawings and password. Compatibility is
	/// assigned directly, so no formula conversion runs. External links, defined names and custom
	/// properties are copied only when the source has them; otherwise the target keeps its own.
	/// GetDrawings on both sides and GetDefinedNames/GetCustomProperties on the target build those
	/// collections on demand.
	/// </summary>
	public void CopyFrom(Workbook a, CopyContext b)
	{
		this.changeFlags |= 8;
		this.GetWorksheets().bcwq();
		this.Format = a.Format;
		this.compatibility = a.compatibility;
		this.Palette.aeko(a.Palette);
		this.GetWorksheets().bcvn(a.GetWorksheets(), b);
		this.paletteChanged = a.paletteChanged;
		this.GetSettings().bsmv(a.GetSettings(), b);
		if (a.ExternalLinks != null)
		{
			this.ExternalLinks = new FileReferenceSet();
			this.ExternalLinks.CopyFrom(a.ExternalLinks);
		}
		this.GetDrawings().alsn(a.GetDrawings(), b);
		this.password = a.password;
		if (a.DefinedNames != null)
		{
			this.GetDefinedNames().bupz(a.DefinedNames);
		}
		if (a.CustomProperties != null)
		{
			this.GetCustomProperties().aluf(a.CustomProperties);
		}
	}

	/// <summary>
	/// Copies with CopyScope.All and a context that spans the source and this workbook.
	/// </summary>
	public void CopyFrom(Workbook a)
	{
		this.CopyFrom(a, new CopyContext(CopyScope.All, a, this));
	}

	/// <summary>
	/// Runs pending-formula passes on both workbooks before merging, so the source is changed too;
	/// the target is calculated with true and the source with false.
	/// </summary>
	public void MergeFrom(Workbook a)
	{
		this.changeFlags |= 8;
		this.CalculateFormulas(true);
		a.CalculateFormulas(false);
		this.worksheets.bcvn(a.GetWorksheets());
	}

	public Color[] GetPaletteColors()
	{
		return this.Settings.bsna().pwg();
	}

	public CellFormat7 GetChartAt(int a)
	{
		return this.GetWorksheets().bcxe().afmd(a);
	}

	public int GetChartCount()
	{
		return this.worksheets.bcxe().afme();
	}

	/// <summary>
	/// Collects FontSpec values from bcxb() and from each chart's bmko(), dropping values that
	/// AddDistinct finds equal through tih; the order of first appearance is kept.
	/// </summary>
	public FontSpec[] GetMergedAreas()
	{
		List<FontSpec> list = new List<FontSpec>();
		foreach (FontSpec font in this.worksheets.bcxb())
		{
			this.AddDistinct(list, font);
		}
		int num = this.GetChartCount();
		for (int i = 0; i < num; i++)
		{
			CellFormat7 chart = this.GetChartAt(i);
			if (chart.bmko() != null)
			{
				this.AddDistinct(list, chart.bmko());
			}
		}
		FontSpec[] array = new FontSpec[list.Count];
		for (int j = 0; j < list.Count; j++)
		{
			array[j] = list[j];
		}
		return array;
	}

	/// <summary>
	/// Linear scan per item, so building the list costs time quadratic in the number of values.
	/// </summary>
	private void AddDistinct(List<FontSpec> a, FontSpec b)
	{
		for (int i = 0; i < a.Count; i++)
		{
			if (a[i].tih(b))
			{
				return;
			}
		}
		a.Add(b);
	}

	public CellFormat7 GetChartByName(string a)
	{
		return this.worksheets.bcxe().afmd(a);
	}

	/// <summary>
	/// Valid indices are 0–55 and map to slots 8–63 of the settings palette: index 0 writes slot 8
	/// and 55 writes slot 63. Anything else throws ArgumentException. Bit 4 is set before the
	/// check, so a rejected call still marks the workbook as changed.
	/// </summary>
	public void SetPaletteColor(Color a, int b)
	{
		this.changeFlags |= 4;
		if (b < 0 || b > 56 - 1)
		{
			throw new ArgumentException(StringPool.Lookup(-188248292));
		}
		this.Settings.bsna().pwg(b + 8, a);
	}

	public bool ContainsColor(Color a)
	{
		return this.Settings.bsna().pwi(a);
	}

	/// <summary>
	/// caqg is set to false here; CalculateWithOptions(bool) takes it from its argument.
	/// </summary>
	public void CalculateWithoutChain()
	{
		this.CalculateWithOptions(new CalculationOptions
		{
			caqg = false
		});
	}

	public void CalculateWithOptions(bool a)
	{
		this.CalculateWithOptions(new CalculationOptions
		{
			caqg = a
		});
	}

	/// <summary>
	/// Prepares each sheet, returns early when no sheet has anything to commit, then evaluates in
	/// two passes inside a try whose finally clears the Calculating mark on every sheet and
	/// disposes the context. flag tracks whether CalcState still wants the pending-formula pass,
	/// flag2 means no work has been found yet, flag3 requests CalculateWithContext, and flag4 holds
	/// the journal setting.
	/// </summary>
	public void CalculateWithOptions(CalculationOptions a)
	{
		this.changeFlags |= 2;
		CalcState state = this.Settings.bslc;
		bool flag = state.caie();
		bool flag2 = true;
		bool flag3 = false;
		bool flag4 = state.caid();
		foreach (object obj in this.worksheets)
		{
			CellCollection3 cells = ((Worksheet3)obj).opj().aier;
			// With the journal enabled, a journal is ensured on every sheet, including sheets
			// without formula cells.
			if (flag4)
			{
				cells.EnsureJournal();
			}
			if (cells.Count >= 1)
			{
				FormulaCell2[] formulaCells = cells.Cells;
				// The search for a cell with aurd() stops at the first sheet that has one; after
				// that, flag is false and later sheets are not scanned.
				if (flag)
				{
					int num = cells.UsedLength - 1;
					while (num > -1 && (formulaCells[num] == null || !formulaCells[num].aurd()))
					{
						num--;
					}
					if (num >= 0)
					{
						flag = false;
						flag3 = true;
					}
				}
				// With a journal, work is needed only if some sheet's CommitPending returns true;
				// without one, any sheet with formula cells counts as work after PropagateFlag(0).
				if (flag4)
				{
					if (cells.CommitPending() & flag2)
					{
						flag2 = false;
					}
				}
				else
				{
					cells.PropagateFlag(0);
					flag2 = false;
				}
			}
		}
		// Bit 2 is already set even when this early return is taken.
		if (flag2)
		{
			return;
		}
		this.worksheets.bcwz();
		EvalContext context = new EvalContext(this, ContextKind.Full, a);
		FormulaException pendingException = null;
		try
		{
			foreach (object obj2 in this.worksheets)
			{
				((Worksheet3)obj2).opj().aify().bigi(ChangeFlags.Calculating);
			}
			// Pending formulas found above are handled before the table and cell passes.
			if (flag3)
			{
				this.CalculateWithContext(context.akqn());
			}
			CellValue2 key = new CellValue2();
			foreach (Worksheet3 worksheet in this.worksheets)
			{
				CellCollection3 cells = worksheet.opj().aier;
				if (cells.Count >= 1)
				{
					FormulaEngine engine = worksheet.opj().aify().bigc;
					context.aisw(worksheet);
					if (worksheet.oqd() != null)
					{
						foreach (Table table in worksheet.oqd())
						{
							// Tables get a pass of their own when their data rows, excluding
							// header and totals rows, span more than 8. Example: first row 1 with
							// a header and last row 20 with totals gives rows 2–19, a difference
							// of 17, so each formula column is evaluated row by row; a table
							// spanning rows 1–9 with neither gives 8 and is left to the cell pass.
							int num2 = table.HasHeaderRow() ? (table.GetFirstRow() + 1) : table.GetFirstRow();
							int num3 = table.HasTotalsRow() ? (table.GetLastRow() - 1) : table.GetLastRow();
							if (num3 - num2 > 8)
							{
								foreach (Cell column in table.GetColumns())
								{
									if (column.FormulaData != null)
									{
										key.aktq = (short)column.GetAbsoluteIndex();
										for (int i = num2; i <= num3; i++)
										{
											CellValue2 entry = engine.LookupEntry(i, key, 4);
											if (entry != null && entry.akts == ValueKind11.Formula)
											{
												FormulaCell2 formulaCell = (FormulaCell2)entry.aktt;
												// Cells whose auqs() is 2 are skipped here, and the
												// cell pass below takes only cells with auqs() equal
												// to 0.
												if (formulaCell.auqs() != 2)
												{
													// A positive cancellation check returns from inside
													// the try, so the finally block still runs, but
													// caid() stays set and no exception is raised.
													if (this.CancellationChecker.ValidateAt(100))
													{
														return;
													}
													context.akqj(formulaCell);
												}
											}
										}
									}
								}
							}
						}
					}
					int num4 = cells.UsedLength;
					for (int j = 0; j < num4; j++)
					{
						FormulaCell2 formulaCell2 = cells[j];
						if (formulaCell2 != null && formulaCell2.auqs() == 0)
						{
							key.aktq = formulaCell2.auqn;
							CellValue2 entry2 = engine.LookupEntry(formulaCell2.auqm, key, 4);
							// As in CalculateWithContext, cells whose engine entry no longer
							// refers to them are dropped; RemoveAt only empties the slot, so j is
							// not decreased.
							if (entry2 == null || entry2.aktt != formulaCell2)
							{
								cells.RemoveAt(j);
							}
							else
							{
								if (this.CancellationChecker.ValidateAt(100))
								{
									return;
								}
								context.akqj(formulaCell2);
							}
						}
					}
					// yvj receives each sheet's orp() after that sheet's cells, and finally the
					// context itself.
					context.akqh.yvj(worksheet.orp());
				}
			}
			context.akqh.yvj(context);
		}
		catch (FormulaException ex)
		{
			// An Interrupted error with an empty message is swallowed; any other FormulaException
			// is kept and rethrown only after the finally block has restored the sheets.
			if (ex.bznj() != ErrorKind.Interrupted || !string.IsNullOrEmpty(ex.Message))
			{
				pendingException = ex;
			}
		}
		finally
		{
			foreach (object obj3 in this.worksheets)
			{
				((Worksheet3)obj3).opj().aify().bigi();
			}
			context.Dispose();
		}
		if (pendingException != null)
		{
			throw pendingException;
		}
		// Reached only on full completion; an early return or an exception leaves caid() as it
		// was.
		state.caid(false);
	}

	/// <summary>
	/// Runs CalculateUnits with caqg true and caqh false.
	/// </summary>
	public void CalculateOnDemand(bool a)
	{
		this.CalculateUnits(a, new CalculationOptions
		{
			caqg = true,
			caqh = false
		});
	}

	/// <summary>
	/// Collects dirty entries from every sheet into one ChangeBitSet, commits or propagates per
	/// sheet, and schedules evaluation only when bwkk() reports at least 1. Journals are ensured on
	/// every sheet whatever the setting, and when the setting is off they are cleared again after
	/// the scheduled run.
	/// </summary>
	public void CalculateUnits(bool a, CalculationOptions b)
	{
		this.changeFlags |= 2;
		bool journalEnabled = this.Settings.bslc.caid();
		ChangeBitSet dirtySet = new ChangeBitSet(16);
		bool searchFormulas = true;
		bool flag = false;
		foreach (object obj in this.worksheets)
		{
			CellCollection3 cells = ((Worksheet3)obj).opj().aier;
			cells.EnsureJournal();
			if (cells.Count >= 1)
			{
				cells.CollectDirty(dirtySet);
				FormulaCell2[] formulaCells = cells.Cells;
				if (searchFormulas)
				{
					int num = cells.UsedLength - 1;
					while (num > -1)
					{
						if (formulaCells[num] != null && formulaCells[num].aurd())
						{
							searchFormulas = false;
							flag = true;
							break;
						}
						num--;
					}
				}
				if (journalEnabled)
				{
					cells.CommitPending();
				}
				else
				{
					cells.PropagateFlag(0);
				}
			}
		}
		if (dirtySet.bwkk() < 1)
		{
			return;
		}
		using (EvalContext context = new EvalContext(this, ContextKind.OnDemand, b))
		{
			// Pending formulas are handled first. A CalcScheduler built from the collected set
			// then drives the remaining work through aykn, and the set itself is dropped once the
			// scheduler has been built from it.
			if (flag)
			{
				this.CalculateWithContext(context.akqn());
			}
			context.akqh.yur = new CalcScheduler(context.akqh, a, dirtySet.bwkk(false));
			dirtySet = null;
			context.bkyb = Context2.Formulas;
			context.akpv = true;
			context.akqb = journalEnabled;
			this.CreateWriteStrategy();
			this.worksheets.bcwz();
			context.akqh.yur.aykn(context);
		}
		if (!journalEnabled)
		{
			foreach (object obj2 in this.worksheets)
			{
				((Worksheet3)obj2).opj().aier.Journal = null;
			}
		}
	}

	public CellFormat7 GetLastChart()
	{
		return this.worksheets.bcxz();
	}

	public void AddChart(CellFormat7 a)
	{
		this.worksheets.bcvo(a);
	}

	/// <summary>
	/// Returns the palette colour with the smallest squared distance over three channel values from
	/// ColorHelper. Ties keep the earlier colour, and an exact match stops the scan. Example:
	/// channel differences of 3, 4 and 0 give 9+16+0 = 25. With an empty palette the input is
	/// returned.
	/// </summary>
	public Color FindNearestColor(Color a)
	{
		Color result = a;
		int num = int.MaxValue;
		foreach (Color color in this.Settings.bsna().pwg())
		{
			int num2 = Convert.ToInt32(Math.Pow((double)(ColorHelper.alke(color) - ColorHelper.alke(a)), 2.0) + Math.Pow((double)(ColorHelper.alkf(color) - ColorHelper.alkf(a)), 2.0) + Math.Pow((double)(ColorHelper.alkg(color) - ColorHelper.alkg(a)), 2.0));
			if (num2 < num)
			{
				result = color;
				if (num2 == 0)
				{
					break;
				}
				num = num2;
			}
		}
		return result;
	}

	public bool IsFlagSet()
	{
		return this.GetSettings().bsli;
	}

	public void ApplyColorSet(ColorSet a, int b)
	{
		this.GetSettings().bsmv(a);
		this.GetSettings().bsmw(b);
	}

	public void SetNamedItem(NameAction a, string b)
	{
		this.changeFlags |= 16;
		this.worksheets.bcvo(false, a, b);
	}

	/// <summary>
	/// Unlike SetNamedItem, this also calls bsnb(true) on the settings.
	/// </summary>
	public void ClearNamedItem(string a)
	{
		this.changeFlags |= 16;
		this.worksheets.bcvo(true, NameAction.None, a);
		this.GetSettings().bsnb(true);
	}

	public void RemoveItem(string a)
	{
		this.changeFlags |= 16;
		this.worksheets.bcwj(a);
	}

	/// <summary>
	/// Same removal as RemoveItem, followed by ValidateAll, which sets bit 16 again and clears
	/// stream data.
	/// </summary>
	public void RemoveItemAndRefresh(string a)
	{
		this.changeFlags |= 16;
		this.worksheets.bcwj(a);
		this.ValidateAll();
	}

	public bool IsReadyToDisplay()
	{
		if (!this.worksheets.bcxh())
		{
			return false;
		}
		return this.worksheets.bcxf().aeqg();
	}

	/// <summary>
	/// The calc context is reset first with bcvn(null) and bcvp(false). Sheets in Dialog or Macro
	/// state are then removed from the end backwards, so a removal never shifts an index still to
	/// be visited, and the lookup tables' ReverseMap is dropped.
	/// </summary>
	public void RemoveHiddenSheets()
	{
		this.changeFlags |= 16;
		this.worksheets.bcvn((CalcContext)null);
		this.worksheets.bcvp(false);
		for (int i = this.worksheets.Count - 1; i >= 0; i--)
		{
			SheetState state = this.worksheets[i].opn();
			if (state == SheetState.Dialog || state == SheetState.Macro)
			{
				this.worksheets.bcwx(i);
			}
		}
		if (this.lookupTables != null)
		{
			this.lookupTables.ReverseMap = null;
		}
	}

	/// <summary>
	/// The context is read through cdkl but, after creation, read again through bcxj(). A newly
	/// created context sets bgku on every ChannelDef from acye() and then calls bcvp(true); an
	/// existing context is returned untouched.
	/// </summary>
	public CalcContext GetOrCreateCalcContext()
	{
		CalcContext calcContext = this.GetWorksheets().cdkl;
		if (calcContext == null)
		{
			this.GetWorksheets().bcvn(new CalcContext(this));
			calcContext = this.GetWorksheets().bcxj();
			foreach (object obj in calcContext.acye())
			{
				((ChannelDef)obj).bgku = true;
			}
			this.GetWorksheets().bcvp(true);
		}
		return calcContext;
	}

	/// <summary>
	/// Clears transient external links, removes two archive entries by pooled keys, clears bsli and
	/// drops the signature verifier and the file-sharing list. ApplyFileSharing repeats all of
	/// these steps except dropping the file-sharing list.
	/// </summary>
	public void ResetSpecialState()
	{
		this.changeFlags |= 16;
		if (this.ExternalLinks != null)
		{
			this.ExternalLinks.ClearTransientItems(this);
		}
		Archive archive = this.GetWorksheets().bcvy();
		if (archive != null)
		{
			archive.zvl().Remove(StringPool.Lookup(-187697032));
			archive.zvl().Remove(StringPool.Lookup(-187697043));
		}
		this.GetSettings().bsli = false;
		this.signatureVerifier = null;
		this.FileSharing = null;
	}

	public void ValidateAll()
	{
		this.changeFlags |= 16;
		new ResourceStateHelper(this).ClearStreamData();
	}

	/// <summary>
	/// Returns true when a calc context exists or any sheet is a Macro sheet. Otherwise, with an
	/// archive present, it calls bcwc() when bcwb() is true before returning false, so the call can
	/// change state.
	/// </summary>
	public bool NeedsSheetRefresh()
	{
		if (this.worksheets.bcxj() != null)
		{
			return true;
		}
		foreach (Worksheet3 worksheet in this.worksheets)
		{
			if (worksheet.opn() == SheetState.Macro)
			{
				return true;
			}
		}
		if (this.GetWorksheets().bcvy() != null)
		{
			if (this.worksheets.bcwb())
			{
				this.worksheets.bcwc();
			}
			return false;
		}
		return false;
	}

	internal bool HasCalcContext()
	{
		return this.worksheets.bcxj() != null;
	}

	public bool IsRecalcNeeded()
	{
		return new ResourceStateHelper(this).HasEmbeddedData();
	}

	public string GetSourcePath()
	{
		return this.sourcePath;
	}

	public void SetSourcePath(string a)
	{
		this.sourcePath = a;
	}

	[InternalUse]
	public SyncLockHolder SyncLock
	{
		get
		{
			return Workbook.syncLock;
		}
	}

	/// <summary>
	/// Created on the first call and cached until Dispose.
	/// </summary>
	public SheetRangeFormatter GetAdditionalState()
	{
		if (this.rangeFormatter == null)
		{
			this.rangeFormatter = new SheetRangeFormatter(this);
		}
		return this.rangeFormatter;
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	[Browsable(false)]
	[InternalUse]
	public void ResetLayout()
	{
		this.worksheets.bcyi().bfqv();
	}

	public Color GetColorByIndex(ColorIndex2 a)
	{
		return this.Palette.aeko((int)a);
	}

	/// <summary>
	/// Writes the Palette entry for the index and sets paletteChanged, which CopyFrom carries over.
	/// </summary>
	public void SetColorByIndex(ColorIndex2 a, Color b)
	{
		this.changeFlags |= 4;
		this.Palette.aekk[(int)a].aqmf(b);
		this.paletteChanged = true;
	}

	public string GetPaletteName()
	{
		return this.Palette.aekf;
	}

	internal CalcPolicy GetPaletteState()
	{
		return this.Palette;
	}

	public void SetPaletteColors(string a, Color[] b)
	{
		this.changeFlags |= 4;
		this.Palette.aeko(a, b);
		this.paletteChanged = true;
	}

	/// <summary>
	/// Copies the palette state, adds the source's last chart through AddChart and marks the
	/// palette as changed.
	/// </summary>
	public void CopyStyleFrom(Workbook a)
	{
		this.changeFlags |= 4;
		this.Palette.aeko(a.GetPaletteState());
		this.AddChart(a.GetLastChart());
		this.paletteChanged = true;
	}

	/// <summary>
	/// Returns the path with the suffix given by PathUtil.avzm cut off, or null for an empty path
	/// or when that suffix is the whole path. Example: a 25-character path whose avzm result has 10
	/// characters yields its first 15 characters.
	/// </summary>
	internal string GetFolderPath()
	{
		if (this.sourcePath == null || this.sourcePath == string.Empty)
		{
			return null;
		}
		string extension = PathUtil.avzm(this.sourcePath);
		if (extension.Length == this.sourcePath.Length)
		{
			return null;
		}
		return this.sourcePath.Substring(0, this.sourcePath.Length - extension.Length);
	}

	/// <summary>
	/// Returns true as soon as any link's aoga() is true.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	[Browsable(false)]
	[InternalUse]
	public bool HasUnresolvedLinks()
	{
		foreach (NameDefinition nameDefinition in this.GetWorksheets().bcwu())
		{
			if (nameDefinition.aoga())
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Sets bit 2 and visits the workbook with a FunctionCall visitor built from the current write
	/// strategy and a parser that uses the given reference table; the parser is disposed
	/// afterwards.
	/// </summary>
	public void RunWithProgress(ExternalNameTable a)
	{
		this.changeFlags |= 2;
		using (FormulaParser parser = new FormulaParser(this, ParseMode2.Default, false))
		{
			parser.ReferenceTable = a;
			Visitor visitor = new FunctionCall(this.CreateWriteStrategy(), parser);
			this.AcceptVisitor(visitor);
		}
	}

	/// <summary>
	/// Links are walked from the end, and only those whose aofs() is 0 are resolved. A supplied
	/// workbook that matches the link's path is preferred; otherwise the file is loaded from disk
	/// with the ExternalLink record flag, and links whose file does not exist are skipped. The link
	/// then gets the workbook, its sheet-name list is rebuilt from the linked sheets, and
	/// aofs(this, linked) completes the binding.
	/// </summary>
	public void ResolveExternalLinks(Workbook[] a)
	{
		LinkCollection links = this.GetWorksheets().bcwu();
		for (int i = links.Count - 1; i > -1; i--)
		{
			NameDefinition nameDefinition = links[i];
			if (nameDefinition.aofs() == 0)
			{
				string path = NameDefinition.aofz(nameDefinition.aoft(this));
				Workbook linkedWorkbook = null;
				if (a != null)
				{
					int num = NameDefinition.aofs(path, a);
					if (num > -1)
					{
						linkedWorkbook = a[num];
					}
				}
				if (linkedWorkbook == null)
				{
					if (!File.Exists(path))
					{
						continue;
					}
					ControlProperties options = new ControlProperties();
					options.SetCollection(new ValueHolder3(RecordFlags.ExternalLink));
					linkedWorkbook = new Workbook(path, options);
				}
				nameDefinition.aofl = linkedWorkbook;
				ArrayList arrayList = nameDefinition.aofw();
				if (arrayList != null)
				{
					arrayList.Clear();
				}
				Workbook3 linkedSheets = linkedWorkbook.GetWorksheets();
				if (nameDefinition.aofv() == null)
				{
					string[] array = new string[linkedSheets.Count];
					nameDefinition.aofs(array);
					for (int j = 0; j < array.Length; j++)
					{
						array[j] = linkedSheets[j].opo();
					}
				}
				else
				{
					string[] oldNames = nameDefinition.aofv();
					string[] array2 = new string[linkedSheets.Count];
					nameDefinition.aofs(array2);
					for (int k = 0; k < array2.Length; k++)
					{
						array2[k] = linkedSheets[k].opo();
					}
					// Maps each old sheet position whose name changed to its new position,
					// comparing names without case. Positions that kept their name get no entry,
					// and names that are gone map to 65535. Example: old [A, B, C] and new [A, C]
					// give 1→65535 and 2→1.
					Hashtable hashtable = new Hashtable();
					for (int l = 0; l < oldNames.Length; l++)
					{
						if (l >= array2.Length || !StringHelpers.EqualsIgnoreCase(array2[l], oldNames[l]))
						{
							bool flag = true;
							for (int m = 0; m < array2.Length; m++)
							{
								if (l != m && StringHelpers.EqualsIgnoreCase(array2[m], oldNames[l]))
								{
									hashtable.Add(l, m);
									flag = false;
									break;
								}
							}
							if (flag)
							{
								hashtable.Add(l, 65535);
							}
						}
					}
					if (hashtable.Count > 0)
					{
						this.GetWorksheets().bcwl().bzou(i, hashtable);
						if (nameDefinition.aofu().Count > 0)
						{
							// References hold 1-based old sheet positions, and 0 is left alone: a
							// reference with apdq() 3 looks up key 2, finds 1 and is set to 2,
							// while a sheet that is gone becomes 65536.
							for (int n = nameDefinition.aofu().Count - 1; n > -1; n--)
							{
								CellReference3 reference = (CellReference3)nameDefinition.aofu()[n];
								if (reference.apdq() != 0)
								{
									object obj = hashtable[reference.apdq() - 1];
									if (obj != null)
									{
										reference.apdp((int)obj + 1);
									}
								}
							}
						}
					}
				}
				nameDefinition.aofs(this, linkedWorkbook);
			}
		}
	}

	public DocumentProperties2 GetStyles()
	{
		return this.GetWorksheets().bcyc();
	}

	public CellMap GetDocumentInfo()
	{
		return this.GetWorksheets().bcye();
	}

	public DocumentFormat2 GetFormat()
	{
		return this.Format;
	}

	public void SetFormat(DocumentFormat2 a)
	{
		this.changeFlags |= 32;
		this.ApplyFormat(a, false, true);
	}

	/// <summary>
	/// Render and image formats return without touching Format or compatibility. Other formats are
	/// stored, and when e is true and SelectResult yields a different compatibility, formulas are
	/// converted while the old compatibility is still recorded; the new value is stored afterwards.
	/// </summary>
	internal void ApplyFormat(DocumentFormat2 a, bool b, bool e)
	{
		switch (a)
		{
		case DocumentFormat2.Pdf:
		case DocumentFormat2.Xps:
		case DocumentFormat2.Tiff:
		case DocumentFormat2.Svg:
		case DocumentFormat2.Xml:
		case DocumentFormat2.Bmp:
		case DocumentFormat2.Emf:
		case DocumentFormat2.Jpeg:
		case DocumentFormat2.Png:
		case DocumentFormat2.Html:
		case DocumentFormat2.Gif:
			return;
		default:
		{
			this.Format = a;
			ChangeKind kind = FormatDetector.SelectResult(a, this.compatibility, b);
			if (e && kind != this.compatibility)
			{
				this.OnCompatibilityChanged(this.compatibility, kind);
			}
			this.compatibility = kind;
			return;
		}
		}
	}

	internal ChangeKind GetCompatibility()
	{
		return this.compatibility;
	}

	/// <summary>
	/// Converts formulas before storing a changed value, as ApplyFormat does with e true.
	/// </summary>
	internal void SetCompatibility(ChangeKind a)
	{
		if (a != this.compatibility)
		{
			this.OnCompatibilityChanged(this.compatibility, a);
		}
		this.compatibility = a;
	}

	/// <summary>
	/// Sets format and compatibility without any formula conversion; the empty-workbook constructor
	/// uses it.
	/// </summary>
	internal void InitializeFormat(DocumentFormat2 a)
	{
		this.Format = a;
		this.compatibility = FormatDetector.SelectResult(a, this.compatibility, false);
	}

	internal bool IsLegacyCompatibility()
	{
		return this.compatibility == ChangeKind.Modern;
	}

	/// <summary>
	/// Modern compatibility gets DefaultWriteStrategy, and any other value gets
	/// LegacyWriteStrategy.
	/// </summary>
	internal BinaryReader2 CreateWriteStrategy()
	{
		if (this.compatibility == ChangeKind.Modern)
		{
			return new DefaultWriteStrategy();
		}
		return new LegacyWriteStrategy();
	}

	/// <summary>
	/// Returns 1048575 for Modern and 65535 otherwise; GetMaxColumnCount returns 16383 and 255 in
	/// the same way.
	/// </summary>
	internal int GetMaxRowCount()
	{
		if (this.compatibility != ChangeKind.Modern)
		{
			return 65535;
		}
		return 1048575;
	}

	internal int GetMaxColumnCount()
	{
		if (this.compatibility != ChangeKind.Modern)
		{
			return 255;
		}
		return 16383;
	}

	/// <summary>
	/// Only two transitions convert: Modern to Legacy with DefaultWriteStrategy and true, and
	/// Legacy to Modern with LegacyWriteStrategy and false. The bool reaches the FormulaParser
	/// constructor in ConvertFormulas, and any other pair does nothing.
	/// </summary>
	private void OnCompatibilityChanged(ChangeKind a, ChangeKind b)
	{
		if (a != ChangeKind.Legacy)
		{
			if (a == ChangeKind.Modern)
			{
				if (b == ChangeKind.Legacy)
				{
					this.ConvertFormulas(new DefaultWriteStrategy(), true);
				}
			}
		}
		else if (b == ChangeKind.Modern)
		{
			this.ConvertFormulas(new LegacyWriteStrategy(), false);
		}
	}

	/// <summary>
	/// Converts in three stages: the length prefixes of name formula blocks, then table column
	/// formulas when the parser produces quoted output, then a SaveVisitor over the whole workbook.
	/// If IsRecalcNeeded() is true, the parser is reset and the same visitor is also given to each
	/// ListenerHub's listeners.
	/// </summary>
	private void ConvertFormulas(BinaryReader2 a, bool b)
	{
		FormulaParser parser = new FormulaParser(this, ParseMode2.Default, false, this.GetFormat(), b);
		parser.bkyh = false;
		foreach (object obj in this.worksheets.bcwu())
		{
			NameDefinition nameDefinition = (NameDefinition)obj;
			if (nameDefinition.aofu() != null && nameDefinition.aofu().Count > 0)
			{
				foreach (object obj2 in nameDefinition.aofu())
				{
					DataBlock block = ((CellReference3)obj2).apdj;
					byte[] data = block.rri;
					if (data != null)
					{
						// Blocks of two bytes or fewer are left alone. With quoted output, a
						// 4-byte length prefix becomes 2 bytes by keeping the prefix's first two
						// bytes; otherwise a 2-byte prefix grows to 4, with bytes 2 and 3 left
						// zero. Example: a prefix reading 5 gives a new array of 7 bytes in the
						// first case and 9 in the second, with the 5 payload bytes copied after
						// the prefix.
						if (data.Length > 2)
						{
							byte[] array;
							if (parser.QuotedOutput)
							{
								array = new byte[BitConverter.ToInt32(data, 0) + 2];
								array[0] = data[0];
								array[1] = data[1];
								Array.Copy(data, 4, array, 2, array.Length - 2);
							}
							else
							{
								array = new byte[(int)(BitConverter.ToUInt16(data, 0) + 4)];
								array[0] = data[0];
								array[1] = data[1];
								Array.Copy(data, 2, array, 4, array.Length - 4);
							}
							block.rri = array;
						}
					}
				}
			}
		}
		foreach (object obj3 in this.worksheets)
		{
			Worksheet3 worksheet = (Worksheet3)obj3;
			if (parser.QuotedOutput)
			{
				ShapeCollection tables = worksheet.oqd();
				if (tables != null && tables.Count > 0)
				{
					// The table parser is created at the first column whose GetValueKind() is
					// non-zero and is reused after that.
					FormulaParser tableParser = null;
					foreach (object obj4 in tables)
					{
						foreach (object obj5 in ((Table)obj4).btcu())
						{
							Cell column = (Cell)obj5;
							if (column.GetValueKind() != 0)
							{
								if (tableParser == null)
								{
									tableParser = new FormulaParser(this, ParseMode2.Default, false, this.GetFormat(), false);
									tableParser.bkyd = worksheet;
									tableParser.BeginArray();
								}
								tableParser.bkyc = column;
								column.SerializeTo(tableParser);
							}
						}
					}
				}
			}
		}
		Visitor visitor = new SaveVisitor(a, parser);
		this.AcceptVisitor(visitor);
		if (this.IsRecalcNeeded())
		{
			parser.ResetFormulaState();
			parser.airs = true;
			a.btxj(true);
			foreach (object obj6 in this.worksheets.bcyu())
			{
				((ListenerHub)obj6).listeners.wrs(visitor);
			}
		}
	}

	/// <summary>
	/// Visits workbook parts in a fixed order: drawings, names, bcve entries, then each sheet that
	/// rpm(worksheet) accepts. rpm(Context2) lets the visitor skip a part, rpn() stops the walk,
	/// and a positive cancellation check returns at once. Chart sheets with at least one chart
	/// visit only their first chart; other sheets visit cells, sparkline groups, formula cells,
	/// columns, protected ranges and pivot tables in that order.
	/// </summary>
	internal void AcceptVisitor(Visitor a)
	{
		if (this.Drawings != null && this.Drawings.Count > 0 && a.rpm(Context2.Drawings))
		{
			foreach (object obj in this.Drawings)
			{
				((BaseItem)obj).aikq(a);
			}
		}
		if (this.CancellationChecker.ValidateAt(100))
		{
			return;
		}
		EntryCollection13 entries = this.worksheets.bcvx();
		if (entries.Count > 0 && a.rpm(Context2.Names))
		{
			int count = entries.Count;
			bool flag = a.rpo();
			EvalContext2 context = a.rpp();
			for (int i = 0; i < count; i++)
			{
				DataBlock block = entries[i].bjdg;
				byte[] data = block.rri;
				if (data != null)
				{
					if (this.CancellationChecker.ValidateAt(100))
					{
						return;
					}
					// When rpo() is set, the context receives the block being visited before the
					// visitor reads its bytes.
					if (flag)
					{
						context.bkyc = block;
					}
					// When rpm(data, 0, -1) returns true, the block's data is replaced with
					// rpm()'s result.
					if (a.rpm(data, 0, -1))
					{
						block.rri = a.rpm();
					}
					if (a.rpn())
					{
						return;
					}
				}
			}
		}
		if (this.worksheets.bcve != null && this.worksheets.bcve.Count > 0 && a.rpm(Context2.Entries))
		{
			foreach (object obj2 in this.worksheets.bcve)
			{
				EntryBase entry = (EntryBase)obj2;
				if (this.CancellationChecker.ValidateAt(10))
				{
					return;
				}
				entry.Accept(a);
				if (a.rpn())
				{
					return;
				}
			}
		}
		foreach (object obj3 in this.worksheets)
		{
			Worksheet3 worksheet = (Worksheet3)obj3;
			if (!a.rpm(worksheet))
			{
				continue;
			}
			if (worksheet.opn() == SheetState.Chart && worksheet.orc().Count > 0 && a.rpm(Context2.ChartSheets))
			{
				worksheet.orc()[0].bwou(a);
				if (a.rpn())
				{
					return;
				}
			}
			else
			{
				if (this.CancellationChecker.ValidateAt(10))
				{
					return;
				}
				if (worksheet.cells != null && worksheet.cells.Count > 0 && a.rpm(Context2.Cells))
				{
					worksheet.ork().baub(a);
					if (a.rpn())
					{
						return;
					}
				}
				if (this.CancellationChecker.ValidateAt(10))
				{
					return;
				}
				GroupCollection groups = worksheet.sparklineGroups;
				if (groups != null && groups.Count > 0)
				{
					groups.ApplyEdits(a);
					if (a.rpn())
					{
						return;
					}
				}
				CellCollection3 cells = worksheet.opj().aier;
				if (cells.Count > 0 && a.rpm(Context2.Formulas))
				{
					cells.EvaluateDirty(a);
					if (a.rpn())
					{
						return;
					}
				}
				ColumnList columns = worksheet.orr();
				if (columns.Count > 0 && a.rpm(Context2.Columns))
				{
					columns.ApplyTransform(a);
					if (a.rpn())
					{
						return;
					}
				}
				CellRowCollection ranges = worksheet.protectedRanges;
				if (ranges != null && ranges.Count > 0 && a.rpm(Context2.ProtectedRanges))
				{
					ranges.AcceptVisitor(a);
					if (a.rpn())
					{
						return;
					}
				}
				ShapeCollection pivotTables = worksheet.pivotTables;
				if (pivotTables != null && pivotTables.Count > 0 && a.rpm(Context2.PivotTables))
				{
					pivotTables.ForEachItem(a);
					if (a.rpn())
					{
						return;
					}
				}
			}
		}
	}

	public ProcessStep GetCancellationChecker()
	{
		return this.CancellationChecker.Normalize();
	}

	/// <summary>
	/// null installs NullCancellationChecker.acgs, the value the field starts with; a LatchingFlag
	/// is used as given, and any other step is wrapped in hxy.
	/// </summary>
	public void SetCancellationChecker(ProcessStep a)
	{
		if (a == null)
		{
			this.CancellationChecker = NullCancellationChecker.acgs;
			return;
		}
		if (a is LatchingFlag)
		{
			this.CancellationChecker = a;
			return;
		}
		this.CancellationChecker = new hxy(a);
	}

	/// <summary>
	/// Built on first access. If defined names are not loaded yet and an archive exists, they are
	/// created and filled from it first, and then builder.bqxo() runs; later calls return the
	/// cached object.
	/// </summary>
	public CustomProperties GetCustomProperties()
	{
		if (this.CustomProperties == null)
		{
			this.CustomProperties = new CustomProperties();
			ProcessorBuilder builder = new ProcessorBuilder(this);
			Archive archive = this.GetWorksheets().bcvy();
			if (this.DefinedNames == null && archive != null)
			{
				this.DefinedNames = new DefinedNameCollection();
				builder.bqxo(archive);
			}
			builder.bqxo();
		}
		return this.CustomProperties;
	}

	/// <summary>
	/// Created on first access and filled from the archive when there is one; without an archive,
	/// an empty collection is cached.
	/// </summary>
	public DefinedNameCollection GetDefinedNames()
	{
		if (this.DefinedNames == null)
		{
			this.DefinedNames = new DefinedNameCollection();
			Archive archive = this.GetWorksheets().bcvy();
			if (archive != null)
			{
				ProcessorBuilder builder = new ProcessorBuilder(this);
				builder.bqxo(archive);
			}
		}
		return this.DefinedNames;
	}

	/// <summary>
	/// Loads defined names from the archive, if that has not happened yet, before ModelLoader reads
	/// the model, and caches the result; a null result is read again on the next call.
	/// </summary>
	public Context4 GetPrintSettings()
	{
		if (this.printSettings == null)
		{
			Archive archive = this.GetWorksheets().bcvy();
			if (this.DefinedNames == null && archive != null)
			{
				ProcessorBuilder builder = new ProcessorBuilder(this);
				this.DefinedNames = new DefinedNameCollection();
				builder.bqxo(archive);
			}
			ModelLoader loader = new ModelLoader(this);
			this.printSettings = loader.ReadModel();
		}
		return this.printSettings;
	}

	public string GetPassword()
	{
		return this.password;
	}

	public void SetPassword(string a)
	{
		this.changeFlags |= 16;
		this.password = a;
	}

	public string GetActiveSheetName()
	{
		return this.worksheets.bcvq();
	}

	public void SetActiveSheetName(string a)
	{
		this.worksheets.bcvn(a);
	}

	public DrawingCollection GetDrawings()
	{
		if (this.Drawings == null)
		{
			this.Drawings = new DrawingCollection(this);
		}
		return this.Drawings;
	}

	/// <summary>
	/// A null path is rejected before the sheet lookup, and the pooled message is joined with the
	/// value, which adds nothing for null. Bit 16 is set only after the sheet is found, and the
	/// opened stream is closed even when the update throws.
	/// </summary>
	public void ImportFile(string a, string b, int e, int g)
	{
		if (a == null)
		{
			throw new ArgumentException(StringPool.Lookup(-188248077) + a);
		}
		Worksheet3 worksheet = this.GetWorksheets().bcwi(b);
		if (worksheet == null)
		{
			throw new ArgumentException(StringPool.Lookup(-188248117) + b);
		}
		this.changeFlags |= 16;
		Stream stream = null;
		try
		{
			stream = StreamHelper.OpenStream(a);
			SeriesTableWriter writer = new SeriesTableWriter(stream, this, worksheet, e, g);
			writer.Update(a);
		}
		finally
		{
			if (stream != null)
			{
				stream.Close();
			}
		}
	}

	/// <summary>
	/// Unlike ImportFile, this sets no change bit and leaves the caller's stream open; the writer
	/// is updated with a pooled name instead of a path.
	/// </summary>
	internal void ImportStream(Stream a, string b, int e, int g)
	{
		Worksheet3 worksheet = this.GetWorksheets().bcwi(b);
		if (worksheet == null)
		{
			throw new ArgumentException(StringPool.Lookup(-188248117) + b);
		}
		SeriesTableWriter writer = new SeriesTableWriter(a, this, worksheet, e, g);
		writer.Update(StringPool.Lookup(-188248149));
	}

	/// <summary>
	/// The created file is closed when the export ends, even on failure; ExportStream leaves its
	/// stream open.
	/// </summary>
	public void ExportFile(string a, string b)
	{
		using (FileStream fileStream = File.Create(b))
		{
			WorkbookExporter exporter = new WorkbookExporter(this, a, fileStream);
			exporter.bhnk();
		}
	}

	[ReflectionUsed]
	internal void ExportStream(string a, Stream b)
	{
		new WorkbookExporter(this, a, b).bhnk();
	}

	/// <summary>
	/// Setting readOnlyRecommended to false lets ApplyFileSharing clear links, archive entries and
	/// signature state when bsli is set; SetReadOnlyRecommended sets it to true and so skips that
	/// clearing.
	/// </summary>
	public void SetFileSharing(EntryList7 a)
	{
		this.changeFlags |= 16;
		this.FileSharing = a;
		this.readOnlyRecommended = false;
	}

	public void SetReadOnlyRecommended(EntryList7 a)
	{
		this.changeFlags |= 16;
		this.FileSharing = a;
		this.readOnlyRecommended = true;
	}

	/// <summary>
	/// Reads the entries from the signature verifier, not from the FileSharing field, and returns
	/// null when no verifier is set.
	/// </summary>
	public EntryList7 GetFileSharing()
	{
		if (this.signatureVerifier == null)
		{
			return null;
		}
		return this.signatureVerifier.GetEntries();
	}

	public void RefreshWorksheets()
	{
		this.changeFlags |= 16;
		this.GetWorksheets().bcwh();
	}

	/// <summary>
	/// Runs only when the list's oul() is above 0. Signature-related state is cleared only when
	/// bsli is set and read-only was not recommended; in either case, cahn(false) is applied and
	/// calculation is switched to Manual.
	/// </summary>
	internal void ApplyFileSharing()
	{
		if (this.FileSharing != null && this.FileSharing.oul() > 0)
		{
			if (this.IsFlagSet() && !this.readOnlyRecommended)
			{
				if (this.ExternalLinks != null)
				{
					this.ExternalLinks.ClearTransientItems(this);
				}
				Archive archive = this.GetWorksheets().bcvy();
				if (archive != null)
				{
					archive.zvl().Remove(StringPool.Lookup(-187697032));
					archive.zvl().Remove(StringPool.Lookup(-187697043));
				}
				this.signatureVerifier = null;
				this.GetSettings().bsli = false;
			}
			CalcState state = this.Settings.bslc;
			state.cahn(false);
			state.cahm(CalcMode.Manual);
		}
	}

	/// <summary>
	/// A second call returns immediately. The notifier, settings and external links are disposed
	/// and bcvp() is called on the worksheet collection before the references are nulled;
	/// FontCatalog2.awxo is given null as well.
	/// </summary>
	public void Dispose()
	{
		if (this.disposed)
		{
			return;
		}
		this.changeNotifier.Dispose();
		this.lookupTables = null;
		this.Drawings = null;
		this.CustomProperties = null;
		this.DefinedNames = null;
		this.rangeFormatter = null;
		this.sourcePath = null;
		this.CancellationChecker = null;
		this.password = null;
		if (this.Settings != null)
		{
			this.Settings.Dispose();
		}
		this.Settings = null;
		if (this.ExternalLinks != null)
		{
			this.ExternalLinks.Dispose();
		}
		this.ExternalLinks = null;
		this.Palette = null;
		if (this.worksheets != null)
		{
			this.worksheets.bcvp();
			this.worksheets = null;
		}
		this.FileSharing = null;
		FontCatalog2.awxo((FontCatalog)null);
		this.disposed = true;
		GC.SuppressFinalize(this);
	}

	/// <summary>
	/// Bits set by this class: 1 by SetNamedValue, 2 by the calculate methods and RunWithProgress,
	/// 4 by palette and chart methods, 8 by CopyFrom and MergeFrom, 16 by name, sheet, password and
	/// sharing changes, and 32 by SetFormat; ClearChanges zeroes it.
	/// </summary>
	private int changeFlags;

	internal CultureData Settings;

	internal FileReferenceSet ExternalLinks;

	internal readonly ChangeNotifier changeNotifier;

	private Workbook3 worksheets;

	private string sourcePath = string.Empty;

	internal DocumentFormat2 Format = DocumentFormat2.Xlsx;

	/// <summary>
	/// Starts as Modern alongside the Xlsx default format; GetMaxRowCount, GetMaxColumnCount and
	/// CreateWriteStrategy branch on it.
	/// </summary>
	private ChangeKind compatibility = ChangeKind.Modern;

	private SheetRangeFormatter rangeFormatter;

	internal CalcPolicy Palette;

	internal bool paletteChanged;

	/// <summary>
	/// Non-null until Dispose, because SetCancellationChecker replaces null with acgs.
	/// </summary>
	internal ProcessStep CancellationChecker = NullCancellationChecker.acgs;

	internal CustomProperties CustomProperties;

	internal DefinedNameCollection DefinedNames;

	internal Context4 printSettings;

	private string password;

	/// <summary>
	/// Static, so SyncLock returns the same holder for every workbook.
	/// </summary>
	[InternalUse]
	private static readonly SyncLockHolder syncLock = new SyncLockHolder();

	internal DrawingCollection Drawings;

	internal EntryList7 FileSharing;

	internal bool readOnlyRecommended;

	internal SignedDocumentVerifier signatureVerifier;

	/// <summary>
	/// Only its ReverseMap is touched here, by RemoveHiddenSheets, and Dispose drops the reference.
	/// </summary>
	internal LookupTables2 lookupTables;

	private bool disposed;
}
