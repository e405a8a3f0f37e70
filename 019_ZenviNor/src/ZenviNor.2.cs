/// <summary>
/// Collects unrelated helpers for loading, writing and caching document data: a bit-packed 16-byte
/// header record, an XML loader, a variable-length colour writer, a numeric option, a shape
/// serializer base, a regex-based version splitter and a font intern table. The XML loader is the
/// main flow. Load parses a stream and makes the root the current element. The Visit overloads then
/// walk root, then section, then entry or item elements, moving the current element so that each
/// visited target reads its attribute from the right node. Each other type works on its own, and
/// only the intern table guards shared state with a lock.
/// </summary>
internal struct PackedHeader11
{
/// <summary>
/// Holds three fields in one word: bits 0–4 (low), bits 5–9 (mid) and bits 10–31 (high).
/// </summary>
private uint bits;
public uint code;
public double factor;
public uint GetLowBits()
{
return this.bits & 31u;
}

public void SetLowBits(uint value)
{
// The wide constant masks off only the low five bits, and the cast back to uint drops its upper
// half. Values above 31 are truncated, so SetLowBits(33) stores 1.
this.bits = (uint)((this.bits & 18446744073709551584uL) | (value & 31u));
}

public uint GetMidBits()
{
return (this.bits & 992u) >> 5;
}

public void SetMidBits(uint value)
{
// Shifts into place and masks with 992, so SetMidBits(3) stores 96 and leaves both other fields
// unchanged.
this.bits = (uint)((this.bits & 18446744073709550623uL) | ((value << 5) & 992u));
}

public uint GetHighBits()
{
return (uint)((this.bits & 18446744073709550592uL) >> 10);
}

public void SetHighBits(uint value)
{
// Keeps the low ten bits and places the value's low 22 bits above them. Anything shifted past bit
// 31 is lost.
this.bits = (uint)((this.bits & 1023u) | ((value << 10) & 18446744073709550592uL));
}

/// <summary>
/// Reads 16 bytes in field order: bits, code, then factor. Because this is a struct, the returned
/// value is a copy, and the caller must read the fields from it or from the variable the method was
/// called on.
/// </summary>
public PackedHeader11 ReadFrom(global::System.IO.BinaryReader reader)
{
this.bits = reader.ReadUInt32();
this.code = reader.ReadUInt32();
this.factor = reader.ReadDouble();
return this;
}
}
internal sealed class XmlDocumentLoader : XmlSerializerBase, IVisitable, IVisitor2, DataSinkBase, IEntityVisitor3
{
/// <summary>
/// Section element currently walked by the entry-list pass. The item pass uses headerElement
/// separately.
/// </summary>
private global::System.Xml.XmlElement contentElement;
private global::System.Xml.XmlElement headerElement;
/// <summary>
/// Element and attribute names are fixed at construction, and every lookup below compares them
/// against LocalName, so namespace prefixes are ignored.
/// </summary>
private string sectionElementName = ResourceStrings2.GetString(-923393976);
private string entryElementName = ResourceStrings2.GetString(-923393979);
private string itemElementName = ResourceStrings2.GetString(-923393948);
private string valueAttributeName = ResourceStrings2.GetString(-923393886);
private string titleAttributeName = ResourceStrings2.GetString(-923393908);
private string textAttributeName = ResourceStrings2.GetString(-923393869);
internal XmlDocumentLoader(IStreamStore store) : base(ResourceStrings2.GetString(-923307356), ResourceStrings2.GetString(-923304740), ResourceStrings2.GetString(-923391680), store)
{
}

protected global::System.Xml.XmlElement GetContentElement()
{
return this.contentElement;
}

protected void SetContentElement(global::System.Xml.XmlElement element)
{
this.contentElement = element;
}

protected global::System.Xml.XmlElement GetHeaderElement()
{
return this.headerElement;
}

protected void SetHeaderElement(global::System.Xml.XmlElement element)
{
this.headerElement = element;
}

/// <summary>
/// Returns false for a null argument or for any exception while parsing. On success, all later
/// Visit calls start from the root element.
/// </summary>
public bool Load(IEntityWriter writer, global::System.IO.Stream stream)
{
if (writer == null)
{
return false;
}
if (stream == null)
{
return false;
}
try
{
global::System.Xml.XmlDocument xmlDocument = new global::System.Xml.XmlDocument();
// With no resolver, external DTDs and entities in the input are not fetched while loading.
xmlDocument.XmlResolver = null;
xmlDocument.Load(stream);
this.SetPrefix(xmlDocument.Prefix);
this.SetName(xmlDocument.LocalName);
this.SetNamespaceUri(xmlDocument.NamespaceURI);
// DocumentElement skips any leading declaration or comment; the root is null only when the
// document has no element, and later Visit calls then return false.
this.SetRootElement(xmlDocument.DocumentElement);
this.SetCurrentElement(this.GetRootElement());
this.SetGroupElement(this.GetRootElement());
}
catch
{
return false;
}
return true;
}

/// <summary>
/// Returns false without walking if the document was never loaded or had no root. A section whose
/// filled list reports a fixed size aborts the walk, and later sections are not read.
/// </summary>
public bool Visit(IGqrCollection collection)
{
if (collection == null)
{
return false;
}
if (this.GetRootElement() == null)
{
return false;
}
// Only element children of the root are walked; text and comment children are skipped.
foreach (global::System.Xml.XmlElement xmlElement in global::System.Linq.Enumerable.OfType<global::System.Xml.XmlElement>(this.GetRootElement().ChildNodes))
{
if (xmlElement.LocalName != this.sectionElementName)
{
continue;
}
// Visit(IEntryList) reads the content element, so it must be set before the list is handed this
// loader.
this.SetContentElement(xmlElement);
this.SetCurrentElement(xmlElement);
IEntryList entries = collection.Dequeue();
entries.Add9(this);
if (entries.IsFixedSize())
{
return false;
}
collection.Add(entries);
}
// True when at least one list was added, including any the collection already held.
return collection.Count > 0;
}

/// <summary>
/// Needs a prior section visit to set the content element. Otherwise it returns false.
/// </summary>
public bool Visit(IEntryList entries)
{
if (entries == null)
{
return false;
}
if (this.GetContentElement() == null)
{
return false;
}
foreach (global::System.Xml.XmlElement xmlElement in this.GetContentElement().ChildNodes)
{
if (xmlElement.LocalName != this.entryElementName)
{
continue;
}
// The entry becomes both current and group element, so the attribute visits triggered by Accept
// read from this entry.
this.SetCurrentElement(xmlElement);
this.SetGroupElement(this.GetCurrentElement());
EntryItem item = entries.Peek();
item.Accept(this);
// Items reporting enabled after Accept are dropped. Only the others are added to the list.
if (item.IsEnabled())
{
continue;
}
entries.Add(item);
}
return entries.Count > 0;
}

/// <summary>
/// The current element is checked before the holder, and a missing attribute is passed on as
/// whatever GetAttributeValue yields.
/// </summary>
public bool Visit(IValueHolder2 holder)
{
if (this.GetCurrentElement() == null)
{
return false;
}
if (holder == null)
{
return false;
}
holder.SetValue12(this.GetAttributeValue(this.GetCurrentElement(), this.valueAttributeName));
return true;
}

/// <summary>
/// Mirrors the collection walk but records the section as header element, so it does not disturb
/// the entry pass's content element.
/// </summary>
public bool Visit(IOutputWriter writer)
{
if (writer == null)
{
return false;
}
if (this.GetRootElement() == null)
{
return false;
}
foreach (global::System.Xml.XmlElement xmlElement in global::System.Linq.Enumerable.OfType<global::System.Xml.XmlElement>(this.GetRootElement().ChildNodes))
{
if (xmlElement.LocalName != this.sectionElementName)
{
continue;
}
this.SetHeaderElement(xmlElement);
this.SetCurrentElement(xmlElement);
IItemList2 items = writer.Dequeue();
items.Add13(this);
if (items.GetIsFixedSize())
{
return false;
}
writer.Add(items);
}
return writer.Count > 0;
}

/// <summary>
/// Uses the header element set by Visit(IOutputWriter) and the item element name. Kept items follow
/// the same enabled rule as entries.
/// </summary>
public bool Visit(IItemList2 items)
{
if (items == null)
{
return false;
}
if (this.GetHeaderElement() == null)
{
return false;
}
foreach (global::System.Xml.XmlElement xmlElement in this.GetHeaderElement().ChildNodes)
{
if (xmlElement.LocalName != this.itemElementName)
{
continue;
}
this.SetCurrentElement(xmlElement);
this.SetGroupElement(this.GetCurrentElement());
ListItem item = items.GetNext();
item.Accept(this);
if (item.IsEnabled())
{
continue;
}
items.Add(item);
}
return items.Count > 0;
}

public bool Visit(ITitled5 titled)
{
if (this.GetCurrentElement() == null)
{
return false;
}
if (titled == null)
{
return false;
}
// Reads the title attribute from whichever element the last walk made current.
titled.SetTitle(this.GetAttributeValue(this.GetCurrentElement(), this.titleAttributeName));
return true;
}

public bool Visit(IStringHolder holder)
{
if (this.GetCurrentElement() == null)
{
return false;
}
if (holder == null)
{
return false;
}
holder.SetValue(this.GetAttributeValue(this.GetCurrentElement(), this.textAttributeName));
return true;
}

/// <summary>
/// Same parse-and-reset sequence as the other Load, and it likewise does not touch the writer.
/// </summary>
public bool Load(IBlockWriter writer, global::System.IO.Stream stream)
{
if (writer == null)
{
return false;
}
if (stream == null)
{
return false;
}
try
{
global::System.Xml.XmlDocument xmlDocument = new global::System.Xml.XmlDocument();
xmlDocument.XmlResolver = null;
xmlDocument.Load(stream);
this.SetPrefix(xmlDocument.Prefix);
this.SetName(xmlDocument.LocalName);
this.SetNamespaceUri(xmlDocument.NamespaceURI);
this.SetRootElement(xmlDocument.DocumentElement);
this.SetCurrentElement(this.GetRootElement());
this.SetGroupElement(this.GetRootElement());
}
catch
{
return false;
}
return true;
}

public override void Visit35(INamedElement element)
{
}

/// <summary>
/// Accepts every named element without reading anything.
/// </summary>
public override bool Visit(INamedElement element)
{
return true;
}
}
internal sealed class HeaderWriter10 : BinaryWriterBase2
{
/// <summary>
/// Despite its name, this writes: a node header, one to four bytes of the fill value, then one byte
/// each for red, green and blue. Any failed write returns false at once, and bytes already written
/// stay on the stream.
/// </summary>
public override bool Read(global::System.IO.Stream stream, StyledElement node)
{
if (stream == null)
{
return false;
}
ArgbColorSource color = node as ArgbColorSource;
if (color == null)
{
return false;
}
if (!this.WriteNode(stream, node))
{
return false;
}
if (!this.WriteByte(stream, (byte)(uint)color.GetFillBrush()))
{
return false;
}
// Each extra byte is written only if the top bit of the previous byte position is set. For 0x185
// the bytes written are 0x85 and 0x01. Bit 15 is clear, so writing stops there.
if (((uint)color.GetFillBrush() & 128u) != 0 && !this.WriteByte(stream, (byte)((uint)color.GetFillBrush() >> 8)))
{
return false;
}
if (((uint)color.GetFillBrush() & 32768u) != 0 && !this.WriteByte(stream, (byte)((uint)color.GetFillBrush() >> 16)))
{
return false;
}
if (((uint)color.GetFillBrush() & 8388608u) != 0 && !this.WriteByte(stream, (byte)((uint)color.GetFillBrush() >> 24)))
{
return false;
}
// Colour channels are cast to byte, so only their low eight bits are kept.
if (!this.WriteByte(stream, (byte)color.GetRed()))
{
return false;
}
if (!this.WriteByte(stream, (byte)color.GetGreen()))
{
return false;
}
return this.WriteByte(stream, (byte)color.GetBlue());
}
}
internal sealed class OptionalFloat : NumericFormatBase
{
/// <summary>
/// -1 marks the value as unset.
/// </summary>
private float threshold = -1f;
public override string GetName()
{
return ResourceStrings2.GetString(-922797215);
}

public float GetThreshold()
{
return this.threshold;
}

public void SetThreshold(float value)
{
this.threshold = value;
}

public override int IndexOf(string argument)
{
// Drops the first two characters and the last one, so a 7-character argument parses characters 2
// through 5. Fewer than three characters makes Substring throw, and exactly three gives an empty
// string that float.Parse rejects.
this.threshold = float.Parse(argument.Substring(2, argument.Length - 1 - 2), NumericFormatBase.DefaultFormat);
return 0;
}

public override void Accept(IDocumentState writer)
{
// The negated comparison also treats NaN as unset, because NaN > -1 is false.
if (!(this.threshold > -1f))
{
return;
}
IImageData imageData = writer.GetStyle();
imageData.SetDpiX(LayoutMath.DivideByTen(this.threshold));
}

public override string ToString()
{
// Formats the value and substitutes it for a placeholder in a resource template, after the shared
// separator.
string text = this.threshold.ToString(NumericFormatBase.FourDigitFormat);
return NumericFormatBase.TextSeparator + ResourceStrings2.GetString(-922797193).Replace(ResourceStrings2.GetString(-923331296), text);
}
}
internal abstract class ElementWriterBase : TiffTagWriter2
{
/// <summary>
/// The node must be a ShapeElement, because the cast result is used without a null check.
/// Attributes come first, then subclass attributes, then the optional fill element, then bounds,
/// then children.
/// </summary>
protected override void WriteValue(NodeBase5 A_1, StreamRenderContext A_2)
{
ShapeElement shape = A_1 as ShapeElement;
A_2.GetLayerRenderer().WriteAttribute(ResourceStrings2.GetString(-923398813), shape.GetLabel3());
A_2.GetLayerRenderer().WriteAttribute(ResourceStrings2.GetString(-922775086), shape.IsVisible());
A_2.GetLayerRenderer().WriteAttribute(ResourceStrings2.GetString(-922775134), shape.GetDescription());
A_2.GetLayerRenderer().WriteAttribute(ResourceStrings2.GetString(-922775115), shape.HasFill());
A_2.GetLayerRenderer().WriteAttribute(ResourceStrings2.GetString(-922775167), shape.GetStrokeWidth());
this.WriteAttributes(shape, A_2);
// The fill element is written only when the flag is set and a style exists, so a set flag with a
// null style writes no element.
if (shape.HasFill() && shape.GetFillStyle() != null)
{
A_2.GetLayerRenderer().BeginElement(ResourceStrings2.GetString(-922775137));
this.WriteNode(shape.GetFillStyle() as NodeBase5, A_2);
A_2.GetLayerRenderer().EndElement();
}
A_2.GetLayerRenderer().WriteVector(ResourceStrings2.GetString(-923776018), shape.GetBounds());
this.WriteChildren(shape, A_2);
}

/// <summary>
/// Each node gets one EndElement after its children, so the output's nesting follows the container
/// tree depth-first.
/// </summary>
private void WriteNode(NodeBase5 A_1, StreamRenderContext A_2)
{
A_2.FindHandler(A_1).WriteTo(A_1, A_2);
ContainerElement container = A_1 as ContainerElement;
if (container != null)
{
this.WriteNodes(container, A_2);
}
A_2.GetLayerRenderer().EndElement();
}

private void WriteNodes(ContainerElement A_1, StreamRenderContext A_2)
{
for (int index = 0; index < A_1.ChildCount(); index++)
{
this.WriteNode(A_1[index], A_2);
}
}

/// <summary>
/// The fill style is left untouched if the scope is missing or empty. If the first value is not a
/// VisitableNode2, the style is set to null.
/// </summary>
internal void ReadPayload(ShapeElement A_1, ScopedValueReader A_2)
{
ConfigNode scope;
if (!A_2.TryFindScope(ResourceStrings2.GetString(-922775137), out scope))
{
return;
}
if (!scope.HasNamedValues())
{
return;
}
A_1.SetFillStyle(scope.GetFirstValue() as VisitableNode2);
}

/// <summary>
/// Values are fetched by key, so read order need not match write order. Missing keys leave the
/// defaults from CreateTarget.
/// </summary>
protected override NodeBase5 CreateEntry(ScopedValueReader A_1)
{
ShapeElement shape = this.CreateTarget();
string name;
if (A_1.TryGetString(ResourceStrings2.GetString(-923398813), out name))
{
shape.SetLabel3(name);
}
bool enabled;
if (A_1.TryGetBool(ResourceStrings2.GetString(-922775086), out enabled))
{
shape.SetVisible(enabled);
}
string altText;
if (A_1.TryGetString(ResourceStrings2.GetString(-922775134), out altText))
{
shape.SetDescription(altText);
}
float width;
if (A_1.TryGetFloat(ResourceStrings2.GetString(-922775167), out width))
{
shape.SetStrokeWidth(width);
}
Offset2D bounds;
if (A_1.TryGetPoint(ResourceStrings2.GetString(-923776018), out bounds))
{
// The stored point is converted to the vector type through its explicit conversion.
shape.SetBounds((Vector3D2)bounds);
}
this.ReadPayload(shape, A_1);
this.ReadExtras(shape, A_1);
return shape;
}

protected abstract void WriteAttributes(ShapeElement p0, StreamRenderContext p1);

protected abstract void WriteChildren(ShapeElement p0, StreamRenderContext p1);

protected abstract void ReadExtras(ShapeElement p0, ScopedValueReader p1);

protected abstract ShapeElement CreateTarget();
}
internal sealed class VersionParser
{
public string name = string.Empty;

public int major;

public int minor;

public int patch;

public int build;

public string suffix = string.Empty;

/// <summary>
/// One compiled pattern is shared by all parses. Regex matching is thread-safe, so concurrent
/// TryParse calls can use it.
/// </summary>
private static global::System.Text.RegularExpressions.Regex pattern = new global::System.Text.RegularExpressions.Regex(ResourceStrings2.GetString(-923310013));

/// <summary>
/// A failed match leaves every group value empty, and Convert.ToInt32 then throws FormatException.
/// Oversized numbers throw OverflowException.
/// </summary>
private VersionParser(string content)
{
global::System.Text.RegularExpressions.Match match = VersionParser.pattern.Match(content);
this.name = match.Groups[ResourceStrings2.GetString(-923309898)].Value.Replace(ResourceStrings2.GetString(-923334665), string.Empty);
this.major = global::System.Convert.ToInt32(match.Groups[ResourceStrings2.GetString(-923309895)].Value);
this.minor = global::System.Convert.ToInt32(match.Groups[ResourceStrings2.GetString(-923309941)].Value);
this.patch = global::System.Convert.ToInt32(match.Groups[ResourceStrings2.GetString(-923309923)].Value);
this.build = global::System.Convert.ToInt32(match.Groups[ResourceStrings2.GetString(-923309969)].Value);
this.suffix = match.Groups[ResourceStrings2.GetString(-923309967)].Value.Replace(ResourceStrings2.GetString(-923334665), string.Empty);
}

/// <summary>
/// Returns null instead of throwing when the text does not fit the pattern or a number cannot be
/// converted.
/// </summary>
public static VersionParser TryParse(string content)
{
VersionParser result = null;
try
{
result = new VersionParser(content);
}
catch (global::System.Exception)
{
}
return result;
}
}
internal sealed class InternTable : global::System.IDisposable
{
/// <summary>
/// Maps dense indices 0..n-1 to keys. An index is the count at insertion, and entries are only ever
/// removed all together, so the range stays gap-free.
/// </summary>
private readonly global::System.Collections.Generic.Dictionary<int, string> keysByIndex;

private readonly global::System.Collections.Generic.Dictionary<string, int> indicesByKey;

private readonly global::System.Collections.Generic.Dictionary<string, TextFont2> fontsByKey;

private readonly object syncRoot = new object();

private bool disposed;

/// <summary>
/// Returns null for any index outside 0..count-1, including indices handed out before the last
/// Clear.
/// </summary>
internal TextFont2 this[int index]
{
get
{
TextFont2 result = null;
lock (this.syncRoot)
{
if (index >= 0 && index < this.keysByIndex.Count)
{
string key = this.keysByIndex[index];
if (this.fontsByKey.ContainsKey(key))
{
result = this.fontsByKey[key];
}
}
}
return result;
}
}

internal InternTable()
{
this.keysByIndex = new global::System.Collections.Generic.Dictionary<int, string>();
this.indicesByKey = new global::System.Collections.Generic.Dictionary<string, int>();
this.fontsByKey = new global::System.Collections.Generic.Dictionary<string, TextFont2>();
}

public void Dispose()
{
this.DisposeCore(true);
global::System.GC.SuppressFinalize(this);
}

/// <summary>
/// Returns -1 for null. Fonts with equal keys share the first index, and the first instance is the
/// one kept.
/// </summary>
internal int Intern(TextFont2 sc)
{
int result = -1;
if (sc == null)
{
return result;
}
lock (this.syncRoot)
{
// The key joins name, style, size, caps mode and the inner font's name, or a fixed fallback when
// there is none.
string key = sc.GetFontName() + sc.GetStyle().ToString() + sc.GetSize().ToString() + sc.GetCapsMode().ToString() + ((sc.GetFont() != null) ? sc.GetFont().GetName() : ResourceStrings2.GetString(-923330112));
if (this.indicesByKey.ContainsKey(key))
{
result = this.indicesByKey[key];
}
else
{
int index = this.keysByIndex.Count;
this.keysByIndex.Add(index, key);
this.indicesByKey.Add(key, index);
this.fontsByKey.Add(key, sc);
result = index;
}
}
return result;
}

/// <summary>
/// Indices restart at 0 afterwards, so earlier indices may later resolve to different fonts.
/// </summary>
internal void Clear()
{
lock (this.syncRoot)
{
this.keysByIndex.Clear();
this.indicesByKey.Clear();
this.fontsByKey.Clear();
}
}

/// <summary>
/// Safe to call repeatedly, because the flag stops later calls. The tables are cleared only when
/// called with true.
/// </summary>
protected void DisposeCore(bool A_1)
{
if (this.disposed)
{
return;
}
if (A_1)
{
lock (this.syncRoot)
{
this.keysByIndex.Clear();
this.indicesByKey.Clear();
this.fontsByKey.Clear();
}
}
this.disposed = true;
}
}
