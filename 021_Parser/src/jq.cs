/*
 * Holds five unrelated internal parser types. Cell2 keeps a native-size unsigned integer and fills
 * it from other operand kinds chosen by a kind code. RectangleGroup gathers text areas that share
 * one rounded baseline, merges their horizontally overlapping rectangles and derives the gaps
 * between neighbours. XmlMetadataReader walks an XML stream on demand and hands out start, item
 * and end groups through a queue. FirstTableCodec masks a string's ASCII bytes against rows of a
 * lookup grid, and PageIndex2 buckets field data or page areas by page index.
 */
using GalnoRas.Parser.Data;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Text;
using System.Xml;

/// <summary>
/// Operand whose payload is a nuint; Clone and Assign carry over both that payload and the value
/// passed between base.evh() and azl.
/// </summary>
internal sealed class Cell2 : OperandBase
{
	public nuint NativeValue()
	{
		return this.value;
	}

	public void SetNativeValue(nuint value)
	{
		this.value = value;
	}

	/// <summary>
	/// The clone gets the same payload and the same base evh() value, so it matches the source in
	/// both.
	/// </summary>
	public override OperandBase Clone()
	{
		Cell2 clone = new Cell2();
		clone.SetNativeValue(this.value);
		clone.azl(base.evh());
		return clone;
	}

	public override object GetValue()
	{
		return this.NativeValue();
	}

	/// <summary>
	/// Unboxing to nuint needs the boxed object to be exactly a nuint; a boxed int or ulong throws
	/// InvalidCastException here.
	/// </summary>
	public override void SetValue(object value)
	{
		this.SetNativeValue((nuint)value);
	}

	/// <summary>
	/// Copies other.evh() before the switch, so an unsupported kind throws only after that copy.
	/// Each case casts other to the type matching its code and throws InvalidCastException if they
	/// disagree.
	/// </summary>
	public override OperandBase Assign(OperandBase other)
	{
		this.azl(other.evh());
		switch (other.azl())
		{
		case 1:
			// In an unchecked context the ulong step wraps negatives, e.g. -1 becomes
			// 0xFFFFFFFFFFFFFFFF, and a 32-bit process then keeps only the low 32 bits.
			this.SetNativeValue((nuint)(ulong)((CountedItem)other).cex());
			break;
		case 3:
			this.SetNativeValue((nuint)((UnsignedIntValue)other).GetValue4());
			break;
		case 7:
			this.SetNativeValue((nuint)((ValueCell)other).GetValue3());
			break;
		case 8:
			// Converting a floating value to ulong drops the fraction, so 3.9 would become 3.
			this.SetNativeValue((nuint)(ulong)((FloatCell)other).ccz());
			break;
		case 9:
		case 10:
		case 11:
		case 15:
		case 17:
		case 18:
		case 21:
		// Kinds 9, 10, 11, 15, 17, 18, 21 and any code not listed are rejected.
		default:
			throw new ArgumentOutOfRangeException();
		case 12:
			// Going through uint zero-extends the byte, so 0xFF becomes 255.
			this.SetNativeValue((nuint)(uint)((ByteValue)other).ByteValue2());
			break;
		case 13:
			this.SetNativeValue((nuint)(ulong)((Int64Value)other).Value());
			break;
		case 14:
			this.SetNativeValue((nuint)((UnsignedLongValue)other).GetValue5());
			break;
		case 16:
			this.SetNativeValue((nuint)(uint)((UInt16Value)other).Value2());
			break;
		case 19:
			// Convert.ToUInt64 throws OverflowException for a negative or too-large value instead
			// of wrapping like the casts above.
			this.SetNativeValue(new UIntPtr(Convert.ToUInt64(((EnumHolder)other).yr())));
			break;
		case 20:
			this.SetNativeValue(((Cell2)other).NativeValue());
			break;
		case 22:
			this.SetNativeValue((nuint)(ulong)((FloatValue)other).GetFloatValue());
			break;
		}
		return this;
	}

	private nuint value;
}

/// <summary>
/// Text areas on one baseline band: it tracks the band's outer extents and a list in which
/// horizontally overlapping rectangles are fused, sorted by left only when read.
/// </summary>
internal sealed class RectangleGroup
{
	public RectangleGroup()
	{
		this.rectangles = new List<Rectangle>();
		// The read-only wrapper is a live view of the list, so later merges show through it
		// without rebuilding it.
		this.readOnlyRectangles = new ReadOnlyCollection<Rectangle>(this.rectangles);
		this.mergedRectangles = null;
		// An empty list counts as sorted.
		this.isSorted = true;
	}

	public ReadOnlyCollection<Rectangle> GetRectangles()
	{
		this.EnsureSorted();
		return this.readOnlyRectangles;
	}

	/// <summary>
	/// Returns the gaps from BuildGaps, computed once and cached until the next AddArea clears the
	/// cache.
	/// </summary>
	public ReadOnlyCollection<Rectangle> GetMergedRectangles()
	{
		if (this.mergedRectangles == null)
		{
			this.EnsureSorted();
			this.mergedRectangles = new ReadOnlyCollection<Rectangle>(this.BuildGaps());
		}
		return this.mergedRectangles;
	}

	public double? MinTop()
	{
		return this.minTop;
	}

	private void SetMinTop(double? value)
	{
		this.minTop = value;
	}

	public double? MaxBottom()
	{
		return this.maxBottom;
	}

	private void SetMaxBottom(double? value)
	{
		this.maxBottom = value;
	}

	/// <summary>
	/// Null until the first AddArea sets both extents; e.g. top 100 and bottom 112 give 12.
	/// </summary>
	public double? GetHeight()
	{
		double? bottom = this.MaxBottom();
		double? top = this.MinTop();
		return (bottom != null & top != null) ? new double?(bottom.GetValueOrDefault() - top.GetValueOrDefault()) : null;
	}

	public double? MinLeft()
	{
		return this.minLeft;
	}

	private void SetMinLeft(double? value)
	{
		this.minLeft = value;
	}

	public double? MaxRight()
	{
		return this.maxRight;
	}

	private void SetMaxRight(double? value)
	{
		this.maxRight = value;
	}

	public int? BaseLine()
	{
		return this.baseLine;
	}

	private void SetBaseLine(int? value)
	{
		this.baseLine = value;
	}

	/// <summary>
	/// Math.Round rounds halves to even, so 123 gives 120, 45 gives 40 and 55 gives 60.
	/// </summary>
	public static int RoundToTen(double value)
	{
		return (int)(Math.Round(value / 10.0) * 10.0);
	}

	public static bool ContainsOverlap(IEnumerable<Rectangle> rectangles, Rectangle rectangle)
	{
		foreach (Rectangle item in rectangles)
		{
			if (RectangleGroup.Intersects(item, rectangle))
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Only horizontal spans are compared, and the strict tests mean rectangles that just touch,
	/// such as 0–10 and 10–20, do not intersect.
	/// </summary>
	public static bool Intersects(Rectangle first, Rectangle second)
	{
		return first.Left < second.Right && first.Right > second.Left;
	}

	/// <summary>
	/// Every area must round to the same baseline as the first. Baselines 101 and 104 both give
	/// 100, while 106 gives 110 and throws before anything changes.
	/// </summary>
	public void AddArea(PageTextArea area)
	{
		if (area == null)
		{
			throw new ArgumentNullException(ResourceStrings.azv(844074459));
		}
		int roundedBaseLine = RectangleGroup.RoundToTen(area.BaseLine);
		int? currentBaseLine = this.BaseLine();

		if (currentBaseLine != null && currentBaseLine.GetValueOrDefault() != roundedBaseLine)
		{
			throw new InvalidOperationException();
		}
		if (this.BaseLine() == null)
		{
			this.SetBaseLine(new int?(roundedBaseLine));
		}
		if (this.MinTop() == null || this.MinTop() > area.Rectangle.Top)
		{
			this.SetMinTop(new double?(area.Rectangle.Top));
		}
		if (this.MaxBottom() == null || this.MaxBottom() < area.Rectangle.Bottom)
		{
			this.SetMaxBottom(new double?(area.Rectangle.Bottom));
		}
		if (this.MinLeft() == null || this.MinLeft() > area.Rectangle.Left)
		{
			this.SetMinLeft(new double?(area.Rectangle.Left));
		}
		if (this.MaxRight() == null || this.MaxRight() < area.Rectangle.Right)
		{
			this.SetMaxRight(new double?(area.Rectangle.Right));
		}
		// MergeInto appends at the end, so left order and any cached gaps no longer hold.
		this.isSorted = false;
		this.mergedRectangles = null;
		RectangleGroup.MergeInto(this.rectangles, area.Rectangle);
	}

	/// <summary>
	/// Returns null when the spans don't overlap, otherwise the bounding box of both.
	/// </summary>
	private static Rectangle MergeIfIntersecting(Rectangle first, Rectangle second)
	{
		if (!RectangleGroup.Intersects(first, second))
		{
			return null;
		}
		return new Rectangle(new Point(Math.Min(first.Left, second.Left), Math.Min(first.Top, second.Top)), new Size(Math.Max(first.Right, second.Right) - Math.Min(first.Left, second.Left), Math.Max(first.Bottom, second.Bottom) - Math.Min(first.Top, second.Top)));
	}

	/// <summary>
	/// The index is not advanced after a removal, so the element that moves into that slot is
	/// tested against the grown rectangle. E.g. with 0–10 and 30–40, adding 8–32 absorbs both and
	/// leaves one rectangle 0–40.
	/// </summary>
	private static void MergeInto(IList<Rectangle> rectangles, Rectangle rectangle)
	{
		int index = 0;
		Rectangle current = rectangle;
		while (index < rectangles.Count)
		{
			Rectangle merged = RectangleGroup.MergeIfIntersecting(current, rectangles[index]);
			if (merged != null)
			{
				rectangles.RemoveAt(index);
				current = merged;
			}
			else
			{
				index++;
			}
		}
		rectangles.Add(current);
	}

	private static int CompareByLeft(Rectangle first, Rectangle second)
	{
		return first.Left.CompareTo(second.Left);
	}

	private void EnsureSorted()
	{
		if (!this.isSorted)
		{
			// Sorting is deferred to reads so repeated AddArea calls do not re-sort.
			this.rectangles.Sort(new Comparison<Rectangle>(RectangleGroup.CompareByLeft));
			this.isSorted = true;
		}
	}

	/// <summary>
	/// Each pair of neighbours in left order yields a gap from the first one's right edge to the
	/// next one's left edge, spanning the band's full height. With fewer than two rectangles the
	/// loop never runs, so the Value reads are reached only after AddArea has set the extents.
	/// </summary>
	private List<Rectangle> BuildGaps()
	{
		List<Rectangle> gaps = new List<Rectangle>();
		for (int i = 0; i < this.rectangles.Count - 1; i++)
		{
			// E.g. rectangles 0–40 and 55–80 with top 100 and bottom 112 give a gap at (40, 100)
			// of width 15 and height 12, kept only if the tolerance accepts it.
			Point location = new Point(this.rectangles[i].Right, this.MinTop().Value);
			double width = this.rectangles[i + 1].Left - this.rectangles[i].Right;
			Rectangle gap = new Rectangle(location, new Size(width, this.GetHeight().Value));
			if (!LayoutTolerances.Default.IsWideEnough(gap))
			{
				continue;
			}
			gaps.Add(gap);
		}
		return gaps;
	}

	private readonly List<Rectangle> rectangles;

	private readonly ReadOnlyCollection<Rectangle> readOnlyRectangles;

	private ReadOnlyCollection<Rectangle> mergedRectangles;

	private bool isSorted;

	private double? minTop;

	private double? maxBottom;

	private double? minLeft;

	private double? maxRight;

	/// <summary>
	/// Baseline rounded to tens, fixed by the first AddArea.
	/// </summary>
	private int? baseLine;
}

/// <summary>
/// Pull reader: ReadNext serves queued groups first and parses more XML only when the queue is
/// empty. One parse step may enqueue several groups. The row and column counters persist between
/// calls.
/// </summary>
internal sealed class XmlMetadataReader : ArchiveEntryBase, IDisposable
{
	/// <summary>
	/// The stream must be seekable, because OpenReader sets its Position.
	/// </summary>
	public XmlMetadataReader(Stream stream)
	{
		if (stream == null)
		{
			throw new ArgumentNullException(ResourceStrings.azv(844076665));
		}
		this.stream = stream;
		this.queue = new Queue<MetadataGroup>();
	}

	public int GetVersion()
	{
		return 1;
	}

	public void Dispose()
	{
		this.ReleaseResources(true);
		GC.SuppressFinalize(this);
	}

	/// <summary>
	/// The first call opens the reader and queues the opening Start group. Later calls drain the
	/// queue, then parse one more stretch with ReadBody and recurse to return what that stretch
	/// queued. Returns null at end of file.
	/// </summary>
	public MetadataGroup ReadNext()
	{
		if (this.queue.Count > 0)
		{
			return this.queue.Dequeue();
		}
		if (this.reader == null)
		{
			this.OpenReader();
			this.queue.Enqueue(new MetadataGroup(ElementKind.Start, ResourceStrings.azv(844076642)));
		}
		if (this.reader.EOF)
		{
			return null;
		}
		this.ReadBody();
		return this.ReadNext();
	}

	/// <summary>
	/// After Reset the next ReadNext reopens from position 0 and emits the opening group again.
	/// </summary>
	public void Reset()
	{
		if (this.reader != null)
		{
			this.reader.Close();
			this.reader = null;
		}
		this.queue.Clear();
	}

	/// <summary>
	/// The stream is only dropped here, not closed.
	/// </summary>
	private void ReleaseResources(bool disposing)
	{
		if (disposing)
		{
			if (this.reader != null)
			{
				this.reader.Close();
				this.reader = null;
			}
			this.stream = null;
		}
	}

	private void OpenReader()
	{
		// Rewinding lets a reader opened after Reset start from the beginning.
		this.stream.Position = 0L;
		this.reader = XmlReader.Create(new NonClosingStream(this.stream, true));
		// Skips to the first start element with the given name; if there is none, the reader ends
		// at end of file.
		while (this.reader.Read())
		{
			if (this.reader.IsStartElement() && this.reader.Name == ResourceStrings.azv(844075076))
			{
				break;
			}
		}
	}

	/// <summary>
	/// Stops after the closing body tag, after a cell has been read in full, or when ProcessElement
	/// returns false; ReadNext then drains what was queued.
	/// </summary>
	private void ReadBody()
	{
		do
		{
			bool isStart = this.reader.IsStartElement();
			if (!isStart && this.reader.Name == ResourceStrings.azv(844076803))
			{
				this.queue.Enqueue(new MetadataGroup(ElementKind.End, ResourceStrings.azv(844076642)));
				this.reader.Read();
				break;
			}
			// Names for which HandlerRegistry.cez returns true are emitted as table start and end
			// groups.
			if (HandlerRegistry.cez(this.reader.Name))
			{
				this.EnqueueTable(isStart);
			}
			else
			{
				if (HandlerRegistry.cfa(this.reader.Name))
				{
					this.ReadCell(this.reader.Name);
					break;
				}
				if (!this.ProcessElement())
				{
					break;
				}
			}
		}
		while (this.reader.Read());
	}

	/// <summary>
	/// A start tag queues a Start group whose only entry is the upper-cased tag name, or null when
	/// the tag is the generic table name; an end tag queues the matching End.
	/// </summary>
	private void EnqueueTable(bool isStart)
	{
		if (isStart)
		{
			string text = ((this.reader.Name == ResourceStrings.azv(844075171)) ? null : this.reader.Name.ToUpperInvariant());
			this.queue.Enqueue(new MetadataGroup(ElementKind.Start, ResourceStrings.azv(844075171), new MetadataItem[] { (!string.IsNullOrEmpty(text)) ? new MetadataItem(ResourceStrings.azv(844076563), text) : null }));
			return;
		}
		this.queue.Enqueue(new MetadataGroup(ElementKind.End, ResourceStrings.azv(844075171)));
	}

	/// <summary>
	/// Returns false only after it has read a whole cell, so ReadBody stops and the cell's groups
	/// are served before parsing goes on.
	/// </summary>
	private bool ProcessElement()
	{
		bool isStart = this.reader.IsStartElement();
		string name = this.reader.Name;
		if (name == ResourceStrings.azv(844076979))
		{
			// This element becomes a standalone Item group for both its start and its end tag.
			this.queue.Enqueue(new MetadataGroup(ElementKind.Item, ResourceStrings.azv(844076551)));
			return true;
		}
		if (name == ResourceStrings.azv(844076943))
		{
			// Starts at -1 so the first row start makes it 0.
			this.rowIndex = -1;
			this.queue.Enqueue(new MetadataGroup(isStart ? ElementKind.Start : ElementKind.End, ResourceStrings.azv(844076943)));
			return true;
		}
		if (name == ResourceStrings.azv(844075248))
		{
			if (isStart)
			{
				// A row start also resets the column to -1; e.g. the second cell of the first row
				// is tagged row 0, column 1.
				this.rowIndex++;
				this.columnIndex = -1;
			}
			this.queue.Enqueue(new MetadataGroup(isStart ? ElementKind.Start : ElementKind.End, ResourceStrings.azv(844075248)));
			return true;
		}
		// Both cell names are emitted under the second name, with the current row and column
		// attached.
		if (name == ResourceStrings.azv(844075234) || name == ResourceStrings.azv(844075259))
		{
			if (isStart)
			{
				this.columnIndex++;
			}
			IList<MetadataItem> list = null;
			list = MetadataHelpers.AddMetadata(list, ResourceStrings.azv(844098438), this.rowIndex);
			list = MetadataHelpers.AddMetadata(list, ResourceStrings.azv(844098487), this.columnIndex);
			this.queue.Enqueue(new MetadataGroup(ElementKind.Start, ResourceStrings.azv(844075259), (string)null, list));
			this.ReadCell(this.reader.Name);
			this.queue.Enqueue(new MetadataGroup(ElementKind.End, ResourceStrings.azv(844075259)));
			return false;
		}
		return true;
	}

	/// <summary>
	/// Wraps one element's content in Start and End groups. queueCount marks the queue length
	/// before the Start, so a difference below 2 means nothing has been queued after the Start yet.
	/// In that case an empty text Item is added so every cell carries at least one item.
	/// </summary>
	private void ReadCell(string elementName)
	{
		int depth = this.reader.Depth;
		int queueCount = this.queue.Count;
		if (elementName == ResourceStrings.azv(844075222) || HandlerRegistry.cfb(elementName))
		{
			this.queue.Enqueue(new MetadataGroup(ElementKind.Start, ResourceStrings.azv(844075222)));
		}
		else
		{
			this.queue.Enqueue(new MetadataGroup(ElementKind.Start, ResourceStrings.azv(844075222), new MetadataItem[] { new MetadataItem(ResourceStrings.azv(844076563), elementName.ToUpperInvariant()) }));
		}
		// A self-closing cell has no end tag: it is ended at once, as an empty cell.
		bool emptyCell = this.reader.IsEmptyElement;
		bool inText = false;
		bool inRun = false;
		while (emptyCell || this.reader.Read())
		{
			bool isStart = this.reader.IsStartElement();
			bool isEmpty = this.queue.Count - queueCount < 2;
			// These flags follow start and end tags, so an inner end tag with the same name clears
			// them even while an outer one is still open.
			if (this.reader.Name == ResourceStrings.azv(844076962))
			{
				inText = isStart;
			}
			if (this.reader.Name == ResourceStrings.azv(844076627))
			{
				inRun = isStart;
			}
			// Requiring the same depth keeps a nested element with the cell's name from ending the
			// cell early.
			if (emptyCell || !isStart && this.reader.Name == elementName && depth == this.reader.Depth)
			{
				if (isEmpty)
				{
					this.queue.Enqueue(new MetadataGroup(ElementKind.Item, ResourceStrings.azv(844076558), string.Empty));
				}
				this.queue.Enqueue(new MetadataGroup(ElementKind.End, ResourceStrings.azv(844075222)));
				// Moves past the end tag so the next ReadBody starts at the following node.
				this.reader.Read();
				return;
			}
			this.CheckSectionBreak(elementName, isStart, isEmpty);
			this.EnqueueText(inText, inRun);
		}
	}

	/// <summary>
	/// Inside one particular cell name, each start of a given child element emits a separator Item,
	/// except the first one, which comes before any content.
	/// </summary>
	private void CheckSectionBreak(string elementName, bool isStart, bool isEmpty)
	{
		bool isSection = elementName == ResourceStrings.azv(844076924) && this.reader.Name == ResourceStrings.azv(844075230);
		if ((isStart && !isEmpty) & isSection)
		{
			this.queue.Enqueue(new MetadataGroup(ElementKind.Item, ResourceStrings.azv(844076551)));
		}
	}

	private void EnqueueText(bool inText, bool inRun)
	{
		// Text, CDATA and whitespace nodes have an empty Name in XmlReader, so only their
		// non-empty values become text items.
		if (string.IsNullOrEmpty(this.reader.Name) && !string.IsNullOrEmpty(this.reader.Value))
		{
			IList<MetadataItem> list = null;
			list = MetadataHelpers.AddMetadata(list, ResourceStrings.azv(844098500), inText);
			list = MetadataHelpers.AddMetadata(list, ResourceStrings.azv(844098513), inRun);
			this.queue.Enqueue(new MetadataGroup(ElementKind.Item, ResourceStrings.azv(844076558), this.reader.Value, list));
		}
	}

	private readonly Queue<MetadataGroup> queue;

	private Stream stream;

	private XmlReader reader;

	private int rowIndex;

	private int columnIndex;
}

/// <summary>
/// Three byte arrays are built from the string: etq and aqs hold its ASCII bytes ANDed with grid
/// rows 0 and 2, and etr holds the reversed bytes ANDed with row 1. The string must be at least
/// etq().Length long, or indexing throws.
/// </summary>
internal sealed class FirstTableCodec : CodecBase
{
	internal FirstTableCodec(string value) : base(value)
	{
		byte[] bytes = Encoding.ASCII.GetBytes(value);
		byte[] reversed = Encoding.ASCII.GetBytes(value);
		Array.Reverse(reversed, 0, reversed.Length);
		for (int i = 0; i < this.etq().Length; i++)
		{
			this.etq()[i] = (byte)(LookupData.Grid[0, i] & bytes[i]);
			this.etr()[i] = (byte)(LookupData.Grid[1, i] & reversed[i]);
			this.aqs()[i] = (byte)(LookupData.Grid[2, i] & bytes[i]);
		}
	}

	/// <summary>
	/// XORs the stored byte with the input character at the same index.
	/// </summary>
	internal override char DecodeFirstChar(string value, int index)
	{
		return (char)(this.etq()[index] ^ value[index]);
	}

	/// <summary>
	/// Ignores the input string and ORs the stored byte with grid row 1.
	/// </summary>
	internal override char DecodeSecondChar(string value, int index)
	{
		return (char)(this.etr()[index] | LookupData.Grid[1, index]);
	}

	internal override char __ncf46486f29f127819b2cabc1(string value, int index)
	{
		char result = '0';
		// Indexes 0, 3 and 6 use grid row 0, and indexes 1, 2 and 4 use row 1.
		if (index % 3 == 0)
		{
			result = (char)(this.aqs()[index] | LookupData.Grid[0, index]);
		}
		else
		{
			result = (char)(this.aqs()[index] | LookupData.Grid[1, index]);
		}
		return result;
	}

	internal override CodecBase Create(string value)
	{
		return new FirstTableCodec(value);
	}
}


/// <summary>
/// Buckets items by the Index of their page; T0 must be FieldData or PageArea, otherwise the
/// constructor throws. pageIndexes holds the bucket keys in ascending order.
/// </summary>
internal sealed class PageIndex2<T0>
{
	public PageIndex2(IEnumerable<T0> items)
	{
		this.itemsByPage = new Dictionary<int, List<T0>>();
		Type typeFromHandle = typeof(T0);
		if (typeFromHandle == typeof(FieldData))
		{
			this.IndexFieldData(items);
			return;
		}
		if (typeFromHandle == typeof(PageArea))
		{
			this.IndexPageAreas(items);
			return;
		}
		throw new NotSupportedException();
	}

	public int PageCount()
	{
		return this.pageIndexes.Length;
	}

	public IEnumerable<Page> GetPages()
	{
		List<Page> list = new List<Page>();
		for (int i = 0; i < this.pageIndexes.Length; i++)
		{
			int pageIdx = this.pageIndexes[i];
			Page item = this.GetPage(pageIdx);
			list.Add(item);
		}
		return list;
	}

	/// <summary>
	/// Takes the page from the first item in the bucket. Returns null when nothing was indexed; the
	/// dictionary throws KeyNotFoundException for an index that has no bucket.
	/// </summary>
	public Page GetPage(int pageIndex)
	{
		if (this.itemsByPage.Count == 0)
		{
			return null;
		}
		T0 t = this.itemsByPage[pageIndex][0];
		if (t is FieldData)
		{
			return (t as FieldData).PageArea.Page;
		}
		if (t is PageArea)
		{
			return (t as PageArea).Page;
		}
		throw new NotSupportedException();
	}

	/// <summary>
	/// Returns the stored list itself, so changes made by the caller alter the index.
	/// </summary>
	public IList<T0> GetItems(int pageIndex)
	{
		return this.itemsByPage[pageIndex];
	}

	private void IndexFieldData(IEnumerable<T0> items)
	{
		// Elements that are null are skipped by the as-cast test.
		foreach (T0 t in items)
		{
			FieldData fieldData = t as FieldData;
			if (fieldData == null)
			{
				continue;
			}
			if (!this.itemsByPage.ContainsKey(fieldData.PageArea.Page.Index))
			{
				this.itemsByPage[fieldData.PageArea.Page.Index] = new List<T0>();
			}
			this.itemsByPage[fieldData.PageArea.Page.Index].Add(t);
		}
		this.pageIndexes = new int[this.itemsByPage.Keys.Count];
		this.itemsByPage.Keys.CopyTo(this.pageIndexes, 0);
		Array.Sort<int>(this.pageIndexes);
	}

	private void IndexPageAreas(IEnumerable<T0> items)
	{
		foreach (T0 t in items)
		{
			PageArea pageArea = t as PageArea;
			if (pageArea == null)
			{
				continue;
			}
			if (!this.itemsByPage.ContainsKey(pageArea.Page.Index))
			{
				this.itemsByPage[pageArea.Page.Index] = new List<T0>();
			}
			this.itemsByPage[pageArea.Page.Index].Add(t);
		}
		this.pageIndexes = new int[this.itemsByPage.Keys.Count];
		this.itemsByPage.Keys.CopyTo(this.pageIndexes, 0);
		Array.Sort<int>(this.pageIndexes);
	}

	private Dictionary<int, List<T0>> itemsByPage;

	private int[] pageIndexes;
}
