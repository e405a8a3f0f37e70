/*
 * Implements a JSON object node that keeps its property children in an ordered collection and
 * exposes them as a string-keyed dictionary, with loading, parsing, merging, writing and change
 * notification. The file also holds an array-backed byte buffer, font metrics scaled to a point
 * size with small-caps measurement, a bundle of culture settings captured at construction, a style
 * rule that maps a node's label to a value, a GIF creator descriptor, and helpers that hand
 * argument arrays to a shared script engine. On the object node, Add, the string indexer setter
 * and the pair-based Add wrap values in IChildNode and pass them to AddContent.
 * ValidateChildChange rejects children that are not properties and names that are already present.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;

/// <summary>
/// JSON object node: every child is an IChildNode property, and the dictionary, collection and
/// type-descriptor views are all computed from the properties list.
/// </summary>
internal sealed class IQueryContext : ContainerItem, IDictionary<string, Node>, ICollection<KeyValuePair<string, Node>>, IEnumerable<KeyValuePair<string, Node>>, IEnumerable, INotifyPropertyChanged, ICustomTypeDescriptor
{
	/// <summary>
	/// Ordered store of property children that also supports lookup by name through TryGetItem;
	/// Items hands this same instance to the base container.
	/// </summary>
	private readonly PropertyCollection properties = new PropertyCollection();
	public IQueryContext()
	{
	}
	public IQueryContext(IQueryContext container) : base(container)
	{
	}
	/// <summary>
	/// The cast to object makes this call pick the single-object constructor rather than this
	/// params overload again, so the whole array reaches AddContent as one content value.
	/// </summary>
	public IQueryContext(params object[] content)
		: this((object)content)
	{
	}
	public IQueryContext(object content)
	{
		AddContent(content);
	}
	protected override IList<Node> Items() => properties;
	public event PropertyChangedEventHandler PropertyChanged;
	internal override bool ContentEquals(Node other)
	{
		IQueryContext otherObject = other as IQueryContext;
		if (otherObject == null)
		{
			return false;
		}
		// Objects compare by the contents of their property collections; a node of any other type
		// is never equal.
		return properties.ContentEquals(otherObject.properties);
	}
	internal override int IndexOf(Node node)
	{
		if (node == null)
		{
			return -1;
		}
		return properties.IndexOfItem(node);
	}
	/// <summary>
	/// Comment tokens are refused by returning false rather than throwing, so callers that insert
	/// them see no change and no error.
	/// </summary>
	internal override bool InsertAt(int index, Node value, bool skipParentCheck)
	{
		if (value != null && value.Type == JsonTokenType.Comment)
		{
			return false;
		}
		return base.InsertAt(index, value, skipParentCheck);
	}
	/// <summary>
	/// Runs before a child is stored; existing is the child being replaced, or null for a plain
	/// insert. Replacing property "a" with a new "a" returns early. Adding "b" while "b" is stored
	/// throws, and so does replacing "a" with a "b" that already exists. A null node or a
	/// non-property node throws before any name check.
	/// </summary>
	internal override void ValidateChildChange(Node node, Node existing)
	{
		ArgumentGuard.RequireNotNull(node, StringTable.GetString(1523047134));
		if (node.Type != JsonTokenType.Property)
		{
			throw new ArgumentException(StringHelper.Format(StringTable.GetString(1523571907), CultureInfo.InvariantCulture, node.GetType(), GetType()));
		}
		IChildNode newProperty = (IChildNode)node;
		if (existing != null)
		{
			IChildNode existingProperty = (IChildNode)existing;
			if (newProperty.PropertyName() == existingProperty.PropertyName())
			{
				return;
			}
		}
		if (properties.TryGetItem(newProperty.PropertyName(), out existing))
		{
			throw new ArgumentException(StringHelper.Format(StringTable.GetString(1523572444), CultureInfo.InvariantCulture, newProperty.PropertyName(), GetType()));
		}
	}
	/// <summary>
	/// For each incoming pair, the property is found with the settings' string comparison, or
	/// ordinal when there are no settings. A missing name is added. A matching name whose current
	/// value is a container of the same token type is merged recursively. Any other value is
	/// replaced, unless the incoming value is null-like, in which case it is replaced only when the
	/// orientation is Merge. An incoming C# null value leaves an existing property untouched.
	/// </summary>
	internal override void MergeFrom(object other, ComparisonSettings settings)
	{
		IQueryContext otherObject = other as IQueryContext;
		if (otherObject == null)
		{
			return;
		}
		foreach (KeyValuePair<string, Node> item in otherObject)
		{
			IChildNode property = GetProperty(item.Key, settings?.GetComparison() ?? StringComparison.Ordinal);
			if (property == null)
			{
				Add(item.Key, item.Value);
			}
			else if (item.Value != null)
			{
				ContainerItem container = property.Value() as ContainerItem;
				if (container == null || container.Type != item.Value.Type)
				{
					if (!IsNull(item.Value) || settings?.GetOrientation() == Orientation2.Merge)
					{
						property.SetValue(item.Value);
					}
				}
				else
				{
					container.Merge(item.Value, settings);
				}
			}
		}
	}
	/// <summary>
	/// A node counts as null when its token type is Null or when it is an OperandValue2 whose
	/// wrapped Value is null.
	/// </summary>
	private static bool IsNull(Node node)
	{
		if (node.Type == JsonTokenType.Null)
		{
			return true;
		}
		OperandValue2 value = node as OperandValue2;
		if (value != null && value.Value == null)
		{
			return true;
		}
		return false;
	}
	/// <summary>
	/// PropertyChanged is always raised; the ListChanged event and its IndexOf lookup run only when
	/// the listChanged handler field is set.
	/// </summary>
	internal void NotifyItemChanged(IChildNode property)
	{
		OnPropertyChanged(property.PropertyName());
		if (listChanged != null)
		{
			OnListChanged(new ListChangedEventArgs(ListChangedType.ItemChanged, IndexOf(property)));
		}
	}
	internal void OnItemAdded(IChildNode property)
	{
	}
	internal override Node Clone() => new IQueryContext(this);
	public override JsonTokenType Type => JsonTokenType.Object;
	public IChildNode GetProperty(string name)
	{
		return GetProperty(name, StringComparison.Ordinal);
	}
	/// <summary>
	/// The keyed lookup is tried first. Only a non-ordinal comparison falls back to a linear scan,
	/// which returns the first match in stored order, so with OrdinalIgnoreCase a search for "name"
	/// finds a stored "Name". A null name returns null instead of throwing.
	/// </summary>
	public IChildNode GetProperty(string name, StringComparison comparison)
	{
		if (name == null)
		{
			return null;
		}
		if (properties.TryGetItem(name, out Node node))
		{
			return (IChildNode)node;
		}
		if (comparison != StringComparison.Ordinal)
		{
			for (int i = 0; i < properties.Count; i++)
			{
				IChildNode property = (IChildNode)properties[i];
				if (string.Equals(property.PropertyName(), name, comparison))
				{
					return property;
				}
			}
		}
		return null;
	}
	/// <summary>
	/// The object-keyed indexer accepts only string keys: a null key fails the guard and any other
	/// key type throws ArgumentException, with separate messages for get and set.
	/// </summary>
	public override Node this[object key]
	{
		get
		{
			ArgumentGuard.RequireNotNull(key, StringTable.GetString(1522741932));
			if (!(key is string propertyName))
			{
				throw new ArgumentException(StringHelper.Format(StringTable.GetString(1523571059), CultureInfo.InvariantCulture, ObjectHelpers.FormatValue(key)));
			}
			return this[propertyName];
		}
		set
		{
			ArgumentGuard.RequireNotNull(key, StringTable.GetString(1522741932));
			if (!(key is string propertyName))
			{
				throw new ArgumentException(StringHelper.Format(StringTable.GetString(1523570965), CultureInfo.InvariantCulture, ObjectHelpers.FormatValue(key)));
			}
			this[propertyName] = value;
		}
	}
	public Node this[string propertyName]
	{
		get
		{
			ArgumentGuard.RequireNotNull(propertyName, StringTable.GetString(1523571136));
			return GetProperty(propertyName, StringComparison.Ordinal)?.Value();
		}
		// An existing property has its value replaced in place through SetValue. Only a new name
		// goes through Add and then raises PropertyChanged here.
		set
		{
			IChildNode property = GetProperty(propertyName, StringComparison.Ordinal);
			if (property != null)
			{
				property.SetValue(value);
				return;
			}
			Add(propertyName, value);
			OnPropertyChanged(propertyName);
		}
	}
	public static IQueryContext Load(JsonReader reader)
	{
		return Load(reader, null);
	}
	/// <summary>
	/// A reader that has not started is advanced once, and empty input throws. After MoveToContent
	/// the current token must be StartObject. Line info is set on the new object before its tokens
	/// are read.
	/// </summary>
	public static IQueryContext Load(JsonReader reader, DisplayOptions settings)
	{
		ArgumentGuard.RequireNotNull(reader, StringTable.GetString(1523550357));
		if (reader.TokenType() == Newtonsoft.Json.JsonToken.None && !reader.Read())
		{
			throw Newtonsoft.Json.JsonReaderException.Create(reader, StringTable.GetString(1523571133));
		}
		reader.MoveToContent();
		if (reader.TokenType() != Newtonsoft.Json.JsonToken.StartObject)
		{
			throw Newtonsoft.Json.JsonReaderException.Create(reader, StringHelper.Format(StringTable.GetString(1523571072), CultureInfo.InvariantCulture, reader.TokenType()));
		}
		IQueryContext result = new IQueryContext();
		result.SetLineInfo(reader as IFlagSet, settings);
		result.ReadTokensFrom(reader, settings);
		return result;
	}
	public static IQueryContext Parse(string text)
	{
		return Parse(text, null);
	}
	public static IQueryContext Parse(string text, DisplayOptions settings)
	{
		JsonReader reader = new ObjectTextReader(new StringReader(text));
		try
		{
			IQueryContext result = Load(reader, settings);
			// The rest of the input is read through after the object, so tokens after the closing
			// brace are consumed by the reader before the result is returned.
			while (reader.Read())
			{
			}
			return result;
		}
		finally
		{
			((IDisposable)reader).Dispose();
		}
	}
	public static IQueryContext FromObject(object obj)
	{
		return FromObject(obj, FormatterSettingsBase.CreateDefault());
	}
	/// <summary>
	/// The value is converted with the given serializer settings; a result that is not an object,
	/// such as an array or a primitive, throws ArgumentException with the token type it got.
	/// </summary>
	public static IQueryContext FromObject(object obj, FormatterSettingsBase serializer)
	{
		Node node = Node.FromObjectInternal(obj, serializer);
		if (node.Type != JsonTokenType.Object)
		{
			throw new ArgumentException(StringHelper.Format(StringTable.GetString(1523570725), CultureInfo.InvariantCulture, node.Type));
		}
		return (IQueryContext)node;
	}
	/// <summary>
	/// Each property writes itself in stored order between the start and end object tokens, so
	/// output order follows insertion order.
	/// </summary>
	public override void WriteTo(JsonWriter writer, params JsonConverterBase[] converters)
	{
		writer.WriteStartObject();
		for (int i = 0; i < properties.Count; i++)
		{
			properties[i].WriteTo(writer, converters);
		}
		writer.WriteEndObject();
	}
	public Node GetValue(string propertyName)
	{
		return GetValue(propertyName, StringComparison.Ordinal);
	}
	public Node GetValue(string propertyName, StringComparison comparison)
	{
		if (propertyName == null)
		{
			return null;
		}
		return GetProperty(propertyName, comparison)?.Value();
	}
	/// <summary>
	/// Returns false both when the name is absent and when the property exists but holds a null
	/// value, unlike TryGetValue, which returns true for a present property with a null value.
	/// </summary>
	public bool TryGetValueWithComparison(string propertyName, StringComparison comparison, out Node value)
	{
		value = GetValue(propertyName, comparison);
		return value != null;
	}
	public void Add(string propertyName, Node value)
	{
		AddContent(new IChildNode(propertyName, (object)value));
	}
	public bool ContainsKey(string propertyName)
	{
		ArgumentGuard.RequireNotNull(propertyName, StringTable.GetString(1523571136));
		return properties.ContainsKey(propertyName);
	}
	ICollection<string> IDictionary<string, Node>.Keys => properties.GetKeys();
	/// <summary>
	/// The property is found by ordinal name and detaches itself through its own Remove, instead of
	/// this method editing the list directly.
	/// </summary>
	public bool Remove(string propertyName)
	{
		IChildNode property = GetProperty(propertyName, StringComparison.Ordinal);
		if (property == null)
		{
			return false;
		}
		property.Remove();
		return true;
	}
	public bool TryGetValue(string propertyName, out Node value)
	{
		IChildNode property = GetProperty(propertyName, StringComparison.Ordinal);
		if (property == null)
		{
			value = null;
			return false;
		}
		value = property.Value();
		return true;
	}
	ICollection<Node> IDictionary<string, Node>.Values
	{
		get
		{
			List<Node> values = new List<Node>(properties.Count);
			foreach (IChildNode property in properties)
			{
				values.Add(property.Value());
			}
			return values;
		}
	}
	void ICollection<KeyValuePair<string, Node>>.Add(KeyValuePair<string, Node> item)
	{
		AddContent(new IChildNode(item.Key, (object)item.Value));
	}
	void ICollection<KeyValuePair<string, Node>>.Clear()
	{
		ClearItems();
	}
	/// <summary>
	/// A pair counts as contained only when the stored value is the same instance as item.Value; an
	/// equal but separate node does not match.
	/// </summary>
	bool ICollection<KeyValuePair<string, Node>>.Contains(KeyValuePair<string, Node> item)
	{
		IChildNode property = GetProperty(item.Key, StringComparison.Ordinal);
		if (property == null)
		{
			return false;
		}
		return (object)property.Value() == (object)item.Value;
	}
	/// <summary>
	/// index may equal array.Length only when it is 0, so an empty object can be copied into an
	/// empty array. With 3 properties, a length-5 array and index 3, only 2 slots remain, so 3 &gt;
	/// 2 throws.
	/// </summary>
	void ICollection<KeyValuePair<string, Node>>.CopyTo(KeyValuePair<string, Node>[] array, int index)
	{
		if (array == null)
		{
			throw new ArgumentNullException(StringTable.GetString(1523570942));
		}
		if (index < 0)
		{
			throw new ArgumentOutOfRangeException(StringTable.GetString(1523570915), StringTable.GetString(1523572146));
		}
		if (index >= array.Length && index != 0)
		{
			throw new ArgumentException(StringTable.GetString(1523572125));
		}
		if (Count > array.Length - index)
		{
			throw new ArgumentException(StringTable.GetString(1523571807));
		}
		int num = 0;
		foreach (IChildNode item in properties)
		{
			array[index + num] = new KeyValuePair<string, Node>(item.PropertyName(), item.Value());
			num++;
		}
	}
	bool ICollection<KeyValuePair<string, Node>>.IsReadOnly => false;
	/// <summary>
	/// Removal depends on the same reference check as Contains, so a pair with a matching name but
	/// a different value instance is left in place and false is returned.
	/// </summary>
	bool ICollection<KeyValuePair<string, Node>>.Remove(KeyValuePair<string, Node> item)
	{
		if (!((ICollection<KeyValuePair<string, Node>>)this).Contains(item))
		{
			return false;
		}
		((IDictionary<string, Node>)this).Remove(item.Key);
		return true;
	}
	internal override int ChildCount() => ContentsHashCode();
	/// <summary>
	/// Pairs are built lazily from the properties list in stored order, each holding the property's
	/// value at the moment it is yielded.
	/// </summary>
	public IEnumerator<KeyValuePair<string, Node>> GetEnumerator()
	{
		foreach (IChildNode property in properties)
		{
			yield return new KeyValuePair<string, Node>(property.PropertyName(), property.Value());
		}
	}
	protected void OnPropertyChanged(string propertyName)
	{
		PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
	}
	PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties()
	{
		return ((ICustomTypeDescriptor)this).GetProperties(null);
	}
	/// <summary>
	/// One DynamicPropertyDescriptor is created per property name, in stored order; the attributes
	/// filter is not applied. The array is sized from Count before enumerating.
	/// </summary>
	PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties(Attribute[] attributes)
	{
		PropertyDescriptor[] descriptors = new PropertyDescriptor[Count];
		int num = 0;
		foreach (KeyValuePair<string, Node> item in this)
		{
			descriptors[num] = new DynamicPropertyDescriptor(item.Key);
			num++;
		}
		return new PropertyDescriptorCollection(descriptors);
	}
	AttributeCollection ICustomTypeDescriptor.GetAttributes()
	{
		return AttributeCollection.Empty;
	}
	string ICustomTypeDescriptor.GetClassName()
	{
		return null;
	}
	string ICustomTypeDescriptor.GetComponentName()
	{
		return null;
	}
	TypeConverter ICustomTypeDescriptor.GetConverter()
	{
		return new TypeConverter();
	}
	EventDescriptor ICustomTypeDescriptor.GetDefaultEvent()
	{
		return null;
	}
	PropertyDescriptor ICustomTypeDescriptor.GetDefaultProperty()
	{
		return null;
	}
	object ICustomTypeDescriptor.GetEditor(Type editorBaseType)
	{
		return null;
	}
	EventDescriptorCollection ICustomTypeDescriptor.GetEvents(Attribute[] attributes)
	{
		return EventDescriptorCollection.Empty;
	}
	EventDescriptorCollection ICustomTypeDescriptor.GetEvents()
	{
		return EventDescriptorCollection.Empty;
	}
	/// <summary>
	/// Only descriptors of the kind produced by GetProperties are owned by this object; any other
	/// descriptor gets null.
	/// </summary>
	object ICustomTypeDescriptor.GetPropertyOwner(PropertyDescriptor pd)
	{
		if (pd is DynamicPropertyDescriptor)
		{
			return this;
		}
		return null;
	}
}
/// <summary>
/// Byte buffer backed by one managed array, with reads and writes done through direct indexing and
/// Array.Copy.
/// </summary>
internal sealed class ByteArrayBuffer : ByteBufferBase
{
	private byte[] buffer;
	/// <summary>
	/// A new zero-filled array of the given capacity starts with a used length of 0.
	/// </summary>
	public ByteArrayBuffer(int size)
		: this(new byte[size], 0)
	{
	}
	/// <summary>
	/// Treats the whole supplied array as already filled; a null array throws when its Length is
	/// read.
	/// </summary>
	public ByteArrayBuffer(byte[] buffer) : this(buffer, buffer.Length)
	{
	}
	/// <summary>
	/// Passes the used length and the array length to the base and keeps the array itself, not a
	/// copy.
	/// </summary>
	public ByteArrayBuffer(byte[] buffer, int size) : base(size, buffer.Length)
	{
		this.buffer = buffer;
	}
	protected override void SetByte(int index, byte val)
	{
		buffer[index] = val;
	}
	/// <summary>
	/// Array.Copy throws on out-of-range positions, so a returned count always equals the count
	/// requested.
	/// </summary>
	protected override int SetBytes(int index, byte[] source, int pos, int count)
	{
		Array.Copy(source, pos, buffer, index, count);
		return count;
	}
	protected override int GetByte(int index)
	{
		return buffer[index];
	}
	protected override int GetBytes(int index, byte[] destination, int pos, int count)
	{
		Array.Copy(buffer, index, destination, pos, count);
		return count;
	}
	/// <summary>
	/// Drops the array reference, after which any read, write or WriteToStream throws
	/// NullReferenceException.
	/// </summary>
	public override void Flush()
	{
		buffer = null;
	}
	/// <summary>
	/// Writes straight to the underlying stream, bypassing the StreamWriter's own buffer, so
	/// characters still pending in the writer are not flushed before these bytes.
	/// </summary>
	public override int WriteToStream(StreamWriter writer, int index, int count)
	{
		writer.BaseStream.Write(buffer, index, count);
		return count;
	}
}
/// <summary>
/// Font metrics for one font at one size: ascent, descent and line height are cached when the size
/// is set, and small-caps widths use a ratio computed once in the constructor.
/// </summary>
internal sealed class TextFont
{
	[Serialized]
	private FontMetrics2 font;
	[Serialized]
	private float size;
	[Serialized]
	private FontStyle style;
	[Serialized]
	private float ascent;
	[Serialized]
	private float descent;
	[Serialized]
	private float lineHeight;
	[Serialized]
	private Aspose.Drawing.FontCapitals capitals;
	[Serialized]
	private short extraSpacing;
	[Serialized]
	private float smallCapsScale;
	[DefaultConstructor]
	private TextFont()
	{
	}
	public TextFont(float size, FontStyle style, FontMetrics2 font)
		: this(size, style, font, Aspose.Drawing.FontCapitals.Normal)
	{
	}
	/// <summary>
	/// Ascent, descent and line height are the font's WinAscent, WinDescent and TypoAscender scaled
	/// to size. For SmallCaps the scale is 1.1 times the lowercase x spacing divided by the capital
	/// x spacing: with 0.5 and 0.7 that is 550 / 700, about 0.786. For any other mode
	/// smallCapsScale stays 0.
	/// </summary>
	public TextFont(float size, FontStyle style, FontMetrics2 font, Aspose.Drawing.FontCapitals value)
	{
		if (font == null)
		{
			throw new ArgumentNullException(StringTable.GetString(1523014856));
		}
		this.font = font;
		this.size = size;
		this.style = style;
		ascent = this.font.ScaleWidth(this.font.WinAscent(), size);
		descent = this.font.ScaleWidth(this.font.WinDescent(), size);
		lineHeight = this.font.ScaleWidth(this.font.TypoAscender(), size);
		capitals = value;
		if (value == Aspose.Drawing.FontCapitals.SmallCaps)
		{
			float capitalSpacing = GridSpacing.GetCapitalXSpacing(this.font) * 1000f;
			float num = GridSpacing.GetLowercaseXSpacing(this.font) * 1000f;
			num += num * 0.1f;
			smallCapsScale = num / capitalSpacing;
		}
	}
	public short GetExtraSpacing()
	{
		return extraSpacing;
	}
	public void SetExtraSpacing(short spacing)
	{
		extraSpacing = spacing;
	}
	/// <summary>
	/// Copies the font, size, style and cached metrics, but not the capitals mode, extra spacing or
	/// small-caps scale, which keep this instance's values.
	/// </summary>
	public void CopyMetricsFrom(TextFont fontDetails)
	{
		font = fontDetails.font;
		size = fontDetails.size;
		style = fontDetails.style;
		ascent = fontDetails.ascent;
		descent = fontDetails.descent;
		lineHeight = fontDetails.lineHeight;
	}
	public FontMetrics2 GetFont()
	{
		return font;
	}
	public FontStyle GetStyle()
	{
		return style;
	}
	public bool IsBold()
	{
		return (style & FontStyle.Bold) != 0;
	}
	public bool IsItalic()
	{
		return (style & FontStyle.Italic) != 0;
	}
	public Aspose.Drawing.FontCapitals GetCapitals()
	{
		return capitals;
	}
	public float GetSmallCapsScale()
	{
		return smallCapsScale;
	}
	public string GetFontName()
	{
		return font.FontFamily();
	}
	public float GetSize()
	{
		return size;
	}
	/// <summary>
	/// Recomputes the three cached metrics for the new size; the small-caps ratio is left alone
	/// because it does not depend on size.
	/// </summary>
	public void SetSize(float componentHeight)
	{
		size = componentHeight;
		ascent = font.ScaleWidth(font.WinAscent(), componentHeight);
		descent = font.ScaleWidth(font.WinDescent(), componentHeight);
		lineHeight = font.ScaleWidth(font.TypoAscender(), componentHeight);
	}
	public float GetAscent()
	{
		return ascent;
	}
	public float GetDescent()
	{
		return descent;
	}
	public float GetTextHeight()
	{
		return ascent + descent;
	}
	public int GetAscentRounded()
	{
		return UnitConverter2.ThousandthsRounded((double)ascent);
	}
	public int GetDescentRounded()
	{
		return UnitConverter2.ThousandthsRounded((double)descent);
	}
	/// <summary>
	/// Sum of the separately rounded ascent and descent, so it can differ from rounding
	/// GetTextHeight as a whole.
	/// </summary>
	public int GetRoundedHeight()
	{
		return GetAscentRounded() + GetDescentRounded();
	}
	/// <summary>
	/// Line gap in the same rounded units: rounded line height minus the rounded ascent plus
	/// descent.
	/// </summary>
	public int GetLineGap()
	{
		return GetLineHeightRounded() - GetRoundedHeight();
	}
	public int GetLineHeightRounded()
	{
		return UnitConverter2.ThousandthsRounded((double)lineHeight);
	}
	public float GetLineHeight()
	{
		return lineHeight;
	}
	/// <summary>
	/// In SmallCaps mode a lowercase character is measured as its uppercase form and scaled by
	/// smallCapsScale; the multiply and divide by 1000 cancel out.
	/// </summary>
	public float MeasureChar(char charCode)
	{
		if (capitals == Aspose.Drawing.FontCapitals.SmallCaps && char.IsLower(charCode))
		{
			charCode = char.ToUpperInvariant(charCode);
			return font.MeasureChar(charCode, size) * 1000f * smallCapsScale / 1000f;
		}
		return font.MeasureChar(charCode, size);
	}
	public float MeasureString(string s)
	{
		if (capitals == Aspose.Drawing.FontCapitals.Normal)
		{
			return font.MeasureString(s, size);
		}
		return MeasureString(s, 0, s.Length);
	}
	/// <summary>
	/// In any mode other than Normal, text is split into words. A word that is not lowercase is
	/// measured as it is. A lowercase word is uppercased and multiplied by smallCapsScale. The sum
	/// is kept in thousandths and divided back at the end.
	/// </summary>
	public float MeasureString(string s, int startIndex, int length)
	{
		if (capitals == Aspose.Drawing.FontCapitals.Normal)
		{
			return font.MeasureSubstring(s, startIndex, length, size);
		}
		float num = 0f;
		WordSplitter words = new WordSplitter(s.Substring(startIndex, length));
		while (words.MoveNext())
		{
			if (!words.Current.IsLowerCase())
			{
				num += font.MeasureString(words.Current.GetText(), size) * 1000f;
				continue;
			}
			float num2 = font.MeasureString(words.Current.GetText().ToUpperInvariant(), size);
			num2 *= 1000f;
			num2 *= smallCapsScale;
			num += num2;
		}
		return num / 1000f;
	}
	public SizeF MeasureSize(string line)
	{
		return new SizeF(MeasureString(line), GetTextHeight());
	}
	public int GetCharWidth(char ch)
	{
		return UnitConverter2.ThousandthsRounded((double)MeasureChar(ch));
	}
	public int GetStringWidth(string s)
	{
		return UnitConverter2.ThousandthsRounded((double)MeasureString(s));
	}
	/// <summary>
	/// True only when the name equals one fixed string from the string table, compared with
	/// GeneralUtils.AreEqual.
	/// </summary>
	public static bool IsValidFontName(string str)
	{
		return GeneralUtils.AreEqual(str, StringTable.GetString(1523014845));
	}
}
/// <summary>
/// Snapshot of culture-related settings taken when the object is built.
/// </summary>
[Configuration(FormatKind.Default)]
internal sealed class StyleInfo
{
	[Serialized]
	internal CultureInfo Culture;
	[Serialized]
	internal CultureInfo UICulture;
	[Serialized]
	internal NumberFormatInfo NumberFormat;
	[Serialized]
	internal DateTimeFormatInfo DateTimeFormat;
	[Serialized]
	internal RegionInfo Region;
	[Serialized]
	internal StringInfo StringData;
	/// <summary>
	/// Culture, UI culture and number format come from the current thread. DateTimeFormat is a new
	/// culture-independent instance. The region is built from a fixed name, and RegionInfo throws
	/// ArgumentException if that name is not recognized.
	/// </summary>
	public StyleInfo()
	{
		Culture = CultureInfo.CurrentCulture;
		UICulture = CultureInfo.CurrentUICulture;
		NumberFormat = NumberFormatInfo.CurrentInfo;
		DateTimeFormat = new DateTimeFormatInfo();
		Region = new RegionInfo(StringTable.GetString(1523034150));
		StringData = new StringInfo();
	}
}
internal abstract class PropertyBase : PropertyRule
{
	public abstract NamedDictionary<ValueCodeBase> GetStyleMap();
	protected PropertyBase()
	{
	}
	/// <summary>
	/// Resolves a value from the node's depth. Depth 12 gives the default value. Depth 35 looks up
	/// the lowercased label in the subclass's style map, then checks it against one fixed keyword
	/// that gives the alternate value. An unmatched label throws the error built by CreateName, and
	/// any other depth throws the error built by CreateShort.
	/// </summary>
	public override ValueCodeBase Resolve(INodeTree node, StyleResolver resolver)
	{
		switch (node.GetDepth())
		{
		case 12:
			return CssValues.CssValueSet.DefaultValue;
		case 35:
		{
			string text = node.GetLabel().ToLowerInvariant();
			ValueCodeBase value = GetStyleMap().Find(text);
			if (value != null)
			{
				return value;
			}
			if (StringTable.GetString(1522935026) == text)
			{
				return CssValues.CssValueSet.AlternateValue;
			}
			throw CreateName(node.GetLabel());
		}
		default:
			throw CreateShort(node.GetDepth());
		}
	}
}
internal sealed class GifImageDescriptor : SelneNo.IImageCreatorDescriptor, SelneNo.IImageDescriptor
{
	public GifImageDescriptor()
	{
	}
	public SelneNo.FileFormat SupportedFormat => SelneNo.FileFormat.Gif;
	/// <summary>
	/// Only GifOptions instances are accepted; any other options type, or null, returns false.
	/// </summary>
	public bool CanCreate(SelneNo.ImageOptionsBase option)
	{
		return option is SelneNo.ImageOptions.GifOptions;
	}
	public SelneNo.IImageCreator CreateInstance()
	{
		return new GifImageCreator();
	}
}
internal static class ImageNotifier
{
	private static readonly Dictionary<object, object> cache = new Dictionary<object, object>();
	private static readonly Dictionary<object, List<object>> listeners = new Dictionary<object, List<object>>();
	private static readonly object syncRoot = new object();
	/// <summary>
	/// The source, context and operations map are packed into a three-slot array in that order and
	/// passed with the resource stream to the shared engine.
	/// </summary>
	internal static void RaiseImageEvent(RasterImageSource source, object context, Dictionary<Guid, SelneNo.RasterImage.LoadOperation> operations)
	{
		object[] args = new object[3];
		args[0] = source;
		args[1] = context;
		args[2] = operations;
		ScriptResourceLoader.GetSharedEngine().Execute(ScriptResourceLoader.GetResourceStream(), "", args);
	}
	/// <summary>
	/// Compares each operation's target to input by reference and returns on the first match; an
	/// empty map returns false.
	/// </summary>
	internal static bool ContainsRasterImage(object input, Dictionary<Guid, SelneNo.RasterImage.LoadOperation> operations)
	{
		foreach (KeyValuePair<Guid, SelneNo.RasterImage.LoadOperation> current in operations)
		{
			if ((object)current.Value.GetTarget() == input)
			{
				return true;
			}
		}
		return false;
	}
	internal static void RaiseObjectEvent(object input)
	{
		object[] args = new object[1];
		args[0] = input;
		ScriptResourceLoader.GetSharedEngine().Execute(ScriptResourceLoader.GetResourceStream(), "", args);
	}
	/// <summary>
	/// Runs the same resource with a null argument array instead of an empty one.
	/// </summary>
	internal static void RaiseDefaultEvent()
	{
		ScriptResourceLoader.GetSharedEngine().Execute(ScriptResourceLoader.GetResourceStream(), "", null);
	}
	private static void RaiseSourceEvent(RasterImageSource source, object context)
	{
		object[] args = new object[2];
		args[0] = source;
		args[1] = context;
		ScriptResourceLoader.GetSharedEngine().Execute(ScriptResourceLoader.GetResourceStream(), "", args);
	}
	/// <summary>
	/// Pixel loader bound to one image and a mode value given at construction.
	/// </summary>
	private sealed class PixelLoader : SelneNo.IPartialArgb32PixelLoader
	{
		private readonly SelneNo.RasterImage image;
		private readonly int mode;
		public PixelLoader(SelneNo.RasterImage image, int mode)
		{
			this.image = image;
			this.mode = mode;
		}
		/// <summary>
		/// Reads pixels over the image's full bounds, through the cache built for that image and
		/// mode, into the supplied array, then saves that array back into the image over the same
		/// bounds.
		/// </summary>
		void SelneNo.IPartialArgb32PixelLoader.Process(SelneNo.Rectangle pixelsRectangle, int[] pixels, SelneNo.Point start, SelneNo.Point end)
		{
			SelneNo.RasterImage sourceImage = image;
			BoundsCache.CreateForBounds(sourceImage, mode).ReadPixels(sourceImage.Bounds, pixels, sourceImage.Bounds);
			sourceImage.SaveArgb32Pixels(sourceImage.Bounds, pixels);
		}
	}
}
