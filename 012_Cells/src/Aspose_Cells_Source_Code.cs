/*
 * Gathers small internal types for drawing, charts, ASN.1 structures, sorting and binary parsing.
 * SymbolReference links its option objects to entries looked up in a registry. AntiAliasedShape
 * draws a custom geometry with smoothing turned on. Attribute2 and ValuePairSequence read their
 * fields from element sets and write them back out as DER sequences. IndexBuilder takes values one
 * call at a time and then returns their indexes in sorted order. BinaryReaderBase loads a whole
 * stream, checks its section table and then copies sections out by index.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;

/// <summary>
/// Symbol node whose options can be linked to another registered component and to a canvas. The
/// links are made once, by Initialize.
/// </summary>
internal sealed class SymbolReference : ObjectNode
{
	internal string Label;
	internal string ChildLinkKey;
	internal string CanvasLinkKey;
	internal ArrayList ChildItems;
	internal ArrayList DataItems;
	internal ArrayList Attributes;
	internal ArrayList Comments;
	internal ArrayList Tags;
	internal SymbolReference()
		: base(ComponentKind.Symbol)
	{
		Label = string.Empty;
		ChildLinkKey = string.Empty;
		CanvasLinkKey = string.Empty;
		ChildItems = new ArrayList();
		DataItems = new ArrayList();
		Attributes = new ArrayList();
		Comments = new ArrayList();
		Tags = new ArrayList();
	}

	internal SymbolReference(ComponentParent parent)
		: base(ComponentKind.Symbol, parent)
	{
		Label = string.Empty;
		ChildLinkKey = string.Empty;
		CanvasLinkKey = string.Empty;
		ChildItems = new ArrayList();
		DataItems = new ArrayList();
		Attributes = new ArrayList();
		Comments = new ArrayList();
		Tags = new ArrayList();
	}

	/// <summary>
	/// The Initialized flag makes repeat calls return at once. Each linked target is initialized
	/// before its options are linked, so they are resolved before being linked. A registry entry of
	/// another type makes the cast throw InvalidCastException.
	/// </summary>
	internal override void Initialize()
	{
		if (Initialized)
		{
			return;
		}
		if (!string.IsNullOrEmpty(ChildLinkKey))
		{
			ComponentParent parent = (ComponentParent)Registry[TrimPrefix(ChildLinkKey)];
			parent.Initialize();
			options.Link(parent.options);
		}
		if (!string.IsNullOrEmpty(CanvasLinkKey))
		{
			Canvas2 canvas = (Canvas2)Registry[TrimPrefix(CanvasLinkKey)];
			canvas.Initialize();
			// CanvasSettings is created on first use so there is an object to link to the target
			// canvas's settings.
			if (options.CanvasSettings == null)
			{
				options.CanvasSettings = new Canvas2();
			}
			options.CanvasSettings.Link(canvas.options.CanvasSettings);
		}
		Initialized = true;
	}
}
/// <summary>
/// Shape renderer that builds its outline from static geometry tables and two adjust values, then
/// draws it with anti-aliasing.
/// </summary>
internal sealed class AntiAliasedShape : ShapeBase2
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static readonly Point[] vertices;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static readonly ushort[] segmentInfo;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static readonly Point[] connectionPoints;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static readonly SegmentType[] segmentTypes;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private int[] adjustValues;

	internal AntiAliasedShape(Canvas canvas, float offsetX, float offsetY, ElementContext context)
		: base(canvas, offsetX, offsetY, context)
	{
		// Starts with the same pair that RenderBorders uses when there are no adjustments.
		adjustValues = new int[2] { 17694720, 0 };
	}

	/// <summary>
	/// The bounds are truncated to int. The graphics state is saved before smoothing is changed and
	/// restored after drawing, so later drawing keeps its own mode.
	/// </summary>
	internal override void RenderBorders()
	{
		ArrayList adjustments = Shape.measurer.Adjustments;
		int x = (int)Shape.X();
		int y = (int)Shape.Y();
		int width = (int)Shape.Width();
		int height = (int)Shape.Height();
		RectangleF destRect = new RectangleF(x, y, width, height);
		GraphicsState gState = Surface.SaveState();
		Surface.SetSmoothingMode(SmoothingMode.AntiAlias, true);
		int firstAdjust = 0;
		int secondAdjust = 0;
		// Chooses the two adjust values from the ids of the shape's adjustments. With one
		// adjustment of id 327 and value 5000 the result is {5000, 0}. With one of id 328 and
		// value 7 it is {17694720, 7}. Any other single id, or an unmatched pair, leaves {0, 0}.
		// Zero adjustments, or three or more, give {17694720, 0}.
		switch (adjustments.Count)
		{
		case 1:
			if (((ShapeAdjustment)adjustments[0]).GetId() == 327)
			{
				// Convert.ToInt32 rounds fractional values and throws OverflowException when the
				// value is outside the int range.
				firstAdjust = Convert.ToInt32(((ShapeAdjustment)adjustments[0]).GetValue());
				secondAdjust = 0;
				break;
			}
			if (((ShapeAdjustment)adjustments[0]).GetId() != 328)
			{
				break;
			}
			firstAdjust = 17694720;
			secondAdjust = Convert.ToInt32(((ShapeAdjustment)adjustments[0]).GetValue());
			break;
		case 2:
			if (((ShapeAdjustment)adjustments[0]).GetId() == 327 && ((ShapeAdjustment)adjustments[1]).GetId() == 328)
			{
				firstAdjust = Convert.ToInt32(((ShapeAdjustment)adjustments[0]).GetValue());
				secondAdjust = Convert.ToInt32(((ShapeAdjustment)adjustments[1]).GetValue());
			}
			else if (((ShapeAdjustment)adjustments[0]).GetId() == 327 && ((ShapeAdjustment)adjustments[1]).GetId() == 329)
			{
				firstAdjust = Convert.ToInt32(((ShapeAdjustment)adjustments[0]).GetValue());
				secondAdjust = 0;
			}
			else if (((ShapeAdjustment)adjustments[0]).GetId() == 328 && ((ShapeAdjustment)adjustments[1]).GetId() == 329)
			{
				// In this pair the 328 entry comes first, so its value is read from index 0.
				firstAdjust = 17694720;
				secondAdjust = Convert.ToInt32(((ShapeAdjustment)adjustments[0]).GetValue());
			}
			break;
		default:
			firstAdjust = 17694720;
			secondAdjust = 0;
			break;
		}
		// Stored on the instance as well as passed to the geometry, so the last values used stay
		// on the shape.
		adjustValues = new int[2] { firstAdjust, secondAdjust };
		ShapeGeometry3 customShape = new ShapeGeometry3(vertices, segmentInfo, segmentTypes, adjustValues, null, 21600, 21600, int.MinValue, int.MinValue, connectionPoints);
		ShapeDrawing drawing = new ShapeDrawing(ShapeKind5.Custom, x, y, width, height, Shape.Border().GetColor(), Shape.Border().GetWidth(), Shape.Layout().GetFill(), customShape);
		drawing.SetRotation((float)Shape.Angle());
		drawing.Draw(Surface, Shape, destRect);
		Surface.RestoreState(gState);
	}
}
/// <summary>
/// ASN.1 structure with up to three optional parts, each carried under its own context tag.
/// </summary>
internal sealed class Attribute2 : SerializableBase
{
	private readonly AsnFirstPart firstPart;

	private readonly AsnSecondPart secondPart;

	private readonly AsnThirdPart thirdPart;

	/// <summary>
	/// Each element's tag number picks the part it fills. Tags that are absent leave their part
	/// null, and any tag other than 0 to 2 throws.
	/// </summary>
	private Attribute2(ElementSet set)
	{
		if (set == null)
		{
			throw new ArgumentNullException(StringPool.Lookup(-188340518));
		}
		foreach (Source item in set)
		{
			Asn1Object content = item.GetInner();
			switch (item.GetCount())
			{
			case 0:
				firstPart = AsnFirstPart.FromObject(content);
				break;
			case 1:
				secondPart = AsnSecondPart.FromObject(content);
				break;
			case 2:
				thirdPart = AsnThirdPart.FromObject(content);
				break;
			default:
				throw new ArgumentException(StringPool.Lookup(-188340561), StringPool.Lookup(-188340593));
			}
		}
	}

	public Attribute2(AsnFirstPart first, AsnSecondPart second, AsnThirdPart third)
	{
		firstPart = first;
		secondPart = second;
		thirdPart = third;
	}

	/// <summary>
	/// Returns null, or an existing Attribute2, unchanged. An ElementSet is parsed, and any other
	/// type throws with its type name in the message.
	/// </summary>
	public static Attribute2 FromObject(object obj)
	{
		if (obj == null || obj is Attribute2)
		{
			return (Attribute2)obj;
		}
		if (obj is ElementSet)
		{
			return new Attribute2((ElementSet)obj);
		}
		throw new ArgumentException(StringPool.Lookup(-188340592) + StreamUtil.GetTypeName(obj), StringPool.Lookup(-188335807));
	}

	public AsnFirstPart GetFirstPart()
	{
		return firstPart;
	}

	public AsnSecondPart GetSecondPart()
	{
		return secondPart;
	}

	public AsnThirdPart GetThirdPart()
	{
		return thirdPart;
	}

	/// <summary>
	/// Writes only the parts that are set, each under the same tag number the constructor reads, so
	/// parsing the output gives the same parts back.
	/// </summary>
	public override Asn1Object GetIdentity()
	{
		ElementCollection elements = new ElementCollection();
		if (firstPart != null)
		{
			elements.Add(new AsnContextTag(true, 0, firstPart.GetIdentity()));
		}
		if (secondPart != null)
		{
			elements.Add(new AsnContextTag(true, 1, secondPart.GetIdentity()));
		}
		if (thirdPart != null)
		{
			elements.Add(new AsnContextTag(true, 2, thirdPart.GetIdentity()));
		}
		return new DerSequence(elements);
	}
}
/// <summary>
/// Ordered list of gradient stops that belongs to a GradientEditor. Each stop is created with this
/// collection as its parent.
/// </summary>
internal sealed class EntryCollection16 : CollectionBase
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	[TrackedAttribute]
	private GradientEditor owner;

	internal EntryCollection16(GradientEditor editor)
	{
		owner = editor;
	}

	internal GradientEditor GetOwner()
	{
		return owner;
	}

	public void AddValueEntry(double position, Fill3 fill, int transparency)
	{
		GradientStop2 entry = new GradientStop2(this);
		entry.SetPosition(position);
		entry.ColorValue = fill.Values;
		entry.SetTransparency(transparency);
		AppendEntry(entry);
	}

	/// <summary>
	/// The Color's ARGB value is stored as an RGB-model CellColor.
	/// </summary>
	public void AddColorEntry(double position, Color color, int transparency)
	{
		GradientStop2 entry = new GradientStop2(this);
		entry.SetPosition(position);
		entry.ColorValue = new CellColor(true);
		entry.ColorValue.SetColor(ColorModel.Rgb, color.ToArgb());
		entry.SetTransparency(transparency);
		AppendEntry(entry);
	}

	internal void AppendEntry(GradientStop2 entry)
	{
		InnerList.Add(entry);
	}

	[IndexerName("Entry")]
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public GradientStop2 this[int index]
	{
		get
		{
			return (GradientStop2)InnerList[index];
		}
		set
		{
			InnerList[index] = value;
		}
	}

	internal void InsertEntry(int index, GradientStop2 entry)
	{
		InnerList.Insert(index, entry);
	}

	/// <summary>
	/// Clears this list first, then copies each source stop into a new stop owned by this
	/// collection. A stop therefore never points back at the source list.
	/// </summary>
	internal void CopyFrom(EntryCollection16 source, CopyContext context)
	{
		InnerList.Clear();
		for (int i = 0; i < source.Count; i++)
		{
			GradientStop2 entry = new GradientStop2(this);
			entry.CopyFrom(source[i], context);
			InnerList.Add(entry);
		}
	}

	/// <summary>
	/// Equal counts are required, then each pair of stops is compared in order. Two empty
	/// collections match.
	/// </summary>
	internal bool MatchesExactly(EntryCollection16 other)
	{
		if (Count != other.Count)
		{
			return false;
		}
		for (int i = 0; i < other.Count; i++)
		{
			if (!this[i].MatchesExactly(other[i]))
			{
				return false;
			}
		}
		return true;
	}

	internal bool MatchesCompatibly(EntryCollection16 other)
	{
		if (Count != other.Count)
		{
			return false;
		}
		for (int i = 0; i < other.Count; i++)
		{
			if (!this[i].MatchesCompatibly(other[i]))
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// True only if every stop matches the value. An empty collection returns true.
	/// </summary>
	internal bool MatchesValue(int value)
	{
		for (int i = 0; i < Count; i++)
		{
			if (!this[i].MatchesValue(value))
			{
				return false;
			}
		}
		return true;
	}
}
/// <summary>
/// Record with type 363 and a 5-byte body: the int in BitConverter's byte order (the machine's),
/// then one byte that is 1 for true and 0 for false.
/// </summary>
internal sealed class BlockRecord : RecordBase3
{
	internal BlockRecord(int value, bool flag)
	{
		RecordType = 363;
		Data = new byte[5];
		Array.Copy(BitConverter.GetBytes(value), 0, Data, 0, 4);
		if (flag)
		{
			Data[4] = 1;
		}
		else
		{
			Data[4] = 0;
		}
	}
}
internal sealed class RangeInfo
{
	internal DiagramShape Origin;

	internal string Label;

	internal int Size;

	internal RangeInfo(DiagramShape origin, int start, int size)
	{
		Origin = origin;
		// The label joins two pooled strings with the start and the size.
		Label = StringPool.Lookup(-187844142) + start + StringPool.Lookup(-187701736) + size;
		Size = size;
	}
}
/// <summary>
/// Chart text item whose font and colour come from its owner until they are set directly.
/// </summary>
internal sealed class LayoutItem : Cell5
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	[TrackedAttribute]
	private ChartContext provider;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private bool useDefaultColor;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	[TrackedAttribute]
	private ChartSeries3 decorator;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	[TrackedAttribute]
	private CollectionItem frame;

	internal LayoutItem(ChartContext chartContext, object itemOwner, int itemIndex)
	{
		provider = chartContext;
		useDefaultColor = true;
		owner = itemOwner;
		index = itemIndex;
		modified = false;
		style = new CellStyleData();
	}

	internal ChartContext GetProvider()
	{
		return provider;
	}

	/// <summary>
	/// The font is resolved on first use from a LayoutContext2's font settings, else from a
	/// FontSource owner, else from a copy of the provider's font. While the style is selected or
	/// locked, a new font at 70% size is returned (10pt becomes 7pt) and the cached font stays full
	/// size.
	/// </summary>
	public override Font GetFont()
	{
		if (font == null)
		{
			if (owner is LayoutContext2)
			{
				font = ((LayoutContext2)owner).GetFontSettings().GetFont();
			}
			else if (owner is FontSource)
			{
				font = ((FontSource)owner).GetFont();
			}
			else
			{
				font = ExportHelper.CloneFontWithName(provider.GetFont());
			}
		}
		if (GetStyle().IsSelected() || GetStyle().IsLocked())
		{
			return new Font(font.FontFamily, 0.7f * font.Size, font.Style);
		}
		return font;
	}

	public override void SetFont(Font value)
	{
		font = value;
	}

	/// <summary>
	/// Uses the same lazy resolution as GetFont but never shrinks the font.
	/// </summary>
	public Font ResolveFont()
	{
		if (font == null)
		{
			if (owner is LayoutContext2)
			{
				font = ((LayoutContext2)owner).GetFontSettings().GetFont();
			}
			else if (owner is FontSource)
			{
				font = ((FontSource)owner).GetFont();
			}
			else
			{
				font = ExportHelper.CloneFontWithName(provider.GetFont());
			}
		}
		return font;
	}

	/// <summary>
	/// Until SetColor is called, the colour is read from the owner or the provider on every call,
	/// so it follows later changes to them.
	/// </summary>
	public override Color GetColor()
	{
		if (useDefaultColor)
		{
			if (owner is LayoutContext2)
			{
				return ((LayoutContext2)owner).GetFontSettings().GetColor();
			}
			if (owner is FontSource)
			{
				return ((FontSource)owner).GetColor();
			}
			return provider.GetColor();
		}
		return color;
	}

	public override void SetColor(Color value)
	{
		useDefaultColor = false;
		color = value;
	}

	internal ChartSeries3 GetDecorator()
	{
		return decorator;
	}

	internal void SetDecorator(ChartSeries3 value)
	{
		decorator = value;
	}

	internal CollectionItem GetFrame()
	{
		return frame;
	}

	internal void SetFrame(CollectionItem value)
	{
		frame = value;
	}

	/// <summary>
	/// Converts the stored colour and, when there is a decorator, its border and area to grayscale.
	/// </summary>
	internal void Refresh()
	{
		color = ChartGeometry.ToGrayscale(color);
		if (decorator != null)
		{
			decorator.GetBorder().ConvertToGrayscale();
			decorator.GetArea().ConvertToGrayscale();
		}
	}
}
/// <summary>
/// ASN.1 pair of an object identifier and any value, written as a two-element DER sequence.
/// </summary>
internal sealed class ValuePairSequence : SerializableBase
{
	private readonly ObjectIdentifier key;

	private readonly SerializableBase value;

	public ValuePairSequence(ObjectIdentifier pairKey, SerializableBase pairValue)
	{
		key = pairKey;
		value = pairValue;
	}

	/// <summary>
	/// Element 0 must convert to an ObjectIdentifier. Element 1 is kept as it is.
	/// </summary>
	private ValuePairSequence(ElementSet set)
	{
		key = ObjectIdentifier.FromObject(set[0]);
		value = set[1];
	}

	public static ValuePairSequence FromEntry(Source source, bool isExplicit)
	{
		return FromObject(ElementSet.FromAsn1Object(source, isExplicit));
	}

	/// <summary>
	/// Returns null for null input, and returns an existing instance unchanged.
	/// </summary>
	public static ValuePairSequence FromObject(object obj)
	{
		if (obj is ValuePairSequence)
		{
			return (ValuePairSequence)obj;
		}
		if (obj != null)
		{
			return new ValuePairSequence(ElementSet.FromObject(obj));
		}
		return null;
	}

	public ObjectIdentifier GetKey()
	{
		return key;
	}

	public SerializableBase GetValue()
	{
		return value;
	}

	public override Asn1Object GetIdentity()
	{
		SerializableBase[] items = new SerializableBase[2];
		items[0] = key;
		items[1] = value;
		return new DerSequence(items);
	}
}
/// <summary>
/// Value matcher for error values. Only fault cells are valid, every error compares equal, and each
/// has length 0.
/// </summary>
internal sealed class ErrorType : ValueMatcher
{
	internal override ValueMatcher CreateNew(byte kind)
	{
		return new ErrorType();
	}

	public override ValueKind4 GetDefaultType()
	{
		return ValueKind4.Error;
	}

	public override Cell2 GetEmptyValue()
	{
		return ErrorValue.NotAvailable;
	}

	/// <summary>
	/// An optional argument returns the shared sentinel. A required one returns the not-available
	/// error.
	/// </summary>
	public override Cell2 GetValueOrEmpty()
	{
		if (!IsRequired())
		{
			return ArgumentSentinels.Instance;
		}
		return GetEmptyValue();
	}

	public override bool IsError(ValueKind11 kind, object value)
	{
		return kind == ValueKind11.Error;
	}

	public override bool IsValid(Cell2 cell)
	{
		return cell.IsFault();
	}

	public override bool CanConvert(Cell2 cell)
	{
		return true;
	}

	public override int GetLength(Cell2 cell)
	{
		return 0;
	}

	public override int Compare(Cell2 first, Cell2 second)
	{
		return 0;
	}
}
/// <summary>
/// Sorts row indexes by the values passed with them. Numbers, strings, booleans and nulls are kept
/// in separate groups, and ToIndexArray joins the groups in a fixed order.
/// </summary>
internal sealed class IndexBuilder
{
	private struct ObjectIndexEntry
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal TextValue2 Key;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal int Index;
	}

	private struct StringIndexEntry
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal string Text;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal int Index;
	}

	private struct NumericIndexEntry
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal double Value;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal int Index;

		/// <summary>
		/// Read from the entry already in the list: a new equal value goes after an entry that has
		/// this flag set, and before one that does not.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal bool InsertAfterEqual;
	}

	internal bool PreserveNulls;

	internal bool Descending;

	private ArrayList stringEntries;

	private ArrayList numericEntries;

	private ArrayList trueIndexes;

	private ArrayList falseIndexes;

	private ArrayList nullIndexes;

	/// <summary>
	/// Counts every AddValue call and sets the length of the array that ToIndexArray returns.
	/// </summary>
	private int count;

	private ArrayList objectEntries;

	internal IndexBuilder(bool preserveNulls, bool descending)
	{
		numericEntries = new ArrayList();
		PreserveNulls = preserveNulls;
		Descending = descending;
		if (!preserveNulls)
		{
			stringEntries = new ArrayList();
		}
	}

	/// <summary>
	/// When nulls are not preserved, a null sorts as the number 0.0. DateTime values are turned
	/// into serial date numbers, so they sort together with numbers.
	/// </summary>
	internal void AddValue(object value, int index, bool insertAfterEqual)
	{
		count++;
		if (value == null)
		{
			if (PreserveNulls)
			{
				if (nullIndexes == null)
				{
					nullIndexes = new ArrayList();
				}
				nullIndexes.Add(index);
				return;
			}
			value = 0.0;
		}
		switch (Type.GetTypeCode(value.GetType()))
		{
		case TypeCode.String:
			AddString((string)value, index);
			break;
		case TypeCode.Boolean:
			AddBoolean((bool)value, index);
			break;
		case TypeCode.Int32:
			AddNumber((int)value, index, insertAfterEqual);
			break;
		case TypeCode.Double:
			AddNumber((double)value, index, insertAfterEqual);
			break;
		case TypeCode.DateTime:
		{
			DateTime dateTime = (DateTime)value;
			AddNumber(DateConverter3.ToSerialDate(dateTime, false), index, insertAfterEqual);
			break;
		}
		}
	}

	/// <summary>
	/// Insertion sort in ascending order, linear in the list size. With list [1, 3] and a new 3
	/// when Descending is false, the new entry goes at index 1 or 2, depending on the existing 3's
	/// flag. When Descending is true, equal values are skipped, so the new one lands after all of
	/// its equals.
	/// </summary>
	private void AddNumber(double value, int index, bool insertAfterEqual)
	{
		NumericIndexEntry newEntry = default(NumericIndexEntry);
		newEntry.Value = value;
		newEntry.Index = index;
		newEntry.InsertAfterEqual = insertAfterEqual;
		bool inserted = false;
		for (int i = 0; i < numericEntries.Count; i++)
		{
			NumericIndexEntry entry = (NumericIndexEntry)numericEntries[i];
			if (value < entry.Value)
			{
				numericEntries.Insert(i, newEntry);
				inserted = true;
				break;
			}
			if (value == entry.Value && !Descending)
			{
				if (entry.InsertAfterEqual)
				{
					i++;
				}
				numericEntries.Insert(i, newEntry);
				inserted = true;
				break;
			}
		}
		if (!inserted)
		{
			numericEntries.Add(newEntry);
		}
	}

	private void AddObject(TextValue2 value, int index)
	{
		if (objectEntries == null)
		{
			objectEntries = new ArrayList();
		}
		ObjectIndexEntry newEntry = default(ObjectIndexEntry);
		newEntry.Key = value;
		newEntry.Index = index;
		bool inserted = false;
		for (int i = 0; i < objectEntries.Count; i++)
		{
			ObjectIndexEntry entry = (ObjectIndexEntry)objectEntries[i];
			if (ColorConverter.Compare(value, entry.Key) < 0)
			{
				objectEntries.Insert(i, newEntry);
				inserted = true;
				break;
			}
		}
		if (!inserted)
		{
			objectEntries.Add(newEntry);
		}
	}

	/// <summary>
	/// Uses culture-sensitive string.Compare. A new string goes before the first larger entry, so
	/// equal strings keep the order they were added in.
	/// </summary>
	private void AddString(string value, int index)
	{
		if (stringEntries == null)
		{
			stringEntries = new ArrayList();
		}
		StringIndexEntry newEntry = default(StringIndexEntry);
		newEntry.Text = value;
		newEntry.Index = index;
		bool inserted = false;
		for (int i = 0; i < stringEntries.Count; i++)
		{
			StringIndexEntry entry = (StringIndexEntry)stringEntries[i];
			if (string.Compare(value, entry.Text) == -1)
			{
				stringEntries.Insert(i, newEntry);
				inserted = true;
				break;
			}
		}
		if (!inserted)
		{
			stringEntries.Add(newEntry);
		}
	}

	private void AddBoolean(bool value, int index)
	{
		if (value)
		{
			if (trueIndexes == null)
			{
				trueIndexes = new ArrayList();
			}
			trueIndexes.Add(index);
		}
		else
		{
			if (falseIndexes == null)
			{
				falseIndexes = new ArrayList();
			}
			falseIndexes.Add(index);
		}
	}

	/// <summary>
	/// numericEntries is cleared rather than set to null because AddNumber uses it without a null
	/// check.
	/// </summary>
	internal void Reset()
	{
		stringEntries = null;
		numericEntries.Clear();
		falseIndexes = null;
		trueIndexes = null;
		nullIndexes = null;
		count = 0;
	}

	/// <summary>
	/// For values 2, "a", true and a preserved null at indexes 0 to 3, the Descending branch
	/// returns [0, 1, 2, 3] and the other branch returns [3, 2, 1, 0].
	/// </summary>
	internal int[] ToIndexArray()
	{
		int position = 0;
		int[] result = new int[count];
		if (Descending)
		{
			if (numericEntries != null)
			{
				for (int i = 0; i < numericEntries.Count; i++)
				{
					NumericIndexEntry entry = (NumericIndexEntry)numericEntries[i];
					result[position++] = entry.Index;
				}
			}
			if (stringEntries != null)
			{
				for (int j = 0; j < stringEntries.Count; j++)
				{
					StringIndexEntry entry = (StringIndexEntry)stringEntries[j];
					result[position++] = entry.Index;
				}
			}
			if (falseIndexes != null)
			{
				for (int k = 0; k < falseIndexes.Count; k++)
				{
					result[position++] = (int)falseIndexes[k];
				}
			}
			if (trueIndexes != null)
			{
				for (int l = 0; l < trueIndexes.Count; l++)
				{
					result[position++] = (int)trueIndexes[l];
				}
			}
			if (objectEntries != null)
			{
				for (int m = 0; m < objectEntries.Count; m++)
				{
					ObjectIndexEntry entry = (ObjectIndexEntry)objectEntries[m];
					result[position++] = entry.Index;
				}
			}
			if (nullIndexes != null)
			{
				for (int n = 0; n < nullIndexes.Count; n++)
				{
					result[position++] = (int)nullIndexes[n];
				}
			}
		}
		else
		{
			// This branch reverses the sorted lists, but the boolean and null groups stay in the
			// order they were added.
			if (nullIndexes != null)
			{
				for (int i = 0; i < nullIndexes.Count; i++)
				{
					result[position++] = (int)nullIndexes[i];
				}
			}
			if (objectEntries != null)
			{
				for (int j = objectEntries.Count - 1; j >= 0; j--)
				{
					ObjectIndexEntry entry = (ObjectIndexEntry)objectEntries[j];
					result[position++] = entry.Index;
				}
			}
			if (trueIndexes != null)
			{
				for (int k = 0; k < trueIndexes.Count; k++)
				{
					result[position++] = (int)trueIndexes[k];
				}
			}
			if (falseIndexes != null)
			{
				for (int l = 0; l < falseIndexes.Count; l++)
				{
					result[position++] = (int)falseIndexes[l];
				}
			}
			if (stringEntries != null)
			{
				for (int m = stringEntries.Count - 1; m >= 0; m--)
				{
					StringIndexEntry entry = (StringIndexEntry)stringEntries[m];
					result[position++] = entry.Index;
				}
			}
			if (numericEntries != null)
			{
				for (int n = numericEntries.Count - 1; n >= 0; n--)
				{
					NumericIndexEntry entry = (NumericIndexEntry)numericEntries[n];
					result[position++] = entry.Index;
				}
			}
		}
		return result;
	}
}
/// <summary>
/// Message holding a name, a list of items and a byte array. Normalize returns the same instance.
/// </summary>
internal sealed class NamedDataBlob : IMessage
{
	private string name;

	private IList items;

	private byte[] data;

	public NamedDataBlob(string blobName, IList blobItems, byte[] blobData)
	{
		name = blobName;
		items = StreamUtil.CopyToList(blobItems);
		data = blobData;
	}

	public string GetName()
	{
		return name;
	}

	public IList GetItems()
	{
		return items;
	}

	public byte[] GetData()
	{
		return data;
	}

	public NamedDataBlob Normalize()
	{
		return this;
	}
}
/// <summary>
/// Holds the whole input in memory and splits it into sections using offsets read from a fixed
/// header.
/// </summary>
internal class BinaryReaderBase
{
	private byte[] data;

	public ushort SectionCount;

	public SectionHeader[] SectionHeaders;

	public BinaryRecord[] SymbolEntries;

	public string MemberName;

	/// <summary>
	/// Stream.Length needs a seekable stream. If the stream ends early, the loop stops and the
	/// unread tail of the buffer stays zero.
	/// </summary>
	protected BinaryReaderBase(Stream stream)
	{
		data = new byte[stream.Length];
		int offset = 0;
		while (offset < data.Length)
		{
			int read = stream.Read(data, offset, data.Length - offset);
			if (read <= 0)
			{
				break;
			}
			offset += read;
		}
		ParseHeader();
	}

	/// <summary>
	/// The member name is the 8 ASCII bytes at offset 60 and the section count is read at offset
	/// 76. From offset 78, every 8 bytes hold a 4-byte section start. With 3 sections the data must
	/// be at least 98 bytes (78 + 16 + 4).
	/// </summary>
	protected void ParseHeader()
	{
		if (data.Length < 78)
		{
			throw new InvalidDataException("The record header is truncated.");
		}
		MemberName = Encoding.ASCII.GetString(data, 60, 8);
		SectionCount = BinaryUtil.ReadUInt16(data, 76u);
		if (SectionCount == 0 || 78L + (SectionCount - 1) * 8L + 4L > data.Length)
		{
			throw new InvalidDataException("The section table is invalid.");
		}
		SectionHeaders = new SectionHeader[SectionCount];
		SectionHeaders[0].Offset = BinaryUtil.ReadUInt32(data, 78u);
		if ((long)SectionHeaders[0].Offset > data.Length)
		{
			throw new InvalidDataException("The section table is invalid.");
		}
		for (int i = 1; i < SectionCount; i++)
		{
			SectionHeaders[i].Offset = BinaryUtil.ReadUInt32(data, (uint)(78 + i * 8));
			// Offsets must not decrease and must not pass the end of the data. Each section ends
			// where the next one starts, and the last one ends at the end of the data.
			if ((long)SectionHeaders[i].Offset > data.Length || (long)SectionHeaders[i].Offset < (long)SectionHeaders[i - 1].Offset)
			{
				throw new InvalidDataException("The section table is invalid.");
			}
			SectionHeaders[i - 1].End = SectionHeaders[i].Offset;
		}
		SectionHeaders[SectionCount - 1].End = data.Length;
	}

	/// <summary>
	/// Copies out the bytes from the section's offset for the length its header reports. An index
	/// at or past SectionCount throws IndexOutOfRangeException.
	/// </summary>
	protected byte[] ReadSection(uint index)
	{
		return BinaryUtil.CopyRange(data, SectionHeaders[index].Offset, SectionHeaders[index].GetLength());
	}
}
