/*
 * Turns the worksheets of a spreadsheet workbook into pages, reporting cell text, shape text,
 * pictures and hyperlinks as rectangles in pixels, filtered against the caller's bounds. Reads a
 * container archive by parsing its headers, directory chunks, block table and name table up front
 * in a fixed order, then serves named entries either by copying stored bytes or by decoding blocks
 * through cached decompressors. ReaderBase holds fixed options, two flags and a string key/value
 * store. DebugHelper's trace method carries Conditional("DEBUG"), so builds without that symbol
 * drop its calls together with their argument evaluation.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Text;
using Aspose.Cells;
using GalnoRas.Parser.Data;
using GalnoRas.Parser.Exceptions;
using Page = GalnoRas.Parser.Data.Page;
using Point = GalnoRas.Parser.Data.Point;
using Rectangle = GalnoRas.Parser.Data.Rectangle;
using Size = GalnoRas.Parser.Data.Size;

internal sealed partial class PageLayoutExtractor
{
	/// <summary>
	/// Worksheet index doubles as page index throughout, so Worksheets[i] is page i.
	/// </summary>
	private readonly Workbook workbook;

	/// <summary>
	/// Per-sheet size cache keyed by worksheet index, filled lazily by GetSheetMetrics and never
	/// cleared, so edits to a sheet after its first use are not seen.
	/// </summary>
	private readonly Dictionary<int, SheetMetrics> metrics;

	public PageLayoutExtractor(Workbook workbook)
	{
		this.workbook = workbook;
		metrics = new Dictionary<int, SheetMetrics>();
	}

	/// <summary>
	/// A null pageIndex walks sheets 0 to Count-1, while a value selects only that sheet; with 3
	/// sheets, null visits 0, 1 and 2, and 1 visits only sheet 1. An empty workbook with null gives
	/// last = -1 and an empty list.
	/// </summary>
	public IList<PageTextArea> GetPageTextAreas(int? pageIndex, PlacedBounds bounds)
	{
		List<PageTextArea> list = new List<PageTextArea>();
		int first = pageIndex ?? 0;
		int last = pageIndex ?? (workbook.Worksheets.Count - 1);
		for (int i = first; i <= last; i++)
		{
			list.AddRange(GetTextAreas(workbook.Worksheets[i], bounds));
		}
		return list;
	}

	public IList<PageImageArea> GetPageImageAreas(int? pageIndex, PlacedBounds bounds)
	{
		List<PageImageArea> list = new List<PageImageArea>();
		int first = pageIndex ?? 0;
		int last = pageIndex ?? (workbook.Worksheets.Count - 1);
		for (int i = first; i <= last; i++)
		{
			list.AddRange(GetImageAreas(workbook.Worksheets[i], bounds));
		}
		return list;
	}

	public IList<PageHyperlinkArea> GetPageHyperlinkAreas(int? pageIndex, PlacedBounds bounds)
	{
		List<PageHyperlinkArea> list = new List<PageHyperlinkArea>();
		// Same null-versus-single-index selection as the other two page methods, stepped through
		// an enumerator instead of a for loop.
		IntRangeEnumerator range = new IntRangeEnumerator(pageIndex ?? 0, pageIndex ?? (workbook.Worksheets.Count - 1));
		while (range.MoveNext())
		{
			int index = range.Current.Value;
			// Hyperlink positions come from the cached per-sheet arrays, whereas GetTextAreas
			// re-sums column widths and row heights for every cell.
			SheetMetrics sheetMetrics = GetSheetMetrics(index);
			foreach (Hyperlink hyperlink in workbook.Worksheets[index].Hyperlinks)
			{
				// The rectangle starts at the pixel offset of the hyperlink's first column and row
				// and spans its start-to-end columns and rows.
				Point leftTop = new Point(sheetMetrics.GetColumnOffset(hyperlink.Area.StartColumn), sheetMetrics.GetRowOffset(hyperlink.Area.StartRow));
				Size size = new Size(sheetMetrics.GetColumnsWidth(hyperlink.Area.StartColumn, hyperlink.Area.EndColumn), sheetMetrics.GetRowsHeight(hyperlink.Area.StartRow, hyperlink.Area.EndRow));
				Rectangle rectangle = new Rectangle(leftTop, size);
				// Hyperlinks are filtered only by horizontal alignment; unlike text areas, no
				// pattern match is applied.
				if (!DocumentUtilities.IsHorizontallyAligned(rectangle, bounds))
				{
					continue;
				}
				PageHyperlinkArea item = new PageHyperlinkArea(hyperlink.TextToDisplay, hyperlink.Address, sheetMetrics.GetPage(), rectangle);
				list.Add(item);
			}
		}
		return list;
	}

	/// <summary>
	/// Visits every cell up to the max data row and column in row-major order and emits one area
	/// per non-empty cell, then appends shape text, so cells always come before shapes in the
	/// result.
	/// </summary>
	private IList<PageTextArea> GetTextAreas(Worksheet worksheet, PlacedBounds bounds)
	{
		Page page = new Page(worksheet.Index, new Size(GetSheetWidth(worksheet), GetSheetHeight(worksheet)));
		int maxColumn = GetMaxColumn(worksheet);
		int maxRow = GetMaxRow(worksheet);
		List<PageTextArea> list = new List<PageTextArea>();
		for (int i = 0; i <= maxRow; i++)
		{
			for (int j = 0; j <= maxColumn; j++)
			{
				Cell cell = worksheet.Cells[i, j];
				double width = 0.0;
				double height = 0.0;
				if (cell.IsMerged)
				{
					Range mergedRange = cell.GetMergedRange();
					// Only the top-left cell of a merged range is reported; the other covered
					// cells are skipped so one merged region yields one area.
					if (mergedRange.FirstRow != i || mergedRange.FirstColumn != j)
					{
						continue;
					}
					// A merged cell's size is the sum of its spanned columns and rows; two columns
					// of 64 and 80 pixels give a width of 144.
					for (int k = 0; k < mergedRange.ColumnCount; k++)
					{
						width += worksheet.Cells.GetColumnWidthPixel(mergedRange.FirstColumn + k);
					}
					for (int l = 0; l < mergedRange.RowCount; l++)
					{
						height += worksheet.Cells.GetRowHeightPixel(mergedRange.FirstRow + l);
					}
				}
				else
				{
					width = worksheet.Cells.GetColumnWidthPixel(j);
					height = worksheet.Cells.GetRowHeightPixel(i);
				}
				// The left edge is the sum of all earlier column widths; with columns of 64 and 80
				// pixels, a cell in column 2 starts at 144. The sum is recomputed for each cell,
				// so cost grows with the column and row index.
				double left = 0.0;
				for (int m = 0; m < j; m++)
				{
					left += worksheet.Cells.GetColumnWidthPixel(m);
				}
				double top = 0.0;
				for (int n = 0; n < i; n++)
				{
					top += worksheet.Cells.GetRowHeightPixel(n);
				}
				// Values are formatted with the current culture, so numbers and dates yield
				// different text under different cultures; a null value becomes an empty string
				// and the cell is skipped.
				string text = Convert.ToString(cell.Value, CultureInfo.CurrentCulture);
				if (!string.IsNullOrEmpty(text))
				{
					Rectangle rectangle = new Rectangle(new Point(left, top), new Size(width, height));
					// The cast gives null when bounds is not a RegionSearchOptions, and that null
					// is passed on to MatchesPattern as is.
					if (DocumentUtilities.IsHorizontallyAligned(rectangle, bounds) && DocumentUtilities.MatchesPattern(text, bounds as RegionSearchOptions))
					{
						list.Add(new PageTextArea(text, page, rectangle));
					}
				}
			}
		}
		list.AddRange(GetShapeTextAreas(worksheet, bounds));
		return list;
	}

	/// <summary>
	/// Shapes use their own Left, Top, Width and Height rather than summed cell sizes, and must
	/// pass the same alignment and pattern checks as cells.
	/// </summary>
	private IList<PageTextArea> GetShapeTextAreas(Worksheet worksheet, PlacedBounds bounds)
	{
		// The page size covers only columns and rows up to the data range, so a shape can lie
		// partly or wholly outside it.
		Page page = new Page(worksheet.Index, new Size(GetSheetWidth(worksheet), GetSheetHeight(worksheet)));
		List<PageTextArea> list = new List<PageTextArea>();
		foreach (Aspose.Cells.Drawing.Shape shape in worksheet.Shapes)
		{
			Rectangle rectangle = new Rectangle(new Point(shape.Left, shape.Top), new Size(shape.Width, shape.Height));
			string text = shape.Text;
			if (!string.IsNullOrEmpty(text) && DocumentUtilities.IsHorizontallyAligned(rectangle, bounds) && DocumentUtilities.MatchesPattern(text, bounds as RegionSearchOptions))
			{
				list.Add(new PageTextArea(text, page, rectangle));
			}
		}
		return list;
	}

	/// <summary>
	/// Each aligned picture's bytes are copied into a memory stream, passed through
	/// NormalizeStream, and the copy is disposed in the finally block whether or not building the
	/// area throws.
	/// </summary>
	private IList<PageImageArea> GetImageAreas(Worksheet worksheet, PlacedBounds bounds)
	{
		Page page = new Page(worksheet.Index, new Size(GetSheetWidth(worksheet), GetSheetHeight(worksheet)));
		List<PageImageArea> list = new List<PageImageArea>();
		foreach (Aspose.Cells.Drawing.Picture picture in worksheet.Pictures)
		{
			Rectangle rectangle = new Rectangle(new Point(picture.X, picture.Y), new Size(picture.Width, picture.Height));
			if (DocumentUtilities.IsHorizontallyAligned(rectangle, bounds))
			{
				Stream stream = DocumentUtilities.ToMemoryStream(picture.Data);
				try
				{
					list.Add(new PageImageArea(StreamHelpers.NormalizeStream(stream), CellsFormatProbe.ToFileType(picture.ImageType), picture.RotationAngle, page, rectangle));
				}
				finally
				{
					if (stream != null)
					{
						stream.Dispose();
					}
				}
			}
		}
		return list;
	}

	/// <summary>
	/// Used both as the inclusive loop bound for cells and as the extent of the sheet size.
	/// </summary>
	private int GetMaxColumn(Worksheet worksheet)
	{
		return worksheet.Cells.MaxDataColumn;
	}

	private int GetMaxRow(Worksheet worksheet)
	{
		return worksheet.Cells.MaxDataRow;
	}

	/// <summary>
	/// Width is the sum of pixel widths of columns 0 through the max data column inclusive; if that
	/// index is -1 the loop does not run and the width is 0.
	/// </summary>
	private double GetSheetWidth(Worksheet worksheet)
	{
		double width = 0.0;
		int column = 0;
		while (column <= GetMaxColumn(worksheet))
		{
			width += worksheet.Cells.GetColumnWidthPixel(column);
			column++;
		}
		return width;
	}

	private double GetSheetHeight(Worksheet worksheet)
	{
		double height = 0.0;
		int row = 0;
		while (row <= GetMaxRow(worksheet))
		{
			height += worksheet.Cells.GetRowHeightPixel(row);
			row++;
		}
		return height;
	}

	/// <summary>
	/// Lazily builds and stores one SheetMetrics per sheet, so later calls for the same index
	/// return the same instance.
	/// </summary>
	private SheetMetrics GetSheetMetrics(int index)
	{
		if (!metrics.ContainsKey(index))
		{
			metrics[index] = new SheetMetrics(this, index);
		}
		return metrics[index];
	}

	private sealed partial class SheetMetrics
	{
		/// <summary>
		/// One pixel width per column from 0 to the max data column, indexed by column number.
		/// </summary>
		private readonly double[] columnWidths;

		private readonly double[] rowHeights;

		private readonly Page page;

		/// <summary>
		/// Captures every column width and row height once and totals them into the page size,
		/// which therefore matches GetSheetWidth and GetSheetHeight taken at the same moment.
		/// </summary>
		public SheetMetrics(PageLayoutExtractor owner, int index)
		{
			Worksheet worksheet = owner.workbook.Worksheets[index];
			double width = 0.0;
			columnWidths = new double[worksheet.Cells.MaxDataColumn + 1];
			for (int i = 0; i < columnWidths.Length; i++)
			{
				columnWidths[i] = worksheet.Cells.GetColumnWidthPixel(i);
				width += columnWidths[i];
			}
			double height = 0.0;
			rowHeights = new double[worksheet.Cells.MaxDataRow + 1];
			for (int j = 0; j < rowHeights.Length; j++)
			{
				rowHeights[j] = worksheet.Cells.GetRowHeightPixel(j);
				height += rowHeights[j];
			}
			page = new Page(index, new Size(width, height));
		}
	}
}
/// <summary>
/// Reads the entries and the table of contents of a compressed archive document.
/// </summary>
internal sealed partial class ArchiveReader : IDisposable, IStreamOpener
{
	/// <summary>
	/// Decoded blocks keyed by block number, reused across entries until the cache grows past 32767
	/// entries and is emptied in one step.
	/// </summary>
	private readonly Dictionary<int, LzxDecompressor> decompressors = new Dictionary<int, LzxDecompressor>();

	private BinaryReader reader;

	/// <summary>
	/// Entries whose IsMarkupLike flag is set, keyed by their unmodified name; the block table,
	/// name table and block reads look entries up here by fixed keys.
	/// </summary>
	private Dictionary<string, FileInfoRecord> specialEntries;

	/// <summary>
	/// Every directory entry, keyed by its upper-invariant name with one leading prefix character
	/// stripped; OpenPath normalizes names the same way before lookup.
	/// </summary>
	private Dictionary<string, FileInfoRecord> entries;

	/// <summary>
	/// Base added to every entry Position to get an absolute position in the stream.
	/// </summary>
	private long contentOffset;

	private BlockTable blockTable;

	private string tocPath;

	private ReadOnlyCollection<string> titles;

	private ReadOnlyCollection<TocItem> tableOfContents;

	/// <summary>
	/// Set only when the block table mode equals 2; OpenEntry refuses to read any entry otherwise.
	/// </summary>
	private bool isChunked;

	/// <summary>
	/// The constructor.
	/// </summary>
	/// <param name="stream">The archive stream.</param>
	public ArchiveReader(Stream stream)
	{
		// All headers are parsed eagerly here, so a malformed stream fails in the constructor; the
		// stream stays in use for later reads and must remain open and seekable.
		stream.Position = 0L;
		reader = CreateReader(stream);
		ReadHeaders();
	}

	public bool IsChunked()
	{
		return isChunked;
	}

	/// <summary>
	/// Compares the first four bytes with the first four characters of a resource string; streams
	/// shorter than four bytes return false. The stream position is left where the comparison
	/// stopped.
	/// </summary>
	public static bool HasValidSignature(Stream stream)
	{
		if (stream == null)
		{
			throw new ArgumentNullException(ResourceStrings.GetString(844097621));
		}
		stream.Position = 0L;
		if (stream.Length < 4)
		{
			return false;
		}
		for (int i = 0; i < 4; i++)
		{
			if (stream.ReadByte() != ResourceStrings.GetString(844097630)[i])
			{
				return false;
			}
		}
		return true;
	}

	public void Dispose()
	{
		ReleaseReader();
		GC.SuppressFinalize(this);
	}

	/// <summary>
	/// Returns null rather than an empty list when the archive is not chunked; otherwise loads the
	/// contents on first use.
	/// </summary>
	public IList<TocItem> GetTableOfContents()
	{
		if (!IsChunked())
		{
			return null;
		}
		LoadTableOfContents();
		return tableOfContents;
	}

	/// <summary>
	/// Does not check IsChunked; when a toc path exists, loading it goes through OpenEntry, which
	/// throws NotSupportedException for a non-chunked archive.
	/// </summary>
	public IList<string> GetTitles()
	{
		LoadTableOfContents();
		return titles;
	}

	Stream IStreamOpener.OpenStream(string name)
	{
		return OpenPath(name);
	}

	/// <summary>
	/// Opens the item with the given name. The name is matched case-insensitively.
	/// </summary>
	/// <param name="name">The name of the item</param>
	/// <returns>The item stream if it's found, otherwise an empty memory stream.</returns>
	public Stream OpenPath(string name)
	{
		if (string.IsNullOrEmpty(name))
		{
			throw new ArgumentException(ResourceStrings.GetString(844097603));
		}
		// Mirrors the key form built in ReadDirectory: upper-invariant, with one leading prefix
		// character removed.
		string text = name.ToUpperInvariant();
		if (text.StartsWith(ResourceStrings.GetString(844097642), true, CultureInfo.CurrentCulture))
		{
			text = text.Substring(1);
		}
		// A name not found as given is retried URI-unescaped, so "a%20b.htm" becomes "A%20B.HTM"
		// and then "A B.HTM".
		if (!entries.ContainsKey(text))
		{
			text = Uri.UnescapeDataString(text);
		}
		if (entries.ContainsKey(text))
		{
			return OpenEntry(entries[text]);
		}
		// A missing entry yields an empty stream rather than null or an exception, so callers
		// cannot tell it from an empty entry.
		return new MemoryStream();
	}

	public Stream OpenEntry(FileInfoRecord entry)
	{
		if (!IsChunked())
		{
			throw new NotSupportedException(ResourceStrings.GetString(844097554));
		}
		// IsFlagged is set from the name table in ReadNameTable and picks the block-decoding path.
		if (entry.IsFlagged)
		{
			return ReadCompressed(entry);
		}
		return ReadStored(entry);
	}

	private static BinaryReader CreateReader(Stream stream)
	{
		return new BinaryReader(stream);
	}

	/// <summary>
	/// Reads a base-128 number, most significant group first: each byte adds its low 7 bits and a
	/// set high bit means another byte follows, so 0x81 0x05 gives (1 &lt;&lt; 7) + 5 = 133. At end
	/// of stream it returns 0 without reading.
	/// </summary>
	private static long ReadEncodedInt(Stream stream)
	{
		long num = 0L;
		if (stream.Position < stream.Length)
		{
			int value;
			do
			{
				value = stream.ReadByte();
				byte b = (byte)(value & 0x7F);
				num = (num << 7) + b;
			}
			while (value >= 128);
		}
		return num;
	}

	private static string ReadTag(BinaryReader binaryReader)
	{
		return ToTag(binaryReader.ReadUInt32());
	}

	/// <summary>
	/// The four bytes of the value in machine byte order are decoded as UTF-8, giving a
	/// four-character tag to compare against resource strings.
	/// </summary>
	private static string ToTag(uint value)
	{
		return Encoding.UTF8.GetString(BitConverter.GetBytes(value));
	}

	private static Guid ReadGuid(BinaryReader binaryReader)
	{
		return new Guid(binaryReader.ReadInt32(), binaryReader.ReadInt16(), binaryReader.ReadInt16(), binaryReader.ReadByte(), binaryReader.ReadByte(), binaryReader.ReadByte(), binaryReader.ReadByte(), binaryReader.ReadByte(), binaryReader.ReadByte(), binaryReader.ReadByte(), binaryReader.ReadByte());
	}

	private void LoadTableOfContents()
	{
		// Titles act as the loaded marker, so the contents are parsed at most once per reader.
		if (titles != null)
		{
			return;
		}
		if (!string.IsNullOrEmpty(tocPath))
		{
			Stream stream = OpenPath(tocPath);
			stream.Position = 0L;
			StreamReader streamReader = new StreamReader(stream);
			try
			{
				TocBuilder builder = new TocBuilder(streamReader.ReadToEnd());
				titles = new ReadOnlyCollection<string>(builder.GetTitles());
				PageTocItem2[] array = new PageTocItem2[builder.GetTocItems().Count];
				for (int i = 0; i < array.Length; i++)
				{
					TocItem item = builder.GetTocItems()[i];
					// Each parsed item is rewrapped with a reference to this reader, keeping its
					// depth, text and page index.
					array[i] = new PageTocItem2(this, item.Depth, item.Text, item.PageIndex);
				}
				tableOfContents = new ReadOnlyCollection<TocItem>(array);
			}
			finally
			{
				streamReader.Dispose();
			}
			// A toc file that yields neither titles nor items falls back to listing HTML entry
			// names, replacing both collections.
			if (titles.Count == 0 && tableOfContents.Count == 0)
			{
				LoadFileTitles();
			}
		}
		else
		{
			LoadFileTitles();
		}
	}

	/// <summary>
	/// Titles are the original entry names of HTML entries in dictionary enumeration order, with an
	/// empty table of contents.
	/// </summary>
	private void LoadFileTitles()
	{
		List<string> list = new List<string>();
		foreach (FileInfoRecord value in entries.Values)
		{
			if (!value.IsHtmlFile)
			{
				continue;
			}
			list.Add(value.Name);
		}
		titles = new ReadOnlyCollection<string>(list);
		tableOfContents = new ReadOnlyCollection<TocItem>(new TocItem[0]);
	}

	private void ReleaseReader()
	{
		reader = null;
	}

	/// <summary>
	/// Order matters: the directory must be read before the block and name tables, which look up
	/// special entries and need contentOffset; a missing special entry raises KeyNotFoundException.
	/// </summary>
	private void ReadHeaders()
	{
		ContainerHeader containerHeader = ContainerHeader.Read(reader);
		reader.BaseStream.Position = containerHeader.GetSection0Offset();
		// The file size recorded in the section 0 trailer must equal the stream length exactly, so
		// a truncated or padded stream is rejected.
		if (TrailerHeader.Read(reader).GetFileSize() != reader.BaseStream.Length)
		{
			throw new CorruptedDocumentException(ResourceStrings.GetString(844097599));
		}
		reader.BaseStream.Position = containerHeader.GetSection1Offset();
		FileHeader fileHeader = FileHeader.Read(reader);
		if (ToTag(fileHeader.GetSignature()) != ResourceStrings.GetString(844097786))
		{
			throw new CorruptedDocumentException(ResourceStrings.GetString(844097775));
		}
		ReadDirectory(fileHeader);
		// Version 3 and later store the content offset directly; older versions place content
		// right after section 1, so offset 120 plus length 4096 gives 4216.
		contentOffset = ((containerHeader.GetVersion() >= 3u) ? containerHeader.GetContentOffset() : (containerHeader.GetSection1Offset() + containerHeader.GetSection1Length()));
		ReadBlockTable();
		ReadNameTable();
		isChunked = blockTable.GetMode() == 2;
	}

	private void ReadNameTable()
	{
		FileInfoRecord nameListEntry = specialEntries[ResourceStrings.GetString(844097722)];
		reader.BaseStream.Position = contentOffset + nameListEntry.Position;
		// Each name is a UInt16 character count followed by that many UTF-16 code units and a
		// 2-byte gap, so a count of 3 reads 6 bytes and skips 2.
		string[] array = new string[(int)NameTableHeader.Read(reader).GetEntryCount()];
		for (int i = 0; i < array.Length; i++)
		{
			ushort length = reader.ReadUInt16();
			byte[] bytes = reader.ReadBytes(length * 2);
			array[i] = Encoding.Unicode.GetString(bytes);
			reader.BaseStream.Position += 2L;
		}
		foreach (FileInfoRecord item in entries.Values)
		{
			// An entry's Size is used as an index into the name array; a value outside it marks
			// the document as corrupted.
			if (item.Size < 0 || item.Size >= array.Length)
			{
				throw new CorruptedDocumentException(ResourceStrings.GetString(844097599));
			}
			item.IsFlagged = array[item.Size] == ResourceStrings.GetString(844099423);
		}
	}

	/// <summary>
	/// Rejects negative lengths and lengths past the stream's remaining bytes before anything is
	/// allocated or read.
	/// </summary>
	private void EnsureAvailable(long byteCount)
	{
		if (byteCount < 0 || byteCount > reader.BaseStream.Length - reader.BaseStream.Position)
		{
			throw new CorruptedDocumentException(ResourceStrings.GetString(844097599));
		}
	}

	private void ReadBlockTable()
	{
		FileInfoRecord resetTableEntry = specialEntries[ResourceStrings.GetString(844099400)];
		reader.BaseStream.Position = contentOffset + resetTableEntry.Position;
		EntryIndexHeader indexHeader = EntryIndexHeader.Read(reader);
		// Each table entry is an Int64 offset, so a count of 4 needs 32 bytes left in the stream.
		EnsureAvailable((long)indexHeader.GetEntryCount() * 8L);
		long[] array = new long[(int)indexHeader.GetEntryCount()];
		for (int i = 0; i < array.Length; i++)
		{
			array[i] = reader.ReadInt64();
		}
		FileInfoRecord controlEntry = specialEntries[ResourceStrings.GetString(844099544)];
		reader.BaseStream.Position = contentOffset + controlEntry.Position;
		BlockTableHeader blockHeader = BlockTableHeader.Read(reader);
		// Combines reset interval, window and cache sizes from the control entry with lengths,
		// block size and per-block offsets from the index entry.
		blockTable = new BlockTable((int)blockHeader.GetResetInterval(), (int)blockHeader.GetWindowSize(), (int)blockHeader.GetCacheSize(), (long)indexHeader.GetUncompressedLength(), (long)indexHeader.GetCompressedLength(), (long)indexHeader.GetBlockSize(), array);
	}

	/// <summary>
	/// Walks directory chunks in sequence: one tag is skipped by a whole chunk, a listing tag is
	/// parsed, and any other tag ends the walk.
	/// </summary>
	private void ReadDirectory(FileHeader header)
	{
		specialEntries = new Dictionary<string, FileInfoRecord>();
		entries = new Dictionary<string, FileInfoRecord>();
		bool hasNext;
		do
		{
			string text = ReadTag(reader);
			// Steps back over the tag so the chunk header read below starts at the chunk's first
			// byte.
			reader.BaseStream.Seek(-4L, SeekOrigin.Current);
			if (text == ResourceStrings.GetString(844099477))
			{
				reader.BaseStream.Position += header.GetChunkSize();
				hasNext = true;
			}
			else
			{
				if (text != ResourceStrings.GetString(844099486))
				{
					return;
				}
				long position = reader.BaseStream.Position;
				// The record count sits in the last two bytes of the chunk; with a chunk size of
				// 4096 it is read at offset 4094 from the chunk start.
				reader.BaseStream.Position += header.GetChunkSize() - 2u;
				int count = reader.ReadUInt16();
				reader.BaseStream.Position = position;
				ChunkHeader chunkHeader = ChunkHeader.Read(reader);
				for (int i = 0; i < count; i++)
				{
					// Each record holds an encoded name length, the UTF-8 name, then encoded
					// position, size and all-fields size.
					long nameLength = ReadEncodedInt(reader.BaseStream);
					EnsureAvailable(nameLength);
					byte[] bytes = reader.ReadBytes((int)nameLength);
					long position2 = ReadEncodedInt(reader.BaseStream);
					long size = ReadEncodedInt(reader.BaseStream);
					long allFieldsSize = ReadEncodedInt(reader.BaseStream);
					FileInfoRecord entry = new FileInfoRecord(Encoding.UTF8.GetString(bytes), position2, size, allFieldsSize);
					// Special entries are also kept in the main table under their normalized name.
					if (entry.IsMarkupLike)
					{
						specialEntries[entry.Name] = entry;
					}
					string fileName = entry.Name.ToUpperInvariant();
					if (fileName.StartsWith(ResourceStrings.GetString(844097642), true, CultureInfo.CurrentCulture))
					{
						fileName = fileName.Substring(1);
					}
					// When several names match the toc extension, the last one read becomes
					// tocPath.
					if (Path.GetExtension(fileName) == ResourceStrings.GetString(844099459))
					{
						tocPath = fileName;
					}
					// Names that collide after normalization overwrite earlier entries.
					entries[fileName] = entry;
				}
				// Jumps to the next chunk by chunk size, independent of how many bytes the records
				// used.
				reader.BaseStream.Position = position + header.GetChunkSize();
				// A next-chunk value of uint.MaxValue marks the final chunk.
				hasNext = chunkHeader.GetNextChunk() != uint.MaxValue;
			}
		}
		while (hasNext);
	}

	/// <summary>
	/// Copies up to Limit bytes from the entry's absolute position; a zero Limit returns an empty
	/// stream without seeking.
	/// </summary>
	private Stream ReadStored(FileInfoRecord entry)
	{
		if (entry.Limit == 0L)
		{
			return new MemoryStream();
		}
		reader.BaseStream.Position = contentOffset + entry.Position;
		MemoryStream memoryStream = new MemoryStream();
		DocumentUtilities.CopyStreamLimited(reader.BaseStream, memoryStream, entry.Limit);
		return memoryStream;
	}

	/// <summary>
	/// Maps the entry's range onto fixed-size blocks: with block size 32768, Position 40000 and
	/// Limit 30000, firstBlock is 1, lastBlock is 2, startOffset 7232 and endOffset 4464.
	/// </summary>
	private Stream ReadCompressed(FileInfoRecord entry)
	{
		Stream stream = new MemoryStream();
		long start = entry.Position;
		int firstBlock = (int)(start / blockTable.GetBlockSize());
		int lastBlock = (int)((start + entry.Limit) / blockTable.GetBlockSize());
		int startOffset = (int)(start % blockTable.GetBlockSize());
		int endOffset = (int)((start + entry.Limit) % blockTable.GetBlockSize());
		LzxDecompressor decompressor = null;
		// Decoding starts at the reset boundary at or before firstBlock; with a reset block count
		// of 2, block 0 is decoded to prime state but none of its output is written.
		int block = firstBlock - firstBlock % blockTable.GetResetBlockCount();
		while (block <= lastBlock)
		{
			// At a reset boundary the chain restarts with no previous decompressor; other blocks
			// are chained to the one decoded just before.
			decompressor = GetDecompressor(block, (block % blockTable.GetResetBlockCount() == 0) ? null : decompressor);
			if (block == firstBlock && block == lastBlock)
			{
				decompressor.WriteOutputRange(stream, startOffset, endOffset);
				return stream;
			}
			if (block == firstBlock)
			{
				decompressor.WriteOutputFrom(stream, startOffset);
			}
			if (block > firstBlock && block < lastBlock)
			{
				decompressor.WriteOutput(stream);
			}
			if (block == lastBlock)
			{
				decompressor.WriteOutputRange(stream, 0, endOffset);
				return stream;
			}
			block++;
		}
		return stream;
	}

	/// <summary>
	/// A cached decompressor is returned as is, whatever previous is passed.
	/// </summary>
	private LzxDecompressor GetDecompressor(int block, LzxDecompressor previous)
	{
		if (decompressors.ContainsKey(block))
		{
			return decompressors[block];
		}
		if (decompressors.Count > 32767)
		{
			decompressors.Clear();
		}
		LzxDecompressor decompressor = new LzxDecompressor(block, ReadBlock(block), blockTable, previous);
		decompressors[block] = decompressor;
		return decompressor;
	}

	private Stream ReadBlock(int block)
	{
		FileInfoRecord contentEntry = specialEntries[ResourceStrings.GetString(844099508)];
		// A block's compressed length is the next block's offset minus its own, or for the last
		// block the content entry's Limit minus its offset; offsets 0, 9000 and 17500 with Limit
		// 25000 give 8500 for block 1 and 7500 for block 2.
		long length = ((block == blockTable.GetBlockCount() - 1) ? contentEntry.Limit : blockTable[block + 1]) - blockTable[block];
		reader.BaseStream.Position = contentOffset + contentEntry.Position + blockTable[block];
		Stream stream = new MemoryStream();
		DocumentUtilities.CopyStreamLimited(reader.BaseStream, stream, length);
		return stream;
	}

	private partial struct NameTableHeader
	{
		private ushort length;

		/// <summary>
		/// Number of strings ReadNameTable reads.
		/// </summary>
		private ushort entryCount;
	}

	private partial struct ChunkHeader
	{
		private uint signature;

		private uint freeSpace;

		private uint unknown;

		private uint previousChunk;

		/// <summary>
		/// uint.MaxValue here ends the directory walk.
		/// </summary>
		private uint nextChunk;
	}

	private partial struct FileHeader
	{
		private uint signature;

		private uint version;

		private uint headerLength;

		private uint unknown1;

		/// <summary>
		/// Byte length of each directory chunk, used to skip chunks and locate the record count.
		/// </summary>
		private uint chunkSize;

		private uint density;

		private uint depth;

		private uint rootIndexChunk;

		private uint firstListingChunk;

		private uint lastListingChunk;

		private uint unknown2;

		private uint chunkCount;

		private uint languageId;

		private Guid guid;

		private uint headerLength2;

		private uint unknown3;

		private uint unknown4;

		private uint unknown5;
	}

	private partial struct ContainerHeader
	{
		private uint signature;

		private uint version;

		private uint headerLength;

		private uint unknown;

		private uint timestamp;

		private uint languageId;

		private Guid guid1;

		private Guid guid2;

		/// <summary>
		/// Position of the trailer whose file size is checked against the stream length.
		/// </summary>
		private long section0Offset;

		private long section0Length;

		/// <summary>
		/// Position of the file header; with its length it gives contentOffset for versions before
		/// 3.
		/// </summary>
		private long section1Offset;

		private long section1Length;

		/// <summary>
		/// Read only for container versions 3 and later.
		/// </summary>
		private long contentOffset;
	}

	private partial struct BlockTableHeader
	{
		private uint size;

		private uint signature;

		private uint version;

		private uint resetInterval;

		private uint windowSize;

		private uint cacheSize;
	}

	private partial struct EntryIndexHeader
	{
		private uint version;

		private uint entryCount;

		private uint entrySize;

		private uint headerLength;

		private ulong uncompressedLength;

		private ulong compressedLength;

		/// <summary>
		/// Size of the uncompressed range each block covers; ReadCompressed divides entry positions
		/// by it.
		/// </summary>
		private ulong blockSize;
	}

	private partial struct TrailerHeader
	{
		private uint unknown1;

		private uint unknown2;

		private long fileSize;

		private uint unknown3;

		private uint unknown4;
	}
}
/// <summary>
/// Base options which contains common properties and options.
/// </summary>
internal class ReaderBase
{
	/// <summary>
	/// Backing store for the indexer; a missing key reads as null.
	/// </summary>
	private readonly Dictionary<string, string> values;

	private ItemKind options;

	private bool ignoreErrors;

	private bool strictMode;

	/// <summary>
	/// Options and strict mode are fixed at construction by their private setters, while
	/// ignore-errors starts false and may be changed later.
	/// </summary>
	protected ReaderBase(ItemKind options, bool strictMode)
	{
		values = new Dictionary<string, string>();
		SetOptions(options);
		SetIgnoreErrors(false);
		SetStrictMode(strictMode);
	}

	public ItemKind GetOptions()
	{
		return options;
	}

	private void SetOptions(ItemKind value)
	{
		options = value;
	}

	public bool IsIgnoreErrors()
	{
		return ignoreErrors;
	}

	public void SetIgnoreErrors(bool value)
	{
		ignoreErrors = value;
	}

	public bool IsStrictMode()
	{
		return strictMode;
	}

	private void SetStrictMode(bool value)
	{
		strictMode = value;
	}

	/// <summary>
	/// Get-only lookup; a null key throws ArgumentNullException from the dictionary.
	/// </summary>
	public string this[string key]
	{
		get
		{
			if (!values.ContainsKey(key))
			{
				return null;
			}
			return values[key];
		}
	}

	internal void SetValue(string key, string value)
	{
		// A null or empty value removes an existing key; when the key is absent, that value is
		// stored as given instead.
		if (string.IsNullOrEmpty(value) && values.ContainsKey(key))
		{
			values.Remove(key);
			return;
		}
		values[key] = value;
	}
}
/// <summary>
/// Debug-only tracing hooks.
/// </summary>
internal sealed class DebugHelper
{
	/// <summary>
	/// Debug-only trace point for a text message.
	/// </summary>
	/// <param name="message">The message.</param>
	[Conditional("DEBUG")]
	public static void DebugTrace(string message)
	{
	}
}
