/// <summary>
/// Several separate internal types live here: an array-backed value list with splicing, slicing,
/// mismatch search and numeric extraction; a string cell value; a plain holder of text-run layout
/// fields; a byte-array stream source; a format-code translator that swaps pairs of letters in each
/// direction; a reader that builds object records, sub-records and rows on a worksheet from a token
/// stream; and a table that arranges entries into a tree by level and writes it out. ArrayValue's
/// splice methods wrap their new array directly in an ArrayValue when the whole source range was
/// used, and otherwise hand it to ValueFactory2.BuildTypedArray. ItemLinker is driven through
/// ReadRoot, which validates the root element and then descends into records, sub-records and rows.
/// SectionTable expects its AddEntry calls in document order before WriteTo, because each entry is
/// placed relative to the previously added one.
/// </summary>
internal sealed class ArrayValue : IValueArray
{
	/// <summary>
	/// The constructor stores the caller's array without copying, and Elements returns that same
	/// array, so writes through any of these references are visible to all of them.
	/// </summary>
	private readonly Cell2[] elements;

	public ArrayValue(Cell2[] a)
	{
		elements = a;
	}

	internal Cell2[] Elements()
	{
		return elements;
	}

	public ArrayLayout Kind()
	{
		return ArrayLayout.Array;
	}

	public int Length()
	{
		return elements.Length;
	}

	/// <summary>
	/// Builds a short summary: a single element prints as "[x]"; otherwise the count, a pooled
	/// separator, then either every element comma-joined (fewer than 5) or only the first and last
	/// around a pooled marker, then ']'. For example, three elements a, b, c give "3", the
	/// separator, "a,b,c]".
	/// </summary>
	public void AppendTo(System.Text.StringBuilder a)
	{
		if (elements.Length == 1)
		{
			a.Append('[');
			a.Append(elements[0]);
			a.Append(']');
			return;
		}
		a.Append(elements.Length);
		a.Append(StringPool.Lookup(-187800088));
		if (elements.Length < 5)
		{
			a.Append(elements[0]);
			for (int num = 1; num < elements.Length; num++)
			{
				a.Append(',');
				a.Append(elements[num]);
			}
		}
		else
		{
			a.Append(elements[0]);
			a.Append(StringPool.Lookup(-187800077));
			a.Append(elements[elements.Length - 1]);
		}
		a.Append(']');
	}

	public bool Accepts(int index, Cell2 value)
	{
		return value.IsSameAs(elements[index]);
	}

	/// <summary>
	/// Keeps elements[start..end) and adds items[itemStart..itemEnd), with the kept range first
	/// when append is true and the items first otherwise. With 6 elements, start 2, end 5, items
	/// 0..2 and append, the result holds 5 cells: elements 2 to 4, then items 0 and 1.
	/// </summary>
	public IValueArray Splice(int start, int end, Cell2[] items, int itemStart, int itemEnd, bool append)
	{
		// From here itemEnd and end hold counts, not exclusive end positions.
		itemEnd -= itemStart;
		end -= start;
		Cell2[] array = new Cell2[end + itemEnd];
		if (append)
		{
			System.Array.Copy(elements, start, array, 0, end);
			System.Array.Copy(items, itemStart, array, end, itemEnd);
		}
		else
		{
			System.Array.Copy(items, itemStart, array, 0, itemEnd);
			System.Array.Copy(elements, start, array, itemEnd, end);
		}
		// Only a splice that kept every existing element is wrapped as an ArrayValue; any other
		// result is rebuilt by the factory.
		if (start == 0 && end == elements.Length)
		{
			return new ArrayValue(array);
		}
		return ValueFactory2.BuildTypedArray(array, 0, array.Length, null);
	}

	/// <summary>
	/// Same layout as Splice, but the added cells are copied through the source's CopyItems, so any
	/// IValueArray can supply them.
	/// </summary>
	public IValueArray SpliceWith(int start, int end, IValueArray items, int itemStart, int itemEnd, bool append)
	{
		itemEnd -= itemStart;
		end -= start;
		Cell2[] array = new Cell2[end + itemEnd];
		if (append)
		{
			System.Array.Copy(elements, start, array, 0, end);
			items.CopyItems(itemStart, array, end, itemEnd);
		}
		else
		{
			items.CopyItems(itemStart, array, 0, itemEnd);
			System.Array.Copy(elements, start, array, itemEnd, end);
		}
		// Unlike Splice, using the full range of either this array or the source also keeps the
		// plain ArrayValue form.
		if ((start == 0 && end == elements.Length) || (itemStart == 0 && itemEnd == items.Length()))
		{
			return new ArrayValue(array);
		}
		return ValueFactory2.BuildTypedArray(array, 0, array.Length, null);
	}

	/// <summary>
	/// Repeats item count times after the kept range when append is true, or before it otherwise.
	/// With elements [a,b,c], start 0, end 3, item x, count 2 and append, the result is
	/// [a,b,c,x,x], returned as an ArrayValue because the whole range was kept.
	/// </summary>
	public IValueArray SpliceItem(int start, int end, Cell2 item, int count, bool append)
	{
		end -= start;
		Cell2[] array = new Cell2[end + count];
		object[] array2;
		if (append)
		{
			System.Array.Copy(elements, start, array, 0, end);
			if (count > 1)
			{
				// Array covariance lets the Cell2 array be passed as object[], so Fill writes
				// straight into the result.
				array2 = array;
				ArrayHelper.Fill(array2, array.Length - count, array.Length, item);
			}
			else
			{
				array[array.Length - 1] = item;
			}
		}
		else
		{
			if (count > 1)
			{
				array2 = array;
				ArrayHelper.Fill(array2, 0, count, item);
			}
			else
			{
				array[0] = item;
			}
			System.Array.Copy(elements, start, array, count, end);
		}
		if (start == 0 && end == elements.Length)
		{
			return new ArrayValue(array);
		}
		return ValueFactory2.BuildTypedArray(array, 0, array.Length, null);
	}

	/// <summary>
	/// Returns this array when the full range is requested; otherwise copies count cells from
	/// start.
	/// </summary>
	public IValueArray Slice(int start, int count)
	{
		if (start == 0 && count == elements.Length)
		{
			return this;
		}
		Cell2[] array = new Cell2[count];
		System.Array.Copy(elements, start, array, 0, count);
		return ValueFactory2.BuildTypedArray(array, 0, array.Length, null);
	}

	/// <summary>
	/// Returns the first index at or after index whose cell is not the same as value, or -1 when
	/// the rest all match. With cells [5,5,7], index 0 and value 5, the result is 2.
	/// </summary>
	public int FindNextMismatch(int index, Cell2 value)
	{
		if (!value.IsSameAs(elements[index]))
		{
			return index;
		}
		index++;
		for (; index < elements.Length; index++)
		{
			if (!value.IsSameAs(elements[index]))
			{
				return index;
			}
		}
		return -1;
	}

	/// <summary>
	/// Mirror of FindNextMismatch, scanning from index back down to 0.
	/// </summary>
	public int FindPrevMismatch(int index, Cell2 value)
	{
		if (!value.IsSameAs(elements[index]))
		{
			return index;
		}
		index--;
		for (; index > -1; index--)
		{
			if (!value.IsSameAs(elements[index]))
			{
				return index;
			}
		}
		return -1;
	}

	public Cell2 ItemAt(int index)
	{
		return elements[index];
	}

	public Expression2 MatchAt(int index, EvalContext2 context)
	{
		return elements[index].ConvertTo(context);
	}

	public object EvaluateAt(int index, EvalContext context)
	{
		return elements[index].ToDisplay(context);
	}

	public void AppendAt(int index, System.Text.StringBuilder builder, FormatOptions2 options)
	{
		elements[index].AppendTo(builder, options);
	}

	public void CopyItems(int start, Cell2[] target, int targetStart, int count)
	{
		System.Array.Copy(elements, start, target, targetStart, count);
	}

	/// <summary>
	/// Converts count cells from start into doubles and returns either a NumberValue count or a
	/// cell that stops the copy. In packed mode (IsEnabled) only converted values are written, one
	/// after another; otherwise cell j goes to values[j + offset], and slots whose cells do not
	/// convert are left unchanged.
	/// </summary>
	public Cell2 ResolveInto(int start, double[] values, int offset, int count, EvalContext context, CopyOptions options)
	{
		ArgFlags flags = options.GetKind();
		bool hasPrimary = options.GetPrimaryCap() != null;
		bool hasSecondary = options.HasSecondaryCap();
		// Packed example: cells [1, "x", 4] where "x" does not resolve and no caps are set give
		// values[offset]=1 and values[offset+1]=4, returning 2. The positional loop below fills
		// slots offset and offset+2 and returns 3.
		if (options.IsEnabled())
		{
			int position = offset;
			for (int i = 0; i < count; i++)
			{
				Cell2 item = elements[i + start];
				if (item.IsFault())
				{
					// A fault stops the copy only when a secondary cap is configured, returning
					// the cap's error if there is one and the fault itself otherwise; without a
					// cap the fault is skipped.
					if (hasSecondary)
					{
						ErrorValue error = options.GetSecondaryCap();
						if (error != null)
						{
							return error;
						}
						return item;
					}
				}
				else if (item.IsNumber())
				{
					values[position++] = ((NumberValue)item).ToDouble();
				}
				else
				{
					NumberValue number = item.Resolve(context, flags);
					if (number != null)
					{
						values[position++] = number.ToDouble();
					}
					else if (hasPrimary)
					{
						// A cell that does not resolve to a number ends the copy with the primary
						// cap when one is set; otherwise it is skipped.
						return options.GetPrimaryCap();
					}
				}
			}
			return new NumberValue(position - offset);
		}
		for (int j = 0; j < count; j++)
		{
			Cell2 item2 = elements[j + start];
			// Without a secondary cap, a fault falls through to the number and Resolve checks like
			// any other cell.
			if (item2.IsFault() && hasSecondary)
			{
				ErrorValue error2 = options.GetSecondaryCap();
				if (error2 != null)
				{
					return error2;
				}
				return item2;
			}
			if (item2.IsNumber())
			{
				values[j + offset] = ((NumberValue)item2).ToDouble();
			}
			else
			{
				NumberValue number2 = item2.Resolve(context, flags);
				if (number2 != null)
				{
					values[j + offset] = number2.ToDouble();
				}
				else if (hasPrimary)
				{
					return options.GetPrimaryCap();
				}
			}
		}
		return new NumberValue(count);
	}
}
/// <summary>
/// Holds a string cell value whose Value and Text both return the stored string.
/// </summary>
internal sealed class StringNode : CellValue5
{
	internal string text;

	internal StringNode(string a)
	{
		text = a;
	}

	internal override object Value()
	{
		return text;
	}

	internal override ValueKind6 Kind()
	{
		return ValueKind6.String;
	}

	internal override string Text()
	{
		return text;
	}

	internal override void CopyFrom(CellValue5 a)
	{
		base.CopyFrom(a);
		text = a.Text();
	}

	/// <summary>
	/// Equal only when the base comparison passes and the texts are equal by ordinal string
	/// comparison.
	/// </summary>
	internal override bool IsEqualTo(CellValue5 a)
	{
		if (base.IsEqualTo(a))
		{
			return text == a.Text();
		}
		return false;
	}
}
/// <summary>
/// Only children is initialized (to an empty list); the other fields start as null, zero or false
/// until callers assign them.
/// </summary>
internal sealed class TextRun5
{
	internal CellFormat7 format;

	internal float leftMargin;

	internal float topMargin;

	internal float width;

	internal string label;

	internal CellFormat7 parent;

	internal bool isVisible;

	internal float scale;

	internal float offsetX;

	internal float offsetY;

	internal int depth;

	internal System.Collections.ArrayList children = new System.Collections.ArrayList();
}
/// <summary>
/// Exposes a byte array as a stream source; the single-argument constructor uses StyleKeys.Heading1
/// as the format.
/// </summary>
internal sealed class EncodedBlob2 : ConnectionDefinition, IStreamSource
{
	private readonly ObjectIdentifier format;

	private readonly byte[] data;

	public EncodedBlob2(byte[] a)
	{
		format = StyleKeys.Heading1;
		data = a;
	}

	public EncodedBlob2(ObjectIdentifier a, byte[] b)
	{
		data = b;
		format = a;
	}

	public ObjectIdentifier GetFormat()
	{
		return format;
	}

	/// <summary>
	/// The MemoryStream wraps the stored array without copying it and is read-only.
	/// </summary>
	public System.IO.Stream OpenStream()
	{
		return new System.IO.MemoryStream(data, false);
	}

	public void WriteTo(System.IO.Stream a)
	{
		a.Write(data, 0, data.Length);
	}

	[System.Obsolete]
	public object CloneData()
	{
		// Returns a copy of the array, so changes to it do not reach this object.
		return data.Clone();
	}
}
internal sealed class MinuteFormatter : TokenMatcher
{
	/// <summary>
	/// Rewrites format letters: a/A becomes y, j/J becomes d, and literal D, Y, d, y are escaped
	/// with a backslash so they are not read as codes. Pending text from pending up to position is
	/// flushed first, and the return of -position - 2 is at most -2; position 3 returns -5.
	/// </summary>
	public override int ConsumeText(char[] text, int position, int end, int pending, System.Text.StringBuilder output, ConverterState state)
	{
		switch (text[position])
		{
		case 'A':
		case 'a':
			if (pending < position)
			{
				output.Append(text, pending, position - pending);
			}
			output.Append('y');
			state.tokenKind = 17;
			return -position - 2;
		case 'J':
		case 'j':
			if (pending < position)
			{
				output.Append(text, pending, position - pending);
			}
			output.Append('d');
			state.tokenKind = 19;
			return -position - 2;
		case 'D':
		case 'Y':
		case 'd':
		case 'y':
			if (pending < position)
			{
				output.Append(text, pending, position - pending);
			}
			output.Append('\\');
			output.Append(text[position]);
			state.tokenKind = 48;
			return -position - 2;
		default:
			return CharScanner.AppendLiteral(text, position, end, pending, output);
		}
	}

	/// <summary>
	/// Reverse mapping of ConsumeText: y/Y becomes a, d/D becomes j, and literal a, A, j, J are
	/// escaped. The token kinds match those set for the same letter pairs in ConsumeText.
	/// </summary>
	public override int ConsumeEscaped(char[] text, int position, int end, int pending, System.Text.StringBuilder output, ConverterState state)
	{
		switch (text[position])
		{
		case 'Y':
		case 'y':
			if (pending < position)
			{
				output.Append(text, pending, position - pending);
			}
			output.Append('a');
			state.tokenKind = 17;
			return -position - 2;
		case 'D':
		case 'd':
			if (pending < position)
			{
				output.Append(text, pending, position - pending);
			}
			output.Append('j');
			state.tokenKind = 19;
			return -position - 2;
		case 'A':
		case 'J':
		case 'a':
		case 'j':
			if (pending < position)
			{
				output.Append(text, pending, position - pending);
			}
			output.Append('\\');
			output.Append(text[position]);
			state.tokenKind = 48;
			return -position - 2;
		default:
			return CharScanner.AppendLiteral(text, position, end, pending, output);
		}
	}

	/// <summary>
	/// Treats an ordinary space and a non-breaking space (U+00A0) as end characters.
	/// </summary>
	public override bool IsEndChar(char a)
	{
		if (a == ' ')
		{
			return true;
		}
		return a == '\u00A0';
	}
}
internal sealed class ItemLinker
{
	[TrackedAttribute]
	private ConversionContext conversionContext;

	[TrackedAttribute]
	private Worksheet3 worksheet;

	internal ItemLinker(ConversionContext a)
	{
		conversionContext = a;
		worksheet = a.context;
	}

	/// <summary>
	/// Throws FormulaException with InvalidData unless the first content node is an element with
	/// the expected root name.
	/// </summary>
	private void CheckRoot(TokenReader a)
	{
		a.MoveToContent();
		if (a.GetNodeKind() != NodeKind2.Element || a.GetName() != StringPool.Lookup(-187978901))
		{
			throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-187971347));
		}
	}

	[ToggleAttribute(true)]
	private void SkipAttributes(TokenReader a)
	{
		if (!a.BeginAttributes())
		{
			return;
		}
		while (a.ReadNextAttribute())
		{
		}
		a.EndAttributes();
	}

	/// <summary>
	/// Entry point: children with the record name become ObjectRecords on the worksheet; any other
	/// node is skipped along with its subtree.
	/// </summary>
	internal void ReadRoot(TokenReader a)
	{
		CheckRoot(a);
		SkipAttributes(a);
		if (a.IsEmptyElement())
		{
			a.Skip();
			return;
		}
		a.ReadStartElement();
		while (a.GetNodeKind() != NodeKind2.EndElement)
		{
			a.MoveToContent();
			if (a.GetNodeKind() != NodeKind2.Element)
			{
				a.Skip();
			}
			else if (a.GetName() == StringPool.Lookup(-187978938))
			{
				ReadRecord(a);
			}
			else
			{
				a.Skip();
			}
		}
		a.ReadEndElement();
	}

	[ToggleAttribute(true)]
	private void ReadRecord(TokenReader a)
	{
		if (a.IsEmptyElement())
		{
			a.Skip();
			return;
		}
		ObjectRecord record = new ObjectRecord(worksheet);
		worksheet.GetObjectRecords().Add(record);
		ReadRecordAttributes(a, record);
		if (a.IsEmptyElement())
		{
			a.Skip();
			return;
		}
		a.ReadStartElement();
		while (a.GetNodeKind() != NodeKind2.EndElement)
		{
			a.MoveToContent();
			if (a.GetNodeKind() != NodeKind2.Element)
			{
				a.Skip();
			}
			else if (a.GetName() == StringPool.Lookup(-187978926))
			{
				ReadSubRecord(a, record);
			}
			else
			{
				a.Skip();
			}
		}
		a.ReadEndElement();
	}

	[ToggleAttribute(true)]
	private void ReadSubRecord(TokenReader a, ObjectRecord b)
	{
		if (a.IsEmptyElement())
		{
			a.Skip();
			return;
		}
		b.SetSubRecord(new ObjectSubRecord());
		ReadSubRecordAttributes(a, b.GetSubRecord());
		a.ReadStartElement();
		while (a.GetNodeKind() != NodeKind2.EndElement)
		{
			a.MoveToContent();
			if (a.GetNodeKind() != NodeKind2.Element)
			{
				a.Skip();
				continue;
			}
			if (!(a.GetName() == StringPool.Lookup(-187978974)))
			{
				a.Skip();
				continue;
			}
			RowInfo row = new RowInfo();
			b.GetSubRecord().AddRow(row);
			if (a.BeginAttributes())
			{
				while (a.ReadNextAttribute())
				{
					string text = a.GetName();
					if (text == StringPool.Lookup(-187979693))
					{
						row.SetIndex(a.ReadIntValue(0));
					}
					else if (text == StringPool.Lookup(-187979737))
					{
						row.SetLabel(a.ReadStringValue());
					}
					else if (text == StringPool.Lookup(-187979733))
					{
						row.SetOwner(ColorConverter.Parse(a.ReadValue()));
					}
				}
				a.EndAttributes();
			}
			// Skip moves past the row element after its attributes are read, so any content inside
			// a row is ignored.
			a.Skip();
		}
		a.ReadEndElement();
	}

	[ToggleAttribute(true)]
	private void ReadSubRecordAttributes(TokenReader a, ObjectSubRecord b)
	{
		if (!a.BeginAttributes())
		{
			return;
		}
		while (a.ReadNextAttribute())
		{
			if (a.GetName() == StringPool.Lookup(-187707662))
			{
				b.SetId(a.ReadIntValue(1));
			}
			else if (a.GetName() == StringPool.Lookup(-187979433))
			{
				b.SetName(a.ReadStringValue());
			}
		}
		a.EndAttributes();
	}

	[ToggleAttribute(true)]
	private void ReadRecordAttributes(TokenReader a, ObjectRecord b)
	{
		if (!a.BeginAttributes())
		{
			return;
		}
		while (a.ReadNextAttribute())
		{
			if (a.GetName() == StringPool.Lookup(-187707662))
			{
				b.SetId(a.ReadIntValue(1));
				// Keeps workbook.maxObjectId at the highest record id read so far; this code only
				// raises it.
				if (b.GetId() > worksheet.workbook.maxObjectId)
				{
					worksheet.workbook.maxObjectId = b.GetId();
				}
			}
			else if (a.GetName() == StringPool.Lookup(-187705481))
			{
				b.SetName(a.ReadStringValue());
			}
			else if (a.GetName() == StringPool.Lookup(-187993895))
			{
				b.SetType(a.ReadIntValue(1));
			}
		}
		a.EndAttributes();
	}
}
internal abstract class Comparable
{
	public static readonly Comparable Instance;
}
/// <summary>
/// Builds a tree of sections under one root, using the last added node as the reference point for
/// placing the next one.
/// </summary>
internal sealed class SectionTable
{
	[TrackedAttribute]
	private ElementContext2 context;

	private SectionNode root;

	private SectionNode current;

	private System.Collections.Hashtable items;

	internal SectionTable(ElementContext2 a)
	{
		context = a;
		root = new SectionNode(context, StringPool.Lookup(-187848621), -1, null, true);
		current = root;
		items = new System.Collections.Hashtable();
	}

	/// <summary>
	/// The item is registered by its id text, and a duplicate id replaces the earlier entry in the
	/// hashtable. A deeper node becomes a child of current, a node at the same level becomes its
	/// sibling, and a shallower node climbs to the first ancestor with a lower level; for example,
	/// with current at level 2 and a new node at level 1, the loop passes the level-2 node and any
	/// level-1 ancestor.
	/// </summary>
	internal void AddEntry(string a, int b, ChartItemBase e, bool g)
	{
		items[e.GetIdText()] = e;
		SectionNode node = new SectionNode(context, a, b, e, g);
		if (node.level > current.level)
		{
			current.AddChild(node);
		}
		else if (node.level < current.level)
		{
			while (current.level >= node.level)
			{
				current = current.GetParent();
			}
			current.AddChild(node);
		}
		else
		{
			current.GetParent().AddChild(node);
		}
		current = node;
	}

	/// <summary>
	/// Writes a header item for the root that names the first and last top-level nodes when they
	/// exist, then each top-level node in sibling order, then every registered item in hashtable
	/// key order, which is not the order in which the items were added.
	/// </summary>
	internal void WriteTo(ITableWriter a)
	{
		a.BeginItem(root);
		a.WriteStartElement();
		a.WriteAttribute(StringPool.Lookup(-187854816), StringPool.Lookup(-187854031));
		if (root.GetFirstChild() != null)
		{
			a.WriteAttribute(StringPool.Lookup(-187830492), root.GetFirstChild().GetIdText());
		}
		if (root.GetLastChild() != null)
		{
			a.WriteAttribute(StringPool.Lookup(-187830485), root.GetLastChild().GetIdText());
		}
		a.WriteEndElement();
		a.EndItem();
		for (SectionNode node = root.GetFirstChild(); node != null; node = node.GetNextSibling())
		{
			node.Process(a);
		}
		foreach (string key in items.Keys)
		{
			((ChartItemBase)items[key]).Process(a);
		}
	}

	/// <summary>
	/// True until some entry has been placed under the root.
	/// </summary>
	internal bool IsEmpty()
	{
		return root.GetFirstChild() == null;
	}

	internal string GetName()
	{
		return root.GetIdText();
	}
}
