/*
 * Groups several independent internal types: a stream record of three BigNumber2 values around a
 * byte payload, a rectangle-keyed item index, a three-key byte-stream cipher, a Markdown/HTML
 * table writer, and state holders for awaiting, F# reflection, tab layout, encryption headers,
 * sampled functions, native exports, node matching and sequence-field updates. Apart from nesting,
 * none of the types shown calls another, and many draw their message and lookup strings from
 * StringTable.cgza. The cipher's three keys are shared state that every Encrypt, Decrypt and
 * InitPassword call advances, so call order decides the keystream. The table writer is driven by
 * per-table, per-row and per-cell hooks in document order. State left by BeginCell and
 * CreateNestedExporter steers how later rows are closed.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using ZenbeMex;
using ZenbeMex.Fields;
using ZenbeMex.Saving;
using ZenbeMex.Tables;

/// <summary>
/// Holds three BigNumber2 values and a byte payload and round-trips them through a stream. The
/// format is just primary, secondary, payload, trailer with nothing between them, so Write and Read
/// must stay in step.
/// </summary>
internal sealed class RecordHeader8
{
	private byte[] payload;
	private BigNumber2 primary;
	private BigNumber2 secondary;
	private BigNumber2 trailer;

	public RecordHeader8(BigNumber2 border, BigNumber2 topPageBorder, byte[] data, BigNumber2 bottomPageBorder)
	{
		primary = border;
		secondary = topPageBorder;
		// The data goes through ByteUtil.bxfv before it is stored, and GetPayload returns that
		// stored array rather than the constructor argument.
		payload = ByteUtil.bxfv(data);
		trailer = bottomPageBorder;
	}

	public BigNumber2 GetTrailer()
	{
		return trailer;
	}

	public BigNumber2 GetSecondary()
	{
		return secondary;
	}

	public BigNumber2 GetPrimary()
	{
		return primary;
	}

	public byte[] GetPayload()
	{
		return payload;
	}

	public void Write(Stream stream)
	{
		// Read consumes values in this same order. Reordering these calls without changing Read
		// makes every later value parse from the wrong bytes.
		hfo.bqsl(primary, stream);
		hfo.bqsl(secondary, stream);

		BigEndianWriter.eoqw(payload, stream);

		hfo.bqsl(trailer, stream);
	}

	public static RecordHeader8 Read(Stream stream)
	{
		BigNumber2 optBorder = hfo.bqsl(stream);
		BigNumber2 optTopPageBorder = hfo.bqsl(stream);
		// The payload is read with eoqw(stream, 1), the counterpart used here to the eoqw(payload,
		// stream) call in Write.
		byte[] optRgb = BigEndianWriter.eoqw(stream, 1);
		BigNumber2 optBottomPageBorder = hfo.bqsl(stream);
		return new RecordHeader8(optBorder, optTopPageBorder, optRgb, optBottomPageBorder);
	}
}

/// <summary>
/// Buckets items under RectangleF keys so callers can fetch everything registered for one
/// rectangle. Keys match by RectangleF equality on X, Y, Width and Height, so rectangles that
/// differ by any fraction land in separate buckets.
/// </summary>
internal abstract class RegionIndex<T0> : IRegionQuery<T0>
{
	private Dictionary<RectangleF, List<T0>> regions;

	protected abstract void Layout(IEnumerable<T0> bookmarksOrParagraph, IEnumerable<RectangleF> positions);

	protected RegionIndex()
	{
		SetRegions(new Dictionary<RectangleF, List<T0>>());
	}

	protected Dictionary<RectangleF, List<T0>> GetRegions()
	{
		return regions;
	}

	protected void SetRegions(Dictionary<RectangleF, List<T0>> value)
	{
		regions = value;
	}

	public IReadOnlyCollection<T0> Query(RectangleF point)
	{
		return LookupRegion(GetRegions(), point);
	}

	/// <summary>
	/// On a hit the stored list itself is returned, so items added to that rectangle later appear
	/// in it. On a miss a new empty list is returned and nothing is stored. A null dictionary
	/// throws ArgumentNullException.
	/// </summary>
	protected IReadOnlyCollection<T0> LookupRegion(Dictionary<RectangleF, List<T0>> paragraphDictionary, RectangleF point)
	{
		if (paragraphDictionary == null)
		{
			throw new ArgumentNullException(StringTable.cgza(1246908915));
		}

		if (paragraphDictionary.ContainsKey(point))
		{
			return paragraphDictionary[point];
		}

		return new List<T0>();
	}

	/// <summary>
	/// Appends without a duplicate check, so adding one item twice to a rectangle stores it twice.
	/// The first item for a rectangle creates its one-element list.
	/// </summary>
	protected void AddToRegion(Dictionary<RectangleF, List<T0>> paragraphDictionary, RectangleF point, T0 paragraph)
	{
		if (paragraphDictionary == null)
		{
			throw new ArgumentNullException(StringTable.cgza(1246908904));
		}

		if (paragraphDictionary.ContainsKey(point))
		{
			paragraphDictionary[point].Add(paragraph);
		}
		else
		{
			paragraphDictionary.Add(point, new List<T0> { paragraph });
		}
	}
}

/// <summary>
/// Keystream cipher driven by three 32-bit keys.
/// </summary>
internal sealed class TraditionalCipher
{
	/// <summary>
	/// Statespace of 3 * 4 bytes.
	/// </summary>
	private readonly uint[] keys = new uint[] { 0x12345678, 0x23456789, 0x34567890 };

	/// <summary>
	/// Prevent direct instantiation.
	/// </summary>
	private TraditionalCipher()
	{
	}

	/// <summary>
	/// Creates an instance of the <see cref="TraditionalCipher"/> class.
	/// </summary>
	/// <param name="key">The string to use as the encoding key.</param>
	public static TraditionalCipher Create(string key)
	{
		// The instance starts from the fixed key triple and is then fed the password bytes, so two
		// instances created with the same password give the same keystream. A null key throws eql
		// before any key update.
		TraditionalCipher m = new TraditionalCipher();

		if (key == null)
			throw new eql(StringTable.cgza(1247472871));

		m.InitPassword(key);

		return m;
	}

	/// <summary>
	/// Creates an instance of the <see cref="TraditionalCipher"/> class.
	/// </summary>
	/// <param name="password">The string to use as the encoding password.</param>
	public static TraditionalCipher CreateForEntry(string password, ArchiveEntry entry)
	{
		// Runs the entry's 12-byte block through the password-initialised keys and checks the last
		// result byte; with cgpa = 0x1A2B3C4D that byte must be 0x1A. On a mismatch with bit value
		// 8 of cgoq clear, eql is thrown. With that bit set, the byte is compared instead with
		// bits 8–15 of cgoy, so cgoy = 0x1234 needs 0x12.
		Stream xiStream = entry.cgpw;
		// entry.cgpv is replaced with a fresh block before the password is checked, so it changes
		// even when the call then throws.
		entry.cgpv = new byte[12];
		byte[] idBlock = entry.cgpv;
		TraditionalCipher m = new TraditionalCipher();

		if (password == null)
			throw new eql(StringTable.cgza(1247472871));

		m.InitPassword(password);
		ArchiveEntry.cgqq(xiStream, idBlock);
		// Encrypt advances the keys over all 12 bytes, so the returned instance continues from the
		// state after the block, not from the bare password state.
		byte[] keyBytes = m.Encrypt(idBlock, idBlock.Length);

		if (keyBytes[11] != (byte)(entry.cgpa >> 24))
		{
			if ((entry.cgoq & 8) != 8)
				throw new eql(StringTable.cgza(1247472825));

			if (keyBytes[11] != (byte)(entry.cgoy >> 8))
				throw new eql(StringTable.cgza(1247472825));
		}
		return m;
	}

	/// <summary>
	/// Byte between 0 and 255 inclusive.
	/// </summary>
	private byte NextKeyByte()
	{
		// Takes the low 16 bits of keys[2] with bit value 2 forced on, multiplies them by the same
		// value with bit 0 flipped, and returns bits 8–15 of the product. For low bits 0x7890,
		// temp = 0x7892 and 0x7892 * 0x7893 = 952740822; shifted right by 8 that is 3721643, whose
		// low byte is 0xAB. The product stays below 2^32, and the method only reads state.
		ushort temp = (ushort)((ushort)keys[2] | 0x02u);
		return (byte)((temp * (temp ^ 0x01u)) >> 8);
	}

	/// <summary>
	/// Encrypt.
	/// </summary>
	/// <param name="p">Plaintext.</param>
	/// <param name="len">Length (max) = Length (p).</param>
	public byte[] Encrypt(byte[] p, int len)
	{
		if (p == null)
			throw new DateRangeException(StringTable.cgza(1247472799), new ArgumentException(StringTable.cgza(1247472769), StringTable.cgza(1247472704)));

		// A len shorter than p processes only the first len bytes. A negative len makes the array
		// creation throw OverflowException.
		if (len > p.Length)
			throw new DateRangeException(StringTable.cgza(1247472799), new ArgumentException(StringTable.cgza(1247472695), StringTable.cgza(1247167597)));

		byte[] c = new byte[len];
		// Each output byte is the input XOR the current key byte, and the output byte, not the
		// input, advances the keys. Decrypt feeds its input byte, which is that same byte, so
		// Decrypt undoes Encrypt from a matching key state. The keys stay advanced, so consecutive
		// calls form one continuous stream.
		for (int i = 0; i < len; i++)
		{
			byte t1 = (byte)(p[i] ^ NextKeyByte());
			UpdateKeys(t1);
			c[i] = t1;
		}

		return c;
	}

	/// <summary>
	/// Decrypt.
	/// </summary>
	/// <param name="c">Cipher text.</param>
	/// <param name="len">Length (max) = Length (c).</param>
	public byte[] Decrypt(byte[] c, int len)
	{

		if (c == null)
			throw new DateRangeException(StringTable.cgza(1247470514), new ArgumentException(StringTable.cgza(1247470500), StringTable.cgza(1247615842)));

		if (len > c.Length)
			throw new DateRangeException(StringTable.cgza(1247470514), new ArgumentException(StringTable.cgza(1247470424), StringTable.cgza(1247167597)));

		byte[] p = new byte[len];
		for (int i = 0; i < len; i++)
		{
			// The key update uses the ciphertext byte, matching the byte Encrypt fed when it
			// produced it.
			byte temp = c[i];
			p[i] = (byte)(c[i] ^ NextKeyByte());
			UpdateKeys(temp);
		}

		return p;
	}

	/// <summary>
	/// Feeds the key string into the keys.
	/// </summary>
	/// <param name="key">The value of Key.</param>
	public void InitPassword(string key)
	{
		// Converts the key with qfs.GetPrimaryBytes and feeds the first key.Length bytes to
		// UpdateKeys, one per character. It relies on the conversion giving at least that many
		// bytes, and extra bytes are ignored. Calling it again keeps mixing into the current keys
		// rather than restarting from the fixed triple.
		byte[] ia = qfs.GetPrimaryBytes(key);

		for (int i = 0; i < key.Length; i++)
			UpdateKeys(ia[i]);
	}

	/// <summary>
	/// Updates the three keys with the given byte.
	/// </summary>
	private void UpdateKeys(byte ci)
	{
		// keys[0] absorbs the byte through bib.aixp. keys[1] adds the low byte of keys[0], then is
		// multiplied by 134775813 and incremented, wrapping modulo 2^32 in an unchecked context.
		// keys[2] then absorbs the top byte of keys[1]. Each step reads the value just written, so
		// the order matters: keys[1] = 0x23456789 with keys[0] ending in 0x10 becomes 0x23456799
		// before the multiply.
		keys[0] = (uint)bib.aixp((int)keys[0], ci);
		keys[1] = keys[1] + (byte)keys[0];
		keys[1] = (keys[1] * 134775813) + 1;
		keys[2] = (uint)bib.aixp((int)keys[2], (byte)(keys[1] >> 24));
	}
}

/// <summary>
/// Utility class, converts a Table to Markdown text
/// </summary>
internal sealed class MarkdownTableExporter
{
	/// <summary>
	/// Paragraphs of the current cell waiting to be written. FlushParagraphs writes and clears them
	/// at cell end or before a nested table starts.
	/// </summary>
	private readonly List<MarkdownParagraphWriter> pendingParagraphs = new List<MarkdownParagraphWriter>();

	private readonly Table table;

	private readonly ExportContext3 context;

	/// <summary>
	/// currentCell is set by BeginCell. parentCell is set only by CreateNestedExporter, and from
	/// then on GetHeaderRow returns that cell's row.
	/// </summary>
	private Cell currentCell;
	private Cell parentCell;
	/// <summary>
	/// -1 marks the count as not yet computed. GetColumnCount replaces it on first use and never
	/// resets it.
	/// </summary>
	private int columnCount = -1;
	/// <summary>
	/// Spaces prepended to each row and to the separator row so a table inside a list item lines up
	/// with the item's text.
	/// </summary>
	private string indent = string.Empty;

	internal MarkdownTableExporter(Table table, ExportContext3 docVisitor)
	{
		context = docVisitor;
		this.table = table;
	}

	/// <summary>
	/// In whole-table HTML mode the table's own HTML is written here and every other hook returns
	/// at once. Otherwise this may add a break, opens the HTML table wrapper when cells are written
	/// as HTML, and computes the list indent.
	/// </summary>
	internal void BeginTable()
	{
		if (ExportsAsHtml())
		{
			string tableAsHtml = table.ToString(context.cxvu);
			GetBuilder().Append(tableAsHtml);
			GetBuilder().AppendLine();
		}
		else
		{
			// The break is added only when table.fhgd() is false and the previous sibling is a
			// paragraph with content, keeping the table off that paragraph's last line.
			if (!table.fhgd())
			{
				Paragraph prev = table.PreviousSibling as Paragraph;
				if (prev != null && prev.HasChildNodes)
					GetBuilder().Append(GetParagraphBreak());
			}

			if (WritesHtmlCells())
				GetBuilder().Append(StringTable.cgza(1247792203));

			Paragraph firstParagraph = MarkdownParagraphWriter.FindListItemAncestor(table) as Paragraph;
			MarkdownParagraphWriter writer = context.cxwf(firstParagraph);
			if (writer != null)
			{
				// The indent width is the total length of the writer's non-null level texts; level
				// texts of 3 and 4 characters give 7 spaces.
				int length = 0;
				foreach (string builder in writer.LevelTexts().Where(t => t != null))
					length += builder.Length;

				indent = new string(' ', length);
			}
		}
	}

	internal void EndTable()
	{
		// Only HTML-cell mode needs closing output; a plain Markdown table ends with the break
		// written by its last EndRow.
		if (ExportsAsHtml())
			return;

		if (WritesHtmlCells())
		{
			GetBuilder().Append(StringTable.cgza(1247792197));
			GetBuilder().Append(GetParagraphBreak());
		}
	}

	internal MarkdownTableExporter CreateNestedExporter(Table t)
	{
		// Before switching to the inner table, the outer row is closed with padding pipes, a break
		// and, for the header row, the separator row, then an extra break. The current cell is
		// kept as parentCell. The new exporter shares the context and so the same output builder.
		if (!ExportsAsHtml())
		{
			FlushParagraphs();
			// With 4 columns and the current cell at index 1 this appends 3 pipes. Max keeps the
			// count from going negative.
			GetBuilder().Append('|', Math.Max(0, GetColumnCount() - GetCurrentCell().fizs()));
			GetBuilder().Append(GetParagraphBreak());

			// Adding a separator row with Cell alignment
			if (GetCurrentCell().ParentRow == GetHeaderRow())
			{
				WriteSeparatorRow(GetHeaderRow());
				GetBuilder().Append(GetParagraphBreak());
			}

			GetBuilder().Append(GetParagraphBreak());

			// store (possible) parent table initial Cell
			parentCell = GetCurrentCell();
		}

		return new MarkdownTableExporter(t, context);
	}

	internal void WriteRowDelimiter()
	{
		if (ExportsAsHtml())
			return;

		// Writes a break, then parentCell's index plus one pipes, 3 pipes for a parent cell at
		// index 2, before flushing pending paragraphs. It requires parentCell to have been set by
		// CreateNestedExporter.
		GetBuilder().Append(GetParagraphBreak());

		int numberOfCell = parentCell.fizs() + 1;
		GetBuilder().Append('|', numberOfCell);
		FlushParagraphs();
	}

	internal void BeginRow(Row r)
	{
		if (ExportsAsHtml())
			return;

		// The list indent precedes the row's first cell, and in HTML-cell mode the row's opening
		// tag follows it.
		GetBuilder().Append(indent);

		if (WritesHtmlCells())
			GetBuilder().Append(StringTable.cgza(1247792182));
	}

	internal void EndRow(Row r)
	{
		if (ExportsAsHtml())
			return;

		if (WritesHtmlCells())
		{
			GetBuilder().Append(StringTable.cgza(1247792163));
			GetBuilder().Append(GetParagraphBreak());
			return;
		}

		// Closes the row with at least one pipe. BeginCell writes one leading pipe per cell, so 3
		// columns ending at index 2 give "|a|b|c" plus 1 pipe. A row whose last cell is at index 0
		// gets 3 pipes, padding the missing columns.
		GetBuilder().Append('|', Math.Max(1, GetColumnCount() - GetCurrentCell().fizs()));
		GetBuilder().Append(GetParagraphBreak());

		// write the separator row if it's the first row
		if (r == GetHeaderRow())
		{
			WriteSeparatorRow(r);
			GetBuilder().Append(GetParagraphBreak());
		}
	}

	internal void BeginCell(Cell c)
	{
		if (ExportsAsHtml())
			return;

		// The cell is recorded for row closing and vertical alignment. In HTML-cell mode a cell
		// with fizu().dlwg() true gets no tag at all. Other cells get a header or body tag
		// depending on whether their row is the header row.
		currentCell = c;

		if (WritesHtmlCells())
		{
			if (c.fizu().dlwg())
				return;

			string openingTag = c.ParentRow == GetHeaderRow() ? StringTable.cgza(1247037743) : StringTable.cgza(1247037744);
			string colspan = string.Empty;
			string rowspan = string.Empty;

			// The value named rowspan is filled from GetHorizontalSpan when dlwe() is
			// CellMerge.First or attribute 3900 is present. The value named colspan comes from
			// GetVerticalSpan when dlwf() is CellMerge.First. Both stay empty otherwise.
			if (c.fizu().dlwe() == CellMerge.First || c.fizu()[3900] != null)
				rowspan = string.Format(StringTable.cgza(1247792159), GetHorizontalSpan(c));
			if (c.fizu().dlwf() == CellMerge.First)
				colspan = string.Format(StringTable.cgza(1247792130), GetVerticalSpan(c));

			GetBuilder().Append(string.Format(StringTable.cgza(1247790069), openingTag, rowspan, colspan, GetVerticalAlignAttribute()));
		}
		else
		{
			GetBuilder().Append('|');
		}
	}

	internal void EndCell(Cell c)
	{
		if (ExportsAsHtml())
			return;

		// Flushing here puts each cell's text between its own pipe or tag and the next one.
		FlushParagraphs();

		if (WritesHtmlCells() && !c.fizu().dlwg())
		{
			string closingTag = c.ParentRow == GetHeaderRow() ? StringTable.cgza(1247037743) : StringTable.cgza(1247037744);
			GetBuilder().AppendFormat(StringTable.cgza(1247790040), closingTag);
		}
	}

	internal void AddPendingParagraph(MarkdownParagraphWriter paragraphWriter)
	{
		pendingParagraphs.Add(paragraphWriter);
	}

	private void FlushParagraphs()
	{
		// When more than one paragraph is pending, each one written is wrapped in a pair of
		// strings. The count includes blank paragraphs that are then skipped, so with two pending
		// where one is blank the other is still wrapped. The list is cleared afterwards so nothing
		// is written twice.
		foreach (MarkdownParagraphWriter flush in pendingParagraphs)
		{
			// skip an empty paragraph if the corresponding export mode disallows it
			if (context.cxwh().EmptyParagraphExportMode == MarkdownEmptyParagraphExportMode.None && flush.IsBlank())
				continue;
			if (pendingParagraphs.Count > 1)
				GetBuilder().Append(StringTable.cgza(1247790027));

			flush.Write();

			if (pendingParagraphs.Count > 1)
				GetBuilder().Append(StringTable.cgza(1247790017));
		}

		pendingParagraphs.Clear();
	}

	private void WriteSeparatorRow(Row r)
	{
		// markdown separator ___| --- | --- | --- |
		GetBuilder().Append(indent);
		GetBuilder().Append('|');

		for (int i = 0; i < GetColumnCount(); i++)
		{
			GetBuilder().Append(' ');

			ParagraphAlignment alignment = ParagraphAlignment.Left;
			// Columns beyond the row's cells, or cells without a first paragraph, default to left.
			// Left writes ":-", centre ":-:", right "-:" and anything else "-", so Left, Center,
			// Right columns give "| :- | :-: | -: |".
			if (i < r.Cells.Count && r.Cells[i].FirstParagraph != null)
				alignment = GetHeaderAlignment(r.Cells[i].FirstParagraph);

			if (alignment == ParagraphAlignment.Left || alignment == ParagraphAlignment.Center)
				GetBuilder().Append(':');

			GetBuilder().Append('-');

			if (alignment == ParagraphAlignment.Right || alignment == ParagraphAlignment.Center)
				GetBuilder().Append(':');

			GetBuilder().Append(' ');
			GetBuilder().Append('|');
		}
	}

	private ParagraphAlignment GetHeaderAlignment(Paragraph firstParagraph)
	{
		// A fixed TableContentAlignment option overrides every header paragraph's own alignment;
		// only the default case reads the paragraph.
		switch (context.cxwh().TableContentAlignment)
		{
			case TableContentAlignment.Left:
				return ParagraphAlignment.Left;
			case TableContentAlignment.Center:
				return ParagraphAlignment.Center;
			case TableContentAlignment.Right:
				return ParagraphAlignment.Right;
			default:
				return firstParagraph.fhlu().cghg();
		}
	}

	private string GetVerticalAlignAttribute()
	{
		// Centre yields no attribute. Top selects one value and every other alignment the other.
		if (currentCell.fizu().dlwi() == CellVerticalAlignment.Center)
			return string.Empty;

		return string.Format(StringTable.cgza(1247790014), currentCell.fizu().dlwi() == CellVerticalAlignment.Top ? StringTable.cgza(1247104922) : StringTable.cgza(1247259707));
	}

	private static int GetHorizontalSpan(Cell cell)
	{
		// Attribute 3900, when present, is returned as the span directly. Otherwise the count is
		// this cell plus each following cell in the row whose dlwe() is CellMerge.Previous,
		// stopping at the first that is not: First, Previous, Previous, then another value gives
		// 3.
		int rowspan = 1;
		if (cell.fizu()[3900] != null)
			return (int)cell.fizu()[3900];

		for (Cell below = cell.NextCell; below != null && below.fizu().dlwe() == CellMerge.Previous; below = below.NextCell)
			rowspan++;
		return rowspan;
	}

	private static int GetVerticalSpan(Cell cell)
	{
		// Counts this cell plus each row below whose cell at the same index from fizs() has dlwf()
		// equal to CellMerge.Previous. Counting stops at the first row lacking such a cell or
		// after the last row.
		int colspan = 1;
		int columnIndex = cell.fizs();

		for (Row next = cell.ParentRow.NextRow; next != null && next.Cells[columnIndex] != null && next.Cells[columnIndex].fizu().dlwf() == CellMerge.Previous; next = next.NextRow)
			colspan++;
		return colspan;
	}

	private bool HasMergedCells()
	{
		// Returns true as soon as any cell in any row has fizu().dlwg() set.
		foreach (Row row in table.Rows)
		foreach (Cell c in row.Cells)
			if (c.fizu().dlwg())
				return true;
		return false;
	}

	private int GetColumnCount()
	{
		// The grid at table attribute 5103 wins, else the header row's cell count is used. With
		// neither, or with a negative grid count, the result is 0, which is cached as well.
		if (columnCount == -1)
		{
			IndexList grid = (IndexList)table.fjdc()[5103];
			if (grid != null)
				columnCount = grid.djhx();
			else if (GetHeaderRow() != null)
				columnCount = GetHeaderRow().Cells.Count;

			if (columnCount < 0)
				columnCount = 0;
		}

		return columnCount;
	}

	internal bool RequiresHtmlFallback()
	{
		// With options present and the NonCompatibleTables flag clear, the fallback is off; with
		// no options the table content decides. The fallback applies only when some cell has
		// dlwg() set and no table is nested anywhere inside this one.
		if (context.cxwh() != null && (context.cxwh().ExportAsHtml & MarkdownExportAsHtml.NonCompatibleTables) == 0)
			return false;

		// there is another table nested inside this one
		bool spansNestedTables = table.GetChild(NodeType.Table, 0, true) != null;
		return HasMergedCells() && !spansNestedTables;
	}

	private bool WritesHtmlCells()
	{
		return context.cxwl();
	}

	private Row GetHeaderRow()
	{
		// Before CreateNestedExporter runs this is the table's first row; afterwards it is the row
		// of the stored parent cell.
		return parentCell != null ? parentCell.ParentRow : table.FirstRow;
	}

	private Cell GetCurrentCell()
	{
		// Before any BeginCell, the header row's first cell stands in so the row-closing code has
		// an index to work from.
		return currentCell != null ? currentCell : GetHeaderRow().FirstCell;
	}

	private StringBuilder GetBuilder()
	{
		return context.cvgy();
	}

	private string GetParagraphBreak()
	{
		return context.cxwh().ParagraphBreak;
	}

	/// <returns>True if tables are exported as HTML.</returns>
	private bool ExportsAsHtml()
	{
		// Returns false when cxwh() is null, so the Markdown path is taken.
		return context.cxwh() != null && (context.cxwh().ExportAsHtml & MarkdownExportAsHtml.Tables) != 0;
	}
}

internal abstract class ValueNode
{
	/// <summary>
	/// Fixed per node by the constructor. Subclasses supply getting, setting, combining and cloning
	/// of the value.
	/// </summary>
	private readonly int kind;
	private Type valueType;

	public abstract object GetValue();

	public abstract void SetValue(object value);

	public abstract ValueNode Combine(ValueNode other);

	public abstract ValueNode Clone();

	protected ValueNode(int kind)
	{
		this.kind = kind;
	}
}

internal partial struct AwaitState
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private Action<object> continuation;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private object result;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private CancellationTokenRegistration cancellationRegistration;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private AwaitState.CapturedContext capturedContext;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private AwaitState.qov state;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private CancellationToken cancellationToken;

	public AwaitState(bool completed, bool succeeded)
	{
		// Completion is encoded as bit value 1 and success as bit value 8: completed but not
		// succeeded gives 1, both give 9, neither gives 0. Every other field starts empty, with
		// the token set to CancellationToken.None.
		state = (AwaitState.qov)((completed ? 1 : 0) | (succeeded ? 8 : 0));
		continuation = null;
		result = null;
		cancellationRegistration = default(CancellationTokenRegistration);
		capturedContext = null;
		cancellationToken = CancellationToken.None;
	}

	#region Nested classes

	/// <summary>
	/// Keeps a synchronization context and an execution context together behind one reference.
	/// </summary>
	private sealed class CapturedContext
	{
		private SynchronizationContext synchronizationContext;

		private ExecutionContext executionContext;
	}

	#endregion
}

#region F# INTEROPERABILITY HELPERS

internal sealed class FSharpCoreAccessor
{
	private readonly Type queryBuilderType;
	private readonly MethodInfo queryBuilderRunMethod;
	private readonly Type coreType1;
	private readonly Type coreType2;
	private readonly Type coreType3;
	private readonly Type coreType4;
	private readonly Type coreType5;
	private static FSharpCoreAccessor instance;

	private readonly MethodInfo helperMethod1;
	private readonly MethodInfo helperMethod2;
	private readonly MethodInfo helperMethod3;

	[ResourceKey("Uses Reflection to access FSharp.Core components at runtime.")]
	[LookupName("Uses Reflection to access FSharp.Core components at runtime.")]
	private FSharpCoreAccessor(Assembly fsharpCoreAssembly)
	{
		// The query builder type is used without a null check, so an assembly lacking it makes
		// GetMethod throw NullReferenceException. The five core types below are stored as null
		// when missing.
		Type fSharpLinqQueryBuilderTy = fsharpCoreAssembly.GetType(StringTable.cgza(1246177522));
		MethodInfo fSharpLinqQueryBuilderTy_Run = fSharpLinqQueryBuilderTy.GetMethod(StringTable.cgza(1246177466), BindingFlags.Public|BindingFlags.Instance);
		
		this.queryBuilderRunMethod = fSharpLinqQueryBuilderTy_Run;
		this.queryBuilderType = fSharpLinqQueryBuilderTy;
		
		this.coreType1 = fsharpCoreAssembly.GetType(StringTable.cgza(1246177435));
		this.coreType2 = fsharpCoreAssembly.GetType(StringTable.cgza(1246177392));
		this.coreType3 = fsharpCoreAssembly.GetType(StringTable.cgza(1246177344));
		this.coreType4 = fsharpCoreAssembly.GetType(StringTable.cgza(1246177296));
		this.coreType5 = fsharpCoreAssembly.GetType(StringTable.cgza(1246179297));

		// These three lookups use ?., so a missing type leaves its field null. All three look up
		// the same public static method name on different types.
		helperMethod1 = fsharpCoreAssembly.GetType(StringTable.cgza(1246179250))?.GetMethod(StringTable.cgza(1246179212), BindingFlags.Public | BindingFlags.Static);
		helperMethod2 = fsharpCoreAssembly.GetType(StringTable.cgza(1246179192))?.GetMethod(StringTable.cgza(1246179212), BindingFlags.Public | BindingFlags.Static);
		helperMethod3 = fsharpCoreAssembly.GetType(StringTable.cgza(1246179147))?.GetMethod(StringTable.cgza(1246179212), BindingFlags.Public | BindingFlags.Static);
	}

	/// <summary>
	/// Lets callers pass a struct by reference, so the function reads and may change the caller's
	/// own value rather than a copy.
	/// </summary>
	public delegate T1 RefValueFunc<T0, T1>(ref T0 val0)
		where T0 : struct;
}

#endregion F# INTEROPERABILITY HELPERS

internal sealed partial class TabStopLayout
{
	private int currentIndex;
	private readonly ContainerNode4 container;
	private readonly int lineEnd;
	private readonly int lineStart;
	private int offset;
	private int width;
	private ElementCursor cursor;
	private int count;
	private readonly ConnectionInfo connection;
	private bool isFinished;
	private bool hasPending;
	private int pendingWidth;
	/// <summary>
	/// Initialised before the constructor body, so it is non-null even when the constructor returns
	/// early.
	/// </summary>
	private TabStopLayout.PendingTabInfo pendingTab = new TabStopLayout.PendingTabInfo();
	private readonly TabStopLayout.TabState tabState;

	internal TabStopLayout(ContainerNode4 box)
	{
		this.container = box;
		this.tabState = new TabStopLayout.TabState();

		// When dray().dnfy().bdaz(false, false).fkvs equals 21577, the constructor stops after
		// creating the tab state. lineStart and lineEnd are then left at 0 and connection at null.
		if (this.dray().dnfy().bdaz(false, false).fkvs == 21577)
		{
			return;
		}

		this.lineStart = this.dray().dngk();
		this.drab(this.dray().dngl());
		this.lineEnd = this.dray().dngo();

		// When draq() holds, the value set by drab is replaced with drau() clamped to at least 0.
		if (this.draq())
		{
			this.drab(Math.Max(0, this.drau()));
		}

		this.connection = ConnectionInfo.drgu(this.dray().bjut(), true);
	}

	/// <summary>
	/// Helper class to store attributes of tab stop.
	/// </summary>
	private sealed partial class TabStopWriter
	{
		internal int drca;

		private int drcb;
		private int drcf;
		private int drcg;

		private bool drcc;
		private bool drch;

		private readonly int tabPosition;
		private readonly int tabAlignment;

		private int drby;
		private int drbz;

		internal TabStopWriter(int tabPosition, int tabAlignment)
		{
			// Position and alignment are fixed here; drcm()'s current value is then passed to drci
			// and back to drcm.
			this.tabPosition = tabPosition;
			this.tabAlignment = tabAlignment;

			this.drci(this.drcm());
			this.drcm(this.drcm());
		}
	}

	private sealed class PendingTabInfo
	{
		private TabStopLayout.qra tab;
		private oxq segment;
		private int position;
	}

	private sealed class TabState
	{
		private int start;
		private int end;
		private int width;
		private int leadingWidth;
		private int trailingWidth;
		private int count;

		private ZenbeMex.TabAlignment alignment;
	}
}

internal sealed partial class EncryptionHeader : EncryptedPayloadBase
{
	internal readonly byte[] keyData;
	internal readonly byte[] iv;
	internal readonly byte[] verifier;
	internal readonly byte[] macKey;
	internal readonly byte[] encKey;
	internal readonly byte[] checksum;

	private readonly EncryptionHeader.qsf options;

	internal EncryptionHeader(CryptoContext3 entryPoint, byte[] encr, byte[] oev, byte[] rqn, byte[] rcv, byte[] evo, byte[] prd, EncryptionHeader.qsf rhr)
		: base(true, entryPoint)
	{
		// The six arrays are stored as given, by reference, so later changes by the caller show
		// through. The base receives true and the context.
		keyData = encr;
		iv = oev;
		verifier = rqn;
		macKey = rcv;
		encKey = evo;
		checksum = prd;
		options = rhr;
	}
}

internal sealed class SampledFunction
{
	private readonly float[] xValues;

	private readonly float[] yValues;

	private readonly float[][] samples;

	private readonly int maxPoints;
	private readonly int recursionLimit;
	private readonly int pointCount;

	/// <summary>
	/// Samples are fixed at 8 bits, and domain and range default to 0 through 1.
	/// </summary>
	private readonly int bitsPerSample = 8;
	private static readonly float[] defaultDomain = new float[] { 0, 1.0f };
	private static readonly float[] defaultRange = new float[] { 0, 1.0f };

	/// <summary>
	/// The constructor is private, so instances come only from members of this type. It stores the
	/// arrays and limits unchanged.
	/// </summary>
	private SampledFunction(int recursionLimit, int nBezierPoints, int nMaxPoints, float[][] parts, float[] x, float[] y)
	{
		samples = parts;
		maxPoints = nMaxPoints;
		this.recursionLimit = recursionLimit;
		pointCount = nBezierPoints;
		xValues = x;
		yValues = y;
	}
}

[CLSCompliant(true)]
internal sealed class NativeHandleLoader
{
	private bool loaded;
	private NativeHandleLoader.SetStateDelegate setState;
	private NativeHandleLoader.GetHandleDelegate getHandle;
	private int firstExport;
	private int secondExport;
	private int thirdExport;
	private int fourthExport;
	private int fifthExport;

	public NativeHandleLoader()
	{
		// loaded becomes true only after mik.cuhy passes, all five exports resolve to non-zero
		// values and both delegates are created. Each failure returns early with loaded false; the
		// export and delegate failures are logged, while a failed mik.cuhy check is not.
		this.loaded = false;

		if (!mik.cuhy(StringTable.cgza(1247509886)))
			return;

		firstExport = mik.cuia(StringTable.cgza(1247509864));
		secondExport = mik.cuia(StringTable.cgza(1247509842));
		thirdExport = mik.cuia(StringTable.cgza(1247509828));
		fourthExport = mik.cuia(StringTable.cgza(1247509793));
		fifthExport = mik.cuia(StringTable.cgza(1247509775));

		if (firstExport == 0 || secondExport == 0 || thirdExport == 0 || fourthExport == 0 || fifthExport == 0)
		{
			Logger.emqj(StringTable.cgza(1247509739));
			return;
		}

		try
		{
			// Conversion errors are caught and logged. getHandle may already be assigned when
			// setState fails, but loaded stays false.
			this.getHandle = (NativeHandleLoader.GetHandleDelegate)Marshal.GetDelegateForFunctionPointer(mik.cuhz(StringTable.cgza(1247509689)), typeof(NativeHandleLoader.GetHandleDelegate));
			setState = (NativeHandleLoader.SetStateDelegate)Marshal.GetDelegateForFunctionPointer(mik.cuhz(StringTable.cgza(1247509666)), typeof(NativeHandleLoader.SetStateDelegate));
		}
		catch (Exception e)
		{
			Logger.emqj(StringTable.cgza(1247509643) + e.ToString());
			return;
		}

		this.loaded = true;
	}

	/// <summary>
	/// The marshaller builds native calls from these signatures, so parameter types and order must
	/// match the exports.
	/// </summary>
	private delegate bool SetStateDelegate(int httpClientId, ref uint xmlHttpRequestRef, int hasRequest);

	private delegate int GetHandleDelegate(uint xmlHttpRequestRef, IntPtr instanceHandle);
}

internal abstract partial class NodeMatcherBase
{
	private IVectorTransform transform;

	protected NodeMatcherBase(ContextOptions2 browser, bool isAlertWindow)
	{
		// The browser is passed to pbx.dhlr with a name string before use. It is then handed, with
		// the alert flag and browser.euhy().zgx(), to drhg.
		pbx.dhlr<ContextOptions2>(browser, StringTable.cgza(1246196254));

		drhg(browser, isAlertWindow, browser.euhy().zgx());
	}

	#region .Nested classes

	private sealed class KeyHolder
	{
		public ValueFlags boundKey;
	}

	private sealed class KeyMatcher<T0>
		where T0 : EquatableBase
	{
		public KeyMatcher()
		{
		}

		internal bool Matches(T0 m)
		{
			// Compares m.bofv() with matchKey using ==, so matchKey must be assigned after
			// construction for a meaningful match.
			return m.bofv() == this.matchKey;
		}

		public ValueFlags matchKey;
	}

	private sealed class KeyHolderB
	{
		public ValueFlags boundKeyB;
	}

	#endregion
}

internal sealed partial class SequenceFieldUpdater : FieldCollector
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly BookmarkIndex bookmarkIndex;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly List<FieldSeq> sequenceFields = new List<FieldSeq>();
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly StringIntDictionary bookmarkNumbers;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly Dictionary<FieldStart, int> fieldOrder = new Dictionary<FieldStart, int>();
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private StringKeyedDictionary<SequenceFieldUpdater.SequenceState> sequences;

	internal SequenceFieldUpdater(Document doc, BookmarkIndex info)
		: base(new FieldType[] { FieldType.FieldSequence })
	{
		// Only sequence fields are collected. The bookmark-number table comes from
		// SequenceCounter.drwa before drvv(doc) runs.
		this.bookmarkIndex = info;
		this.bookmarkNumbers = SequenceCounter.drwa(doc, info);
		this.drvv(doc);
	}

	/// <summary>
	/// Called when the bookmark end is encountered in the document.
	/// </summary>
	public override VisitorAction VisitBookmarkEnd(BookmarkEnd bookmarkEnd)
	{
		// Only names already present in bookmarkNumbers are updated; a bookmark end not registered
		// there is ignored. A repeated name overwrites the earlier number.
		if (this.bookmarkNumbers.ContainsKey(bookmarkEnd.Name))
		{
			this.bookmarkNumbers[bookmarkEnd.Name] = this.drvv();
		}

		return VisitorAction.Continue;
	}

	/// <summary>
	/// Called when the paragraph is encountered in the curent document.
	/// </summary>
	public override VisitorAction VisitParagraphStart(Paragraph paragraph)
	{
		// Every tracked sequence sees each paragraph start, and the traversal always continues.
		foreach (var fieldSeq in sequences.Values())
		{
			fieldSeq.drwd(paragraph);
		}

		return VisitorAction.Continue;
	}

	#region .Nested classes

	private sealed partial class SequenceState
	{
		private int counter;
		private SequenceFieldUpdater.ray info;
	}

	private sealed partial class BookmarkSequenceTracker : IRangeFilter
	{
		private ZenbeMex.Fields.FieldSeq field;
		private readonly string fieldName;

		internal BookmarkSequenceTracker(string fieldName)
		{
			// The name is fixed at construction, while field starts unset.
			this.fieldName = fieldName;
		}

		internal sealed class SequenceFieldVisitor : FieldCollector
		{
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private readonly string fieldName;
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private readonly BoxInfo bounds;
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private ZenbeMex.Fields.FieldSeq field;

			internal SequenceFieldVisitor(string fieldName, BoxInfo rectangle)
				: base(new FieldType[] { FieldType.FieldSequence })
			{
				// Name and bounds are kept for the visit; field starts unset.
				this.fieldName = fieldName;
				this.bounds = rectangle;
			}
		}
	}

	private sealed partial class SequenceCounter : FieldCollector
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly StringIntDictionary counters;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly BookmarkIndex bookmarkIndex;

		private SequenceCounter(BookmarkIndex info) : base(new FieldType[] { FieldType.FieldSequence })
		{
			// Counters start empty, and the bookmark index is kept for later lookups.
			this.counters = new StringIntDictionary(false);
			this.bookmarkIndex = info;
		}
	}

	#endregion
}
