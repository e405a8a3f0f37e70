/*
 * Exports a workbook's rendered pages into a package. It renders each worksheet page, stores
 * picture data as binary parts, and writes one main markup part whose body holds either whole-page
 * pictures or rebuilt rows and cells with anchored pictures. RenderPages must run first, because
 * it settles the layout mode and fills pageTrackers, SheetKeys, MaxWidth, MaxHeight and slots;
 * InitializeHeader calls it and then writes the main part. In legacy mode each page becomes one
 * picture; otherwise WritePage, WriteRow and WriteCell walk each page's tracked rows.
 * NextSheetIndex, SheetKeys and partCount link the entries added to Elements with the ids written
 * into the markup.
 */
#nullable disable

using System;
using System.Collections;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Text;

internal sealed class SheetExportWriter : PageImageWriter
{
	/// <summary>
	/// Maps an image index as a string ("1", "2", ...) to the size text stored by AddImage or
	/// WritePageImage; both markup branches read it back and split it on '_'. Hashtable.Add throws
	/// on a repeated key, which the always-increasing NextSheetIndex prevents.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected Hashtable SheetKeys;

	/// <summary>
	/// Next image index, starting at 1. AddImage and WritePageImage both take it and then increment
	/// it, so after rendering it is one more than the last key in SheetKeys, which is the bound the
	/// legacy loop in InitializeHeader uses.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected int NextSheetIndex;

	/// <summary>
	/// One HighlightTracker per rendered page, in sheet and page order, filled only in non-legacy
	/// mode and consumed by InitializeHeader.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private ArrayList pageTrackers;

	/// <summary>
	/// The save options cast to DocxWriter in the constructor; any other SaveOptions type makes the
	/// cast throw InvalidCastException.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private DocxWriter options;

	/// <summary>
	/// Starts from the options and can only be switched on later, by DetectLegacyLayout; nothing
	/// here sets it back to false.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private bool useLegacyLayout;

	/// <summary>
	/// Running count of parts registered so far. AddTemplatePart, AddImage, WritePageImage and
	/// AssignSlots each increase it; AssignSlots hands the new value to each header or footer
	/// entry, and WritePageImage builds its id from it.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private int partCount;

	/// <summary>
	/// Header and footer entries taken from the first sheet that has any such text; stays null when
	/// no sheet has any, and then the slot methods do nothing.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private SlotBundle slots;

	public SheetExportWriter(Workbook workbook, SaveOptions saveOptions)
		: base(workbook)
	{
		NextSheetIndex = 1;
		SheetKeys = new Hashtable();
		pageTrackers = new ArrayList();
		// Cast rather than 'as', so a SaveOptions of another type fails here instead of later.
		options = (DocxWriter)saveOptions;
		useLegacyLayout = options.useLegacy;
		slots = null;
	}

	/// <summary>
	/// Closes the writer through the base Close, then drops the page trackers so their rows and
	/// images can be collected.
	/// </summary>
	public void Release()
	{
		Close();
		pageTrackers = null;
	}

	internal override void WriteHeader()
	{
		AddLinkedElement(StringPool.Lookup(-187699074), StringPool.Lookup(-187908106), StringPool.Lookup(-187924400), StringPool.Lookup(-188243270));
	}

	internal override void WriteCatalog()
	{
		AddElements(StringPool.Lookup(-188243310), Elements);
	}

	/// <summary>
	/// Legacy mode writes a fixed 13-element set of settings. The other mode writes the 32-element
	/// set from WriteFullViewOptions, which the header and footer parts reuse.
	/// </summary>
	private void WriteViewOptions(MarkupWriter writer)
	{
		if (useLegacyLayout)
		{
			writer.WriteElement(StringPool.Lookup(-188242561), StringPool.Lookup(-187903509));
			writer.WriteElement(StringPool.Lookup(-188242612), StringPool.Lookup(-187975164));
			writer.WriteElement(StringPool.Lookup(-187922764), StringPool.Lookup(-187899976));
			writer.WriteElement(StringPool.Lookup(-188016457), StringPool.Lookup(-188016618));
			writer.WriteElement(StringPool.Lookup(-187959100), StringPool.Lookup(-187975080));
			writer.WriteElement(StringPool.Lookup(-188242606), StringPool.Lookup(-188242654));
			writer.WriteElement(StringPool.Lookup(-188242666), StringPool.Lookup(-188242457));
			writer.WriteElement(StringPool.Lookup(-188242518), StringPool.Lookup(-188242504));
			writer.WriteElement(StringPool.Lookup(-188242875), StringPool.Lookup(-188242859));
			writer.WriteElement(StringPool.Lookup(-188242930), StringPool.Lookup(-188242914));
			writer.WriteElement(StringPool.Lookup(-187906083), StringPool.Lookup(-187906141));
			writer.WriteElement(StringPool.Lookup(-188242733), StringPool.Lookup(-188242781));
			writer.WriteElement(StringPool.Lookup(-187996007), StringPool.Lookup(-187922828));
		}
		else
		{
			WriteFullViewOptions(writer);
		}
	}

	/// <summary>
	/// Shared by the main part and every header and footer part, so all of them carry the same
	/// fixed settings in the same order.
	/// </summary>
	private void WriteFullViewOptions(MarkupWriter writer)
	{
		writer.WriteElement(StringPool.Lookup(-188242080), StringPool.Lookup(-188242064));
		writer.WriteElement(StringPool.Lookup(-187991503), StringPool.Lookup(-188013460));
		writer.WriteElement(StringPool.Lookup(-188242117), StringPool.Lookup(-188242165));
		writer.WriteElement(StringPool.Lookup(-188241964), StringPool.Lookup(-188242012));
		writer.WriteElement(StringPool.Lookup(-188242333), StringPool.Lookup(-188242317));
		writer.WriteElement(StringPool.Lookup(-188242372), StringPool.Lookup(-188242420));
		writer.WriteElement(StringPool.Lookup(-188242232), StringPool.Lookup(-188242216));
		writer.WriteElement(StringPool.Lookup(-188237468), StringPool.Lookup(-188237452));
		writer.WriteElement(StringPool.Lookup(-188237520), StringPool.Lookup(-188237568));
		writer.WriteElement(StringPool.Lookup(-188237364), StringPool.Lookup(-188237348));
		writer.WriteElement(StringPool.Lookup(-187903718), StringPool.Lookup(-187903509));
		writer.WriteElement(StringPool.Lookup(-188237416), StringPool.Lookup(-188237717));
		writer.WriteElement(StringPool.Lookup(-187996429), StringPool.Lookup(-187899909));
		writer.WriteElement(StringPool.Lookup(-188242612), StringPool.Lookup(-187975164));
		writer.WriteElement(StringPool.Lookup(-187922764), StringPool.Lookup(-187899976));
		writer.WriteElement(StringPool.Lookup(-188016457), StringPool.Lookup(-188016618));
		writer.WriteElement(StringPool.Lookup(-187959100), StringPool.Lookup(-187975080));
		writer.WriteElement(StringPool.Lookup(-188237780), StringPool.Lookup(-188237761));
		writer.WriteElement(StringPool.Lookup(-188242666), StringPool.Lookup(-188242457));
		writer.WriteElement(StringPool.Lookup(-188242606), StringPool.Lookup(-188242654));
		writer.WriteElement(StringPool.Lookup(-188242518), StringPool.Lookup(-188242504));
		writer.WriteElement(StringPool.Lookup(-188242930), StringPool.Lookup(-188242914));
		writer.WriteElement(StringPool.Lookup(-188237631), StringPool.Lookup(-188237615));
		writer.WriteElement(StringPool.Lookup(-188237686), StringPool.Lookup(-188236953));
		writer.WriteElement(StringPool.Lookup(-188237020), StringPool.Lookup(-188237007));
		writer.WriteElement(StringPool.Lookup(-188236810), StringPool.Lookup(-188236858));
		writer.WriteElement(StringPool.Lookup(-188236869), StringPool.Lookup(-188236907));
		writer.WriteElement(StringPool.Lookup(-188237228), StringPool.Lookup(-188237276));
		writer.WriteElement(StringPool.Lookup(-188237076), StringPool.Lookup(-188237060));
		writer.WriteElement(StringPool.Lookup(-188242875), StringPool.Lookup(-188242859));
		writer.WriteElement(StringPool.Lookup(-188237126), StringPool.Lookup(-188237174));
		writer.WriteElement(StringPool.Lookup(-188010193), StringPool.Lookup(-188236462));
	}

	/// <summary>
	/// Order matters. RenderPages must come first, because it can switch on legacy mode and fills
	/// trackers, images and slots. RegisterSlots then writes the header and footer parts before the
	/// main part, and the main part's final WriteDataLimits call needs the page sizes that
	/// rendering produced.
	/// </summary>
	internal override void InitializeHeader()
	{
		RenderPages();
		if (!useLegacyLayout)
		{
			RegisterSlots();
		}
		LabelInfo label = new LabelInfo(false, StringPool.Lookup(-188236537), StringPool.Lookup(-187823900), null);
		Descriptors.Add(label);
		MarkupWriter writer = StreamFactory.CreatePartWriter(StringPool.Lookup(-188243270), Writer, true);
		writer.WriteRaw(StringPool.Lookup(-188236514));
		writer.StartElement(StringPool.Lookup(-188236322));
		WriteViewOptions(writer);
		writer.StartElement(StringPool.Lookup(-188236375));
		// Keeps the last written page so the closing limits use that page's size; it stays null in
		// legacy mode, where the largest page size seen (MaxWidth and MaxHeight) is used instead.
		HighlightTracker lastTracker = null;
		if (!useLegacyLayout)
		{
			foreach (HighlightTracker tracker in pageTrackers)
			{
				lastTracker = tracker;
				WritePage(writer, tracker, tracker.Sheet);
			}
		}
		else
		{
			// Legacy mode writes one picture block per stored image, for indexes 1 up to
			// NextSheetIndex - 1. An index with no SheetKeys entry is skipped.
			for (int i = 1; i < NextSheetIndex; i++)
			{
				string key = i.ToString();
				// This id must match the one WritePageImage registered for the same image, which
				// was built from partCount + 1. The two agree only while partCount is the index
				// plus four when each page image is stored.
				string reserveName = StringPool.Lookup(-187698922) + (i + 5);
				string value = (string)SheetKeys[key];
				if (value == null)
				{
					continue;
				}
				// The stored size text is split on '_' and its first two pieces are written as the
				// picture's two extents, both here and in the raw shape text below.
				string[] parts = value.Split('_');
				string first = parts[0];
				string second = parts[1];
				writer.StartElement(StringPool.Lookup(-188236356));
				writer.StartElement(StringPool.Lookup(-188236410));
				writer.WriteRaw(StringPool.Lookup(-188236408));
				writer.StartElement(StringPool.Lookup(-188236694));
				writer.StartElement(StringPool.Lookup(-188236678));
				writer.WriteElement(StringPool.Lookup(-188236726), StringPool.Lookup(-187721598));
				writer.WriteElement(StringPool.Lookup(-188236706), StringPool.Lookup(-187721598));
				writer.WriteElement(StringPool.Lookup(-188236766), StringPool.Lookup(-187721598));
				writer.WriteElement(StringPool.Lookup(-188236746), StringPool.Lookup(-187721598));
				writer.StartElement(StringPool.Lookup(-188236742));
				writer.WriteElement(StringPool.Lookup(-188021666), first);
				writer.WriteElement(StringPool.Lookup(-188021727), second);
				writer.EndElement();
				writer.WriteRaw(StringPool.Lookup(-188236790));
				writer.StartElement(StringPool.Lookup(-188236603));
				writer.WriteElement(StringPool.Lookup(-187707662), key);
				writer.WriteElement(StringPool.Lookup(-187747854), StringPool.Lookup(-187710988) + key);
				writer.EndElement();
				writer.WriteRaw(StringPool.Lookup(-188236598));
				writer.StartElement(StringPool.Lookup(-187995340));
				writer.StartElement(StringPool.Lookup(-187995388));
				writer.WriteElement(StringPool.Lookup(-187903982), StringPool.Lookup(-188242781));
				writer.StartElement(StringPool.Lookup(-188235927));
				StringBuilder stringBuilder = new StringBuilder(StringPool.Lookup(-188235905));
				// The same key appears twice in the raw text, and the picture id is also written
				// above, so all the references to one image use the same number.
				stringBuilder.Append(key).Append(StringPool.Lookup(-188235944)).Append(StringPool.Lookup(-188235991)).Append(key)
					.Append(StringPool.Lookup(-188235972));
				writer.WriteRaw(stringBuilder.ToString());
				stringBuilder = new StringBuilder(StringPool.Lookup(-188235803));
				stringBuilder.Append(reserveName).Append(StringPool.Lookup(-188235837));
				writer.WriteRaw(stringBuilder.ToString());
				stringBuilder = new StringBuilder(StringPool.Lookup(-188235898));
				stringBuilder.Append(first).Append(StringPool.Lookup(-188236162)).Append(second)
					.Append(StringPool.Lookup(-188236211));
				writer.WriteRaw(stringBuilder.ToString());
				writer.EndElement();
				writer.EndElement();
				writer.EndElement();
				writer.EndElement();
				writer.EndElement();
				writer.EndElement();
				writer.EndElement();
			}
		}
		// Closes the body with the size of the last tracked page. With no tracker (legacy mode or
		// no pages) it falls back to the largest width and height seen across the first pages of
		// all sheets.
		WriteDataLimits(writer, lastTracker == null ? MaxWidth : lastTracker.PageSize[0], lastTracker == null ? MaxHeight : lastTracker.PageSize[1], null);
		writer.EndElement();
		writer.EndElement();
		writer.Flush();
		writer.Finish();
	}

	/// <summary>
	/// The pageSetup argument is not read. The width and height are in pixels and are converted
	/// with the export DPI, so the same page yields different numbers at different resolutions.
	/// </summary>
	private void WriteDataLimits(MarkupWriter writer, double width, double height, PageSetup pageSetup)
	{
		writer.StartElement(StringPool.Lookup(-188236272));
		// Header and footer references go before the size element and only in non-legacy mode,
		// matching the parts that RegisterSlots wrote.
		if (!useLegacyLayout)
		{
			WriteSlotRanges(writer);
		}
		writer.StartElement(StringPool.Lookup(-188236063));
		// Uses the DPI from the image options when they exist; otherwise it falls back to
		// DateConverter3.GetScreenDpi.
		double dpi = ((options.ImageOptions == null) ? DateConverter3.GetScreenDpi() : options.ImageOptions.GetDpi());
		// The point value is multiplied by 20 and rounded half up by adding 0.5 before truncating:
		// 75.0 points gives 1500, and 10.03 points gives 200.6 + 0.5 = 201.1, which truncates to
		// 201.
		writer.WriteElement(StringPool.Lookup(-188236044), ColorCodec.FormatNumber((int)(UnitConverter3.PixelsToPoints(width, dpi) * 20.0 + 0.5)));
		writer.WriteElement(StringPool.Lookup(-188236034), ColorCodec.FormatNumber((int)(UnitConverter3.PixelsToPoints(height, dpi) * 20.0 + 0.5)));
		writer.EndElement();
		writer.WriteRaw(StringPool.Lookup(-188236096));
		writer.WriteRaw(StringPool.Lookup(-188239491));
		writer.EndElement();
	}

	/// <summary>
	/// Forces legacy mode as soon as any sheet has a zoom below 30, or any page spans more than 64
	/// columns. For example, StartColumn 0 and EndColumn 64 gives a difference of 64, which is
	/// greater than 63, so that page alone switches the mode. It returns at the first hit and never
	/// clears the flag.
	/// </summary>
	private void DetectLegacyLayout()
	{
		for (int i = 0; i < Pages.GetWorksheets().Count; i++)
		{
			// A new decoder is built per sheet here, and RenderPages builds another one for the
			// same sheet afterwards.
			ImageDecoder decoder = new ImageDecoder(Pages.GetWorksheets()[i], options.ImageOptions);
			int pageCount = decoder.GetPageCount();
			if (decoder.GetZoom() < 30)
			{
				useLegacyLayout = true;
				return;
			}
			for (int j = 0; j < pageCount; j++)
			{
				CellRange6 range = decoder.GetPageRange(j);
				if (range.EndColumn - range.StartColumn > 63)
				{
					useLegacyLayout = true;
					return;
				}
			}
		}
	}

	/// <summary>
	/// Creates one LookupEntry for each non-empty string. Each entry takes the next partCount
	/// value, the matching offset from the sheet's page setup, and the sheet. The mapping is:
	/// header right to Primary, footer right to Secondary, header left to Tertiary, footer left to
	/// Quaternary, header center to Quinary, footer center to Senary. The strings must not be null,
	/// because Length is read directly. A null bundle returns before anything is counted.
	/// </summary>
	private void AssignSlots(string headerRight, string footerRight, string headerLeft, string footerLeft, string headerCenter, string footerCenter, SlotBundle bundle, Worksheet3 sheet)
	{
		PageSetup pageSetup = sheet.GetPageSetup();
		if (bundle == null)
		{
			return;
		}
		// Each present string advances partCount before it is stored. With only the header left
		// and footer center set, and partCount at 7, Tertiary gets 8 and Senary gets 9.
		if (headerRight.Length > 0)
		{
			partCount++;
			bundle.PrimarySlot = new LookupEntry(headerRight, partCount, pageSetup.HeaderRightOffset, sheet);
		}
		if (footerRight.Length > 0)
		{
			partCount++;
			bundle.SecondarySlot = new LookupEntry(footerRight, partCount, pageSetup.FooterRightOffset, sheet);
		}
		if (headerLeft.Length > 0)
		{
			partCount++;
			bundle.TertiarySlot = new LookupEntry(headerLeft, partCount, pageSetup.HeaderLeftOffset, sheet);
		}
		if (footerLeft.Length > 0)
		{
			partCount++;
			bundle.QuaternarySlot = new LookupEntry(footerLeft, partCount, pageSetup.FooterLeftOffset, sheet);
		}
		if (headerCenter.Length > 0)
		{
			partCount++;
			bundle.QuinarySlot = new LookupEntry(headerCenter, partCount, pageSetup.HeaderCenterOffset, sheet);
		}
		if (footerCenter.Length > 0)
		{
			partCount++;
			bundle.SenarySlot = new LookupEntry(footerCenter, partCount, pageSetup.FooterCenterOffset, sheet);
		}
	}

	/// <summary>
	/// Reads all six header and footer strings of a sheet. If every one is empty it returns;
	/// otherwise it builds the shared bundle only once, so later sheets with their own text leave
	/// the first sheet's bundle untouched.
	/// </summary>
	private void CollectHeaderFooter(Worksheet3 sheet)
	{
		PageSetup pageSetup = sheet.GetPageSetup();
		string headerRight = pageSetup.GetHeaderFooter(true, StringKind.Right);
		string footerRight = pageSetup.GetHeaderFooter(false, StringKind.Right);
		string headerLeft = pageSetup.GetHeaderFooter(true, StringKind.Left);
		string footerLeft = pageSetup.GetHeaderFooter(false, StringKind.Left);
		string headerCenter = pageSetup.GetHeaderFooter(true, StringKind.Center);
		string footerCenter = pageSetup.GetHeaderFooter(false, StringKind.Center);
		if (headerRight.Length <= 0 && footerRight.Length <= 0 && headerLeft.Length <= 0 && footerLeft.Length <= 0 && headerCenter.Length <= 0 && footerCenter.Length <= 0)
		{
			return;
		}
		if (slots == null)
		{
			slots = new SlotBundle();
			// The four flags come from the same sheet as the entries, so the bundle reflects only
			// that first sheet's page setup.
			slots.FlagOne = pageSetup.GetScaleWithDocument();
			slots.FlagTwo = pageSetup.GetAlignWithMargins();
			slots.FlagThree = pageSetup.GetDifferentFirst();
			slots.FlagFour = pageSetup.GetDifferentOddEven();
			slots.Sheet = sheet;
			AssignSlots(headerRight, footerRight, headerLeft, footerLeft, headerCenter, footerCenter, slots, sheet);
		}
	}

	/// <summary>
	/// Renders every page of every sheet. It also records the largest first-page width and height
	/// across all sheets in MaxWidth and MaxHeight. In legacy mode each page is stored as a picture
	/// through WritePageImage; otherwise each page yields a tracker whose rows and images are kept
	/// for WritePage. Header and footer text is gathered after each sheet, and only in non-legacy
	/// mode.
	/// </summary>
	internal void RenderPages()
	{
		DetectLegacyLayout();
		float[] size = new float[2];
		for (int i = 0; i < Pages.GetWorksheets().Count; i++)
		{
			Worksheet3 sheet = Pages.GetWorksheets()[i];
			ImageDecoder decoder = new ImageDecoder(sheet, options.ImageOptions);
			int pageCount = decoder.GetPageCount();
			// A fresh array per sheet. Every tracker of that sheet shares this same array, so all
			// of its pages report the first page's size.
			size = new float[2];
			for (int j = 0; j < pageCount; j++)
			{
				// Only the first page of a sheet is measured; later pages reuse its size. A sheet
				// with no pages leaves the size at 0 and renders nothing.
				if (j == 0)
				{
					float[] pageSize = ComputeSize(decoder, options.ImageOptions, j);
					size[0] = pageSize[0];
					size[1] = pageSize[1];
					if (size[0] > MaxWidth)
					{
						MaxWidth = size[0];
					}
					if (size[1] > MaxHeight)
					{
						MaxHeight = size[1];
					}
				}
				if (useLegacyLayout)
				{
					MemoryStream memoryStream = new MemoryStream();
					try
					{
						decoder.RenderPage(j, memoryStream);
						// The float size is truncated to int here. The stream's full contents
						// become one stored picture.
						WritePageImage(memoryStream, (int)size[0], (int)size[1]);
					}
					finally
					{
						memoryStream.Dispose();
					}
					continue;
				}
				MemoryStream pageStream = new MemoryStream();
				try
				{
					// IsLastPage is true only for the final page of the final sheet, and
					// IsLastOfSheet for the final page of each sheet; WritePage uses both to
					// decide what to write after the page.
					HighlightTracker tracker = new HighlightTracker(sheet)
					{
						IsLastPage = i == Pages.GetWorksheets().Count - 1 && j == pageCount - 1,
						IsLastOfSheet = j == pageCount - 1,
						PageSize = size
					};
					// Only the tracker's gathered rows and images are kept; the rendered stream
					// itself is disposed right after.
					decoder.RenderPage(j, pageStream, tracker);
					pageTrackers.Add(tracker);
					ImagePart[] images = tracker.Images;
					foreach (ImagePart image in images)
					{
						// Each picture on the page is stored now, so it has an Index and a
						// SheetKeys entry before WriteCellImages looks for it.
						AddImage(image);
					}
				}
				finally
				{
					pageStream?.Dispose();
				}
			}
			if (!useLegacyLayout)
			{
				CollectHeaderFooter(sheet);
			}
		}
	}

	/// <summary>
	/// When the settings hold non-empty text under key 8192, a row 12.75 high is put at the top of
	/// the page. Its single cell spans the whole tracked area: StartColumn 2 to EndColumn 6 gives a
	/// span of 5. It uses a red, bold, italic font of size 10 and an empty fill color, so WriteCell
	/// writes no fill for it.
	/// </summary>
	private void AddNoticeRow(HighlightTracker tracker)
	{
		string text = Pages.Settings.GetText(8192);
		if (!string.IsNullOrEmpty(text))
		{
			SampleRecorder row = new SampleRecorder(0, 12.75f);
			CellBox cell = new CellBox();
			row.Samples.Add(cell);
			CellFormat7 format = new CellFormat7(Pages.GetWorksheets());
			format.GetFont().SetName(StringPool.Lookup(-187699756));
			format.GetFont().SetSize(10);
			format.GetFont().SetColor(Color.Red);
			format.GetFont().SetBold(true);
			format.GetFont().SetItalic(true);
			cell.Text = text;
			cell.Trim = tracker.Area.EndColumn - tracker.Area.StartColumn + 1;
			cell.Family = format.GetFont();
			cell.Color = Color.Empty;
			tracker.Rows.Insert(0, row);
		}
	}

	/// <summary>
	/// Writes one page of cells. It calls Prepare on the tracker first, then writes the page-level
	/// block, adding the margin elements only when the sheet has custom margins. Next it adds the
	/// optional notice row and writes each row. Every page except the very last is followed by a
	/// separating block.
	/// </summary>
	private void WritePage(MarkupWriter writer, HighlightTracker tracker, Worksheet3 sheet)
	{
		tracker.Prepare();
		writer.StartElement(StringPool.Lookup(-188239567));
		writer.StartElement(StringPool.Lookup(-188239611));
		writer.WriteRaw(StringPool.Lookup(-188239605));
		if (sheet.GetPageSetup().HasCustomMargins())
		{
			writer.StartElement(StringPool.Lookup(-188239375));
			writer.WriteRaw(StringPool.Lookup(-188239422));
			writer.WriteRaw(StringPool.Lookup(-188239476));
			writer.WriteRaw(StringPool.Lookup(-188239799));
			writer.WriteRaw(StringPool.Lookup(-188239852));
			writer.WriteRaw(StringPool.Lookup(-188239664));
			writer.WriteRaw(StringPool.Lookup(-188239714));
			writer.EndElement();
		}
		writer.WriteRaw(StringPool.Lookup(-188239068));
		writer.WriteRaw(StringPool.Lookup(-188239104));
		writer.WriteRaw(StringPool.Lookup(-188238972));
		writer.EndElement();
		writer.StartElement(StringPool.Lookup(-188239321));
		writer.WriteRaw(StringPool.Lookup(-188239305));
		writer.WriteRaw(StringPool.Lookup(-188239305));
		writer.EndElement();
		// Runs on each WritePage call, so every page gets its own notice row above its rows.
		AddNoticeRow(tracker);
		foreach (SampleRecorder row in tracker.Rows)
		{
			WriteRow(writer, row, tracker);
		}
		writer.EndElement();
		if (!tracker.IsLastPage)
		{
			writer.StartElement(StringPool.Lookup(-188236356));
			// At the end of each sheet but the last, the separator carries WriteDataLimits with
			// that sheet's page size. The last sheet's limits are written once by
			// InitializeHeader.
			if (tracker.IsLastOfSheet)
			{
				writer.StartElement(StringPool.Lookup(-188239339));
				WriteDataLimits(writer, tracker.PageSize[0], tracker.PageSize[1], null);
				writer.EndElement();
			}
			writer.StartElement(StringPool.Lookup(-188236410));
			writer.WriteRaw(StringPool.Lookup(-188239335));
			writer.EndElement();
			writer.EndElement();
		}
	}

	/// <summary>
	/// Rows without samples are skipped. Otherwise the row's height is written, and its cells are
	/// written left to right through a shared column cursor.
	/// </summary>
	private void WriteRow(MarkupWriter writer, SampleRecorder row, HighlightTracker tracker)
	{
		if (row.Samples.Count <= 0)
		{
			return;
		}
		row.ComputeDurations();
		writer.StartElement(StringPool.Lookup(-188239107));
		writer.StartElement(StringPool.Lookup(-188239162));
		writer.StartElement(StringPool.Lookup(-188239147));
		// The cast binds before the multiply, so the height is truncated first: an interval of
		// 12.75 gives 12 * 20 = 240, not 255.
		int height = (int)row.Interval * 20;
		writer.WriteElement(StringPool.Lookup(-188239196), height.ToString());
		writer.WriteElement(StringPool.Lookup(-188239192), StringPool.Lookup(-188239170));
		writer.EndElement();
		writer.EndElement();
		// Passed by reference so each WriteCell call can move it past the columns a spanning cell
		// covers.
		int nextColumn = 0;
		foreach (CellBox cell in row.Samples)
		{
			WriteCell(writer, cell, tracker, ref nextColumn);
		}
		writer.EndElement();
	}

	/// <summary>
	/// Writes nothing when the format lacks the given border flag. Otherwise it writes three fixed
	/// values and, when the border has a color, that color with the alpha byte removed.
	/// </summary>
	private void WriteBorder(MarkupWriter writer, CellFormat7 format, BorderFlags3 flag, BorderSide side, string elementName)
	{
		if (!format.HasBorder(flag))
		{
			return;
		}
		BorderLine border = format.GetBorders()[side];
		writer.StartElement(elementName);
		writer.WriteElement(StringPool.Lookup(-188239196), StringPool.Lookup(-187867513));
		writer.WriteElement(StringPool.Lookup(-188239230), StringPool.Lookup(-187771486));
		writer.WriteElement(StringPool.Lookup(-188239209), StringPool.Lookup(-187721598));
		Color color = border.GetColor();
		if (!color.IsEmpty)
		{
			// Masking keeps the low 24 bits: an ARGB value of 0xFFFF0000 becomes 0xFF0000 before
			// it is formatted.
			writer.WriteElement(StringPool.Lookup(-188238491), StringConverter.FormatIntSpecF(color.ToArgb() & 0xFFFFFF));
		}
		writer.EndElement();
	}

	/// <summary>
	/// Skips any cell that starts before the cursor, because an earlier cell's span covers it. A
	/// cell at Align 2 with Trim 3 moves the cursor to 5, so the cells at 3 and 4 are skipped and
	/// the cell at 5 is written.
	/// </summary>
	private void WriteCell(MarkupWriter writer, CellBox cell, HighlightTracker tracker, ref int nextColumn)
	{
		if (nextColumn > cell.Align)
		{
			return;
		}
		nextColumn = cell.Align + cell.Trim;
		writer.StartElement(StringPool.Lookup(-188238485));
		writer.StartElement(StringPool.Lookup(-188238468));
		int width;
		// A cell spanning more than one column takes its width from cell.Height and also writes
		// the span count. A single-column cell uses cell.Width. In both cases the value is
		// truncated before it is multiplied by 20.
		if (cell.Trim > 1)
		{
			width = (int)cell.Height * 20;
			writer.StartElement(StringPool.Lookup(-188238525));
			writer.WriteElement(StringPool.Lookup(-188236044), width.ToString());
			writer.WriteElement(StringPool.Lookup(-188238505), StringPool.Lookup(-188238502));
			writer.EndElement();
			writer.StartElement(StringPool.Lookup(-188238548));
			writer.WriteElement(StringPool.Lookup(-188239196), cell.Trim.ToString());
			writer.EndElement();
		}
		else
		{
			width = (int)cell.Width * 20;
			writer.StartElement(StringPool.Lookup(-188238525));
			writer.WriteElement(StringPool.Lookup(-188236044), width.ToString());
			writer.WriteElement(StringPool.Lookup(-188238505), StringPool.Lookup(-188238502));
			writer.EndElement();
		}
		// Borders are written in a fixed order: top, left, bottom, right. Each side is written
		// only if its own flag is set.
		if (cell.FamilyInfo != null && cell.FamilyInfo.HasBorders())
		{
			writer.StartElement(StringPool.Lookup(-188238529));
			WriteBorder(writer, cell.FamilyInfo, BorderFlags3.TopBorderType, BorderSide.TopBorder, StringPool.Lookup(-188238583));
			WriteBorder(writer, cell.FamilyInfo, BorderFlags3.LeftBorderType, BorderSide.LeftBorder, StringPool.Lookup(-188238563));
			WriteBorder(writer, cell.FamilyInfo, BorderFlags3.BottomBorderType, BorderSide.BottomBorder, StringPool.Lookup(-188238368));
			WriteBorder(writer, cell.FamilyInfo, BorderFlags3.RightBorderType, BorderSide.RightBorder, StringPool.Lookup(-188238351));
			writer.EndElement();
		}
		// Stacked takes priority over Wrap when choosing the value written.
		if (cell.Wrap > 1 || cell.Stacked)
		{
			writer.StartElement(StringPool.Lookup(-188238393));
			if (cell.Stacked)
			{
				writer.WriteElement(StringPool.Lookup(-188239196), StringPool.Lookup(-187955972));
			}
			else
			{
				writer.WriteElement(StringPool.Lookup(-188239196), StringPool.Lookup(-188238380));
			}
			writer.EndElement();
		}
		writer.StartElement(StringPool.Lookup(-188238374));
		writer.WriteElement(StringPool.Lookup(-188239196), TextLookup.VerticalAlignmentName(cell.Bold));
		writer.EndElement();
		// Cells with an empty color, such as the notice row, get no fill.
		if (!cell.Color.IsEmpty)
		{
			WritePattern(writer, cell);
		}
		writer.EndElement();
		writer.StartElement(StringPool.Lookup(-188236356));
		writer.StartElement(StringPool.Lookup(-188239339));
		writer.StartElement(StringPool.Lookup(-188238421));
		writer.WriteElement(StringPool.Lookup(-188239196), TextLookup.HorizontalAlignmentName(cell.Regular));
		writer.EndElement();
		writer.EndElement();
		writer.StartElement(StringPool.Lookup(-188236410));
		writer.StartElement(StringPool.Lookup(-188238404));
		WriteFont(writer, cell);
		writer.EndElement();
		// Stacked cells get no text run; any pictures anchored to them are still written.
		if (!cell.Stacked)
		{
			writer.StartElement(StringPool.Lookup(-188238464));
			writer.WriteText(cell.Text);
			writer.EndElement();
		}
		WriteCellImages(writer, cell, tracker, nextColumn);
		writer.EndElement();
		writer.EndElement();
		writer.EndElement();
	}

	/// <summary>
	/// Writes a fill with two fixed values and the cell color formatted by ColorCodec.FormatColor.
	/// </summary>
	private void WritePattern(MarkupWriter writer, CellBox cell)
	{
		writer.StartElement(StringPool.Lookup(-188238454));
		writer.WriteElement(StringPool.Lookup(-188239196), StringPool.Lookup(-188073750));
		writer.WriteElement(StringPool.Lookup(-188238491), StringPool.Lookup(-187885819));
		string colorName = ColorCodec.FormatColor(cell.Color);
		writer.WriteElement(StringPool.Lookup(-188238434), colorName);
		writer.EndElement();
	}

	/// <summary>
	/// The size is doubled, so a size of 10 is written as 20. The color is written only when the
	/// font has one, again with the alpha byte removed.
	/// </summary>
	private void WriteFont(MarkupWriter writer, CellBox cell)
	{
		FontSpec font = cell.Family;
		writer.StartElement(StringPool.Lookup(-188238739));
		writer.WriteElement(StringPool.Lookup(-188238734), font.GetName());
		writer.EndElement();
		writer.StartElement(StringPool.Lookup(-188239230));
		int size = font.GetSize() * 2;
		writer.WriteElement(StringPool.Lookup(-188239196), size.ToString());
		writer.EndElement();
		writer.StartElement(StringPool.Lookup(-188238784));
		writer.WriteElement(StringPool.Lookup(-188239196), TextLookup.BooleanName(cell.Family.IsItalic()));
		writer.EndElement();
		writer.StartElement(StringPool.Lookup(-188238774));
		writer.WriteElement(StringPool.Lookup(-188239196), TextLookup.BooleanName(cell.Family.IsBold()));
		writer.EndElement();
		writer.StartElement(StringPool.Lookup(-188238756));
		writer.WriteElement(StringPool.Lookup(-188239196), TextLookup.ErrorValueName(cell.Family.GetUnderline()));
		writer.EndElement();
		if (cell.Family.HasColor())
		{
			writer.StartElement(StringPool.Lookup(-188238491));
			Color color = cell.Family.GetColor();
			writer.WriteElement(StringPool.Lookup(-188239196), StringConverter.FormatIntSpecF(color.ToArgb() & 0xFFFFFF));
			writer.EndElement();
		}
	}

	/// <summary>
	/// Encodes the picture as PNG and stores it under the next index. It sets image.Index so
	/// WriteCellImages can find its SheetKeys entry, and registers an Elements entry whose id is
	/// the index plus 5. Index 1 gives id suffix 6, which is what WriteCellImages rebuilds.
	/// </summary>
	private void AddImage(ImagePart image)
	{
		MemoryStream memoryStream = new MemoryStream();
		try
		{
			image.Picture.Save(memoryStream, ImageFormatCode.Png);
			memoryStream.Seek(0L, SeekOrigin.Begin);
			int width = image.Width;
			int height = image.Height;
			string key = NextSheetIndex.ToString();
			string reserveName = StringPool.Lookup(-187698922) + (NextSheetIndex + 5);
			image.Index = NextSheetIndex;
			string fileName = StringPool.Lookup(-187710988) + key + StringPool.Lookup(-187705033);
			// GetBuffer can be longer than the data written, so the explicit Length limits the
			// bytes stored.
			BinaryPartWriter.WriteEntry(Writer, StringPool.Lookup(-188238810) + fileName, memoryStream.GetBuffer(), 0, (int)memoryStream.Length);
			FileEntry entry = new FileEntry(reserveName, StringPool.Lookup(-187706089), StringPool.Lookup(-187919162) + fileName, null);
			Elements.Add(entry);
			partCount++;
			// The width and height are converted with PointsToPixels before they are joined;
			// WritePageImage stores its sizes as given.
			SheetKeys.Add(key, UnitConverter3.PointsToPixels(width) + StringPool.Lookup(-187701736) + UnitConverter3.PointsToPixels(height));
			NextSheetIndex++;
		}
		finally
		{
			memoryStream.Dispose();
		}
	}

	/// <summary>
	/// Writes every picture on the page whose Row equals cell.Weight and whose Column equals
	/// cell.Align, so a picture is emitted only inside the cell at its anchor. A picture without a
	/// SheetKeys entry is skipped. The nextColumn argument is not read.
	/// </summary>
	private void WriteCellImages(MarkupWriter writer, CellBox cell, HighlightTracker tracker, int nextColumn)
	{
		foreach (ImagePart image in tracker.Images)
		{
			if (image.Row != cell.Weight || image.Column != cell.Align)
			{
				continue;
			}
			int index = image.Index;
			string key = index.ToString();
			string reserveName = StringPool.Lookup(-187698922) + (index + 5);
			string value = (string)SheetKeys[key];
			if (value == null)
			{
				continue;
			}
			string[] parts = value.Split('_');
			string first = parts[0];
			string second = parts[1];
			writer.StartElement(StringPool.Lookup(-188236694));
			writer.StartElement(StringPool.Lookup(-188238800));
			writer.WriteElement(StringPool.Lookup(-188236726), StringPool.Lookup(-187721598));
			writer.WriteElement(StringPool.Lookup(-188236706), StringPool.Lookup(-187721598));
			writer.WriteElement(StringPool.Lookup(-188236766), StringPool.Lookup(-187721598));
			writer.WriteElement(StringPool.Lookup(-188236746), StringPool.Lookup(-187721598));
			writer.WriteElement(StringPool.Lookup(-188238848), StringPool.Lookup(-187721598));
			// Margin 2 gives (2 + 10) * 5 = 60.
			int offset = (image.Margin + 10) * 5;
			writer.WriteElement(StringPool.Lookup(-188238832), offset.ToString());
			writer.WriteElement(StringPool.Lookup(-188238609), StringPool.Lookup(-187721598));
			writer.WriteElement(StringPool.Lookup(-187748123), StringPool.Lookup(-187721598));
			writer.WriteElement(StringPool.Lookup(-188238593), StringPool.Lookup(-187720485));
			writer.WriteElement(StringPool.Lookup(-188238648), StringPool.Lookup(-187720485));
			writer.StartElement(StringPool.Lookup(-188238683));
			writer.WriteElement(StringPool.Lookup(-187886137), StringPool.Lookup(-187721598));
			writer.WriteElement(StringPool.Lookup(-187830158), StringPool.Lookup(-187721598));
			writer.EndElement();
			// The stored width and height scales are turned into whole percentages before they go
			// into the raw size text.
			int widthScale = UnitConverter3.ToPercent(image.WidthScale);
			writer.StartElement(StringPool.Lookup(-188238666));
			writer.WriteElement(StringPool.Lookup(-188238717), StringPool.Lookup(-188238692));
			writer.WriteRaw(StringPool.Lookup(-188237975) + widthScale + StringPool.Lookup(-188238012));
			writer.EndElement();
			int heightScale = UnitConverter3.ToPercent(image.HeightScale);
			writer.StartElement(StringPool.Lookup(-188237998));
			writer.WriteElement(StringPool.Lookup(-188238717), StringPool.Lookup(-188238692));
			writer.WriteRaw(StringPool.Lookup(-188237975) + heightScale + StringPool.Lookup(-188238012));
			writer.EndElement();
			writer.StartElement(StringPool.Lookup(-188236742));
			writer.WriteElement(StringPool.Lookup(-188021666), first);
			writer.WriteElement(StringPool.Lookup(-188021727), second);
			writer.EndElement();
			writer.WriteRaw(StringPool.Lookup(-188236790));
			writer.WriteRaw(StringPool.Lookup(-188238033));
			writer.StartElement(StringPool.Lookup(-188236603));
			writer.WriteElement(StringPool.Lookup(-187707662), key);
			writer.WriteElement(StringPool.Lookup(-187747854), StringPool.Lookup(-187710988) + key);
			writer.EndElement();
			writer.WriteRaw(StringPool.Lookup(-188238022));
			writer.StartElement(StringPool.Lookup(-187995340));
			writer.WriteElement(StringPool.Lookup(-187906083), StringPool.Lookup(-187906141));
			writer.StartElement(StringPool.Lookup(-187995388));
			writer.WriteElement(StringPool.Lookup(-187903982), StringPool.Lookup(-188242781));
			writer.StartElement(StringPool.Lookup(-188235927));
			writer.WriteElement(StringPool.Lookup(-188242733), StringPool.Lookup(-188242781));
			StringBuilder stringBuilder = new StringBuilder(StringPool.Lookup(-188235905));
			stringBuilder.Append(key).Append(StringPool.Lookup(-188235944)).Append(StringPool.Lookup(-188235991)).Append(key)
				.Append(StringPool.Lookup(-188235972));
			writer.WriteRaw(stringBuilder.ToString());
			stringBuilder = new StringBuilder(StringPool.Lookup(-188235803));
			stringBuilder.Append(reserveName).Append(StringPool.Lookup(-188235837));
			writer.WriteRaw(stringBuilder.ToString());
			stringBuilder = new StringBuilder(StringPool.Lookup(-188235898));
			stringBuilder.Append(first).Append(StringPool.Lookup(-188236162)).Append(second)
				.Append(StringPool.Lookup(-188236211));
			writer.WriteRaw(stringBuilder.ToString());
			writer.EndElement();
			writer.EndElement();
			writer.EndElement();
			writer.EndElement();
			writer.EndElement();
		}
	}

	/// <summary>
	/// Stores one rendered legacy page under the next index. Its id is built from partCount + 1
	/// rather than from the index, and the width and height are recorded as they were passed in.
	/// </summary>
	internal override void WritePageImage(MemoryStream imageStream, int width, int height)
	{
		string key = NextSheetIndex.ToString();
		string reserveName = StringPool.Lookup(-187698922) + (partCount + 1);
		NextSheetIndex++;
		string fileName = StringPool.Lookup(-187710988) + key + StringPool.Lookup(-187704994);
		BinaryPartWriter.WriteEntry(Writer, StringPool.Lookup(-188238810) + fileName, imageStream.GetBuffer(), 0, (int)imageStream.Length);
		FileEntry entry = new FileEntry(reserveName, StringPool.Lookup(-187706089), StringPool.Lookup(-187919162) + fileName, null);
		Elements.Add(entry);
		partCount++;
		SheetKeys.Add(key, width + StringPool.Lookup(-187701736) + height);
	}

	/// <summary>
	/// Adds five fixed descriptors, then opens the embedded template package into Sink and copies
	/// five parts from it. Sink must be set before AddTemplatePart runs, because that method reads
	/// from it.
	/// </summary>
	internal override void RegisterDescriptors()
	{
		LabelInfo label = null;
		label = new LabelInfo(true, null, StringPool.Lookup(-187701281), StringPool.Lookup(-187701330));
		Descriptors.Add(label);
		label = new LabelInfo(true, null, StringPool.Lookup(-187701325), StringPool.Lookup(-187701373));
		Descriptors.Add(label);
		label = new LabelInfo(true, null, StringPool.Lookup(-187814377), StringPool.Lookup(-187849597));
		Descriptors.Add(label);
		label = new LabelInfo(true, null, StringPool.Lookup(-187701355), StringPool.Lookup(-187701686));
		Descriptors.Add(label);
		label = new LabelInfo(true, null, StringPool.Lookup(-187701665), StringPool.Lookup(-187701707));
		Descriptors.Add(label);
		Stream resourceStream = ResourceLoader.GetResourceStream(StringPool.Lookup(-188237927));
		Sink = Package.Open(resourceStream);
		AddTemplatePart(StringPool.Lookup(-188238217), StringPool.Lookup(-188238259), StringPool.Lookup(-187908106), StringPool.Lookup(-187923050), StringPool.Lookup(-187935706));
		AddTemplatePart(StringPool.Lookup(-188238307), StringPool.Lookup(-188238091), StringPool.Lookup(-188053354), StringPool.Lookup(-188238201), StringPool.Lookup(-187939883));
		AddTemplatePart(StringPool.Lookup(-188249776), StringPool.Lookup(-188249803), StringPool.Lookup(-188043108), StringPool.Lookup(-188249664), StringPool.Lookup(-188249698));
		AddTemplatePart(StringPool.Lookup(-188249996), StringPool.Lookup(-187899820), StringPool.Lookup(-188042357), StringPool.Lookup(-187921240), StringPool.Lookup(-188043259));
		AddTemplatePart(StringPool.Lookup(-188250040), StringPool.Lookup(-188250077), StringPool.Lookup(-188043216), StringPool.Lookup(-188249860), StringPool.Lookup(-188249976));
	}

	/// <summary>
	/// Copies the named part from Sink to the output, then registers a descriptor for it and an
	/// Elements entry. Each call adds one to partCount, so five template parts raise it by five.
	/// </summary>
	internal void AddTemplatePart(string partName, string contentType, string relationshipType, string target, string location)
	{
		StreamWriterBase.TryWriteMatching(Sink, Writer, partName, partName, false);
		LabelInfo label = new LabelInfo(false, StringPool.Lookup(-187744852) + partName, contentType, null);
		Descriptors.Add(label);
		FileEntry entry = new FileEntry(relationshipType, target, location, null);
		Elements.Add(entry);
		partCount++;
	}

	/// <summary>
	/// Numbers the header parts and the footer parts separately, each from 1, in left, center,
	/// right order. For example, a header with only center and right text gives center 1 and right
	/// 2, and a footer with only left text gives left 1.
	/// </summary>
	private void RegisterSlots()
	{
		if (slots == null)
		{
			return;
		}
		int number = 0;
		if (HasEntry(slots.TertiarySlot))
		{
			AddCacheEntry(slots.TertiarySlot, ++number);
		}
		if (HasEntry(slots.QuinarySlot))
		{
			AddCacheEntry(slots.QuinarySlot, ++number);
		}
		if (HasEntry(slots.PrimarySlot))
		{
			AddCacheEntry(slots.PrimarySlot, ++number);
		}
		number = 0;
		if (HasEntry(slots.QuaternarySlot))
		{
			AddSlicerEntry(slots.QuaternarySlot, ++number);
		}
		if (HasEntry(slots.SenarySlot))
		{
			AddSlicerEntry(slots.SenarySlot, ++number);
		}
		if (HasEntry(slots.SecondarySlot))
		{
			AddSlicerEntry(slots.SecondarySlot, ++number);
		}
	}

	/// <summary>
	/// True for any non-null entry.
	/// </summary>
	private bool HasEntry(LookupEntry entry)
	{
		bool result = false;
		if (entry != null)
		{
			result = true;
		}
		return result;
	}

	/// <summary>
	/// Sets the entry's number, writes the header part under a path built from that number, and
	/// registers a descriptor and an Elements entry. The entry's id suffix is entry.Offset, the
	/// same value WriteSlotRanges writes, so both references point to the same part.
	/// </summary>
	private void AddCacheEntry(LookupEntry entry, int number)
	{
		entry.Priority = number;
		string path = StringPool.Lookup(-187846505) + number + StringPool.Lookup(-187721571);
		WriteCachePart(path, entry);
		LabelInfo label = new LabelInfo(false, StringPool.Lookup(-188249244) + path, StringPool.Lookup(-188249237), null);
		Descriptors.Add(label);
		FileEntry fileEntry = new FileEntry(StringPool.Lookup(-187698922) + entry.Offset, StringPool.Lookup(-188249285), path, null);
		Elements.Add(fileEntry);
	}

	/// <summary>
	/// The footer counterpart of AddCacheEntry, with its own path prefix and type strings but the
	/// same number and id scheme.
	/// </summary>
	private void AddSlicerEntry(LookupEntry entry, int number)
	{
		entry.Priority = number;
		string path = StringPool.Lookup(-187846482) + number + StringPool.Lookup(-187721571);
		WriteSlicerPart(path, entry);
		LabelInfo label = new LabelInfo(false, StringPool.Lookup(-188249244) + path, StringPool.Lookup(-188249142), null);
		Descriptors.Add(label);
		FileEntry fileEntry = new FileEntry(StringPool.Lookup(-187698922) + entry.Offset, StringPool.Lookup(-188249190), path, null);
		Elements.Add(fileEntry);
	}

	/// <summary>
	/// Builds the header part: the same fixed settings as the main part, a fixed block, then one
	/// element per value of the entry.
	/// </summary>
	private void WriteCachePart(string path, LookupEntry entry)
	{
		MarkupWriter writer = StreamFactory.CreatePartWriter(StringPool.Lookup(-188249547) + path, Writer, true);
		writer.WriteRaw(StringPool.Lookup(-188236514));
		writer.StartElement(StringPool.Lookup(-188249543));
		WriteFullViewOptions(writer);
		writer.StartElement(StringPool.Lookup(-188236356));
		writer.StartElement(StringPool.Lookup(-188239339));
		writer.WriteRaw(StringPool.Lookup(-188249587));
		writer.EndElement();
		WriteEntryValues(writer, entry);
		writer.EndElement();
		writer.EndElement();
		writer.Finish();
	}

	/// <summary>
	/// Identical in shape to WriteCachePart; only the root element and the fixed raw block differ.
	/// </summary>
	private void WriteSlicerPart(string path, LookupEntry entry)
	{
		MarkupWriter writer = StreamFactory.CreatePartWriter(StringPool.Lookup(-188249547) + path, Writer, true);
		writer.WriteRaw(StringPool.Lookup(-188236514));
		writer.StartElement(StringPool.Lookup(-188249364));
		WriteFullViewOptions(writer);
		writer.StartElement(StringPool.Lookup(-188236356));
		writer.StartElement(StringPool.Lookup(-188239339));
		writer.WriteRaw(StringPool.Lookup(-188249360));
		writer.EndElement();
		WriteEntryValues(writer, entry);
		writer.EndElement();
		writer.EndElement();
		writer.Finish();
	}

	/// <summary>
	/// A null Values array writes nothing. Otherwise each value becomes its own element, and its
	/// index is passed on so BuildConditions can add the extra leading run for positions 1 and 2.
	/// </summary>
	private void WriteEntryValues(MarkupWriter writer, LookupEntry entry)
	{
		string[] values = entry.Values;
		if (values == null)
		{
			return;
		}
		for (int i = 0; i < values.Length; i++)
		{
			writer.StartElement(StringPool.Lookup(-188236410));
			string text = BuildConditions(values[i], entry.Handler, i);
			writer.WriteRaw(text);
			writer.EndElement();
		}
	}

	/// <summary>
	/// Splits the value into runs using the sheet's page setup and returns null when there are
	/// none. Positions 1 and 2 start with a different fixed run; other positions have none. Runs of
	/// kinds other than Text and PageNumber are ignored.
	/// </summary>
	private string BuildConditions(string value, Worksheet3 sheet, int position)
	{
		FormatRun[] runs = sheet.GetPageSetup().GetRuns(value);
		if (runs == null || runs.Length == 0)
		{
			return null;
		}
		StringBuilder stringBuilder = new StringBuilder();
		switch (position)
		{
		case 1:
			stringBuilder.Append(StringPool.Lookup(-188249389));
			stringBuilder.Append(StringPool.Lookup(-188249433));
			stringBuilder.Append(StringPool.Lookup(-188248728));
			break;
		case 2:
			stringBuilder.Append(StringPool.Lookup(-188249389));
			stringBuilder.Append(StringPool.Lookup(-188248705));
			stringBuilder.Append(StringPool.Lookup(-188248728));
			break;
		}
		string prefix = string.Empty;
		foreach (FormatRun run in runs)
		{
			switch (run.GetKind())
			{
			case CellKind.Text:
				// A text run equal to either of the two marker strings is not written. It is held
				// as a prefix and put in front of the next value written, and it is lost if no run
				// follows it.
				if (run.GetText().Equals(StringPool.Lookup(-187721542)) || run.GetText().Equals(StringPool.Lookup(-187751704)))
				{
					prefix = run.GetText();
					continue;
				}
				stringBuilder.Append(StringPool.Lookup(-188249389));
				AppendFont(run.Style, stringBuilder);
				prefix = AppendValue(run.GetText(), prefix, stringBuilder);
				stringBuilder.Append(StringPool.Lookup(-188248728));
				break;
			case CellKind.PageNumber:
				stringBuilder.Append(StringPool.Lookup(-188249389));
				AppendFont(run.Style, stringBuilder);
				// The number written is the sheet index plus one, so the sheet at index 0 gives
				// "1".
				prefix = AppendValue((sheet.GetIndex() + 1).ToString(), prefix, stringBuilder);
				stringBuilder.Append(StringPool.Lookup(-188248728));
				break;
			}
		}
		return stringBuilder.ToString();
	}

	/// <summary>
	/// Puts the pending prefix in front of the value, wraps it, and returns an empty string so the
	/// caller's prefix is used only once.
	/// </summary>
	private string AppendValue(string value, string prefix, StringBuilder builder)
	{
		string text = value;
		if (prefix != string.Empty)
		{
			text = prefix + text;
		}
		builder.Append(StringPool.Lookup(-188248831) + text + StringPool.Lookup(-188248811));
		return string.Empty;
	}

	/// <summary>
	/// Writes nothing for a null font. The name is written three times unless it is empty or equals
	/// the fixed default name. A positive size is written doubled in two places, so 11 gives 22.
	/// Italic and bold each add two fixed elements, and underline is added only when it differs
	/// from cfz.None.
	/// </summary>
	private void AppendFont(FontSpec font, StringBuilder builder)
	{
		if (font != null)
		{
			builder.Append(StringPool.Lookup(-188248808));
			string name = font.GetName();
			if (!string.IsNullOrEmpty(name) && !name.Equals(StringPool.Lookup(-187815500)))
			{
				builder.Append(StringPool.Lookup(-188248594) + name + StringPool.Lookup(-188248640) + name + StringPool.Lookup(-188248622) + name + StringPool.Lookup(-187883294));
			}
			int size = font.GetSize();
			if (size > 0)
			{
				builder.Append(StringPool.Lookup(-188248670) + size * 2 + StringPool.Lookup(-187883294));
				builder.Append(StringPool.Lookup(-188248642) + size * 2 + StringPool.Lookup(-187883294));
			}
			if (font.IsItalic())
			{
				builder.Append(StringPool.Lookup(-188248684));
				builder.Append(StringPool.Lookup(-188248677));
			}
			if (font.IsBold())
			{
				builder.Append(StringPool.Lookup(-188248984));
				builder.Append(StringPool.Lookup(-188248961));
			}
			if (font.GetUnderline() != cfz.None)
			{
				builder.Append(StringPool.Lookup(-188249012) + StyleParser2.BorderStyleName(font.GetUnderline()) + StringPool.Lookup(-187883294));
			}
			builder.Append(StringPool.Lookup(-188248999));
		}
	}

	/// <summary>
	/// Writes one reference per present entry in a fixed order: header left, center and right, then
	/// footer left, center and right. Each reference uses the entry's Offset, the same id
	/// AddCacheEntry and AddSlicerEntry registered.
	/// </summary>
	private void WriteSlotRanges(MarkupWriter writer)
	{
		if (slots == null)
		{
			return;
		}
		if (HasEntry(slots.TertiarySlot))
		{
			writer.WriteRaw(StringPool.Lookup(-188249042) + slots.TertiarySlot.Offset + StringPool.Lookup(-187883294));
		}
		if (HasEntry(slots.QuinarySlot))
		{
			writer.WriteRaw(StringPool.Lookup(-188249063) + slots.QuinarySlot.Offset + StringPool.Lookup(-187883294));
		}
		if (HasEntry(slots.PrimarySlot))
		{
			writer.WriteRaw(StringPool.Lookup(-188248875) + slots.PrimarySlot.Offset + StringPool.Lookup(-187883294));
		}
		if (HasEntry(slots.QuaternarySlot))
		{
			writer.WriteRaw(StringPool.Lookup(-188248953) + slots.QuaternarySlot.Offset + StringPool.Lookup(-187883294));
		}
		if (HasEntry(slots.SenarySlot))
		{
			writer.WriteRaw(StringPool.Lookup(-188248202) + slots.SenarySlot.Offset + StringPool.Lookup(-187883294));
		}
		if (HasEntry(slots.SecondarySlot))
		{
			writer.WriteRaw(StringPool.Lookup(-188248286) + slots.SecondarySlot.Offset + StringPool.Lookup(-187883294));
		}
	}
}
