/// <summary>
/// TextLabelProvider prefixes a StringTable2 entry to two texts of its source, and ContentKey holds
/// two required parts plus optional ones and turns them into a ValueCollection2 in Build. PathShape
/// keeps the point list its geometry update selects, and FieldEntry keeps the values read from an
/// XE field. TeeStream hands each read to the caller while writing the same bytes to a second
/// stream; NodeGroup feeds its wrapped stage and indented children to a path builder or visitor;
/// InterpolatedRamp resamples an IndexTable into scaled shorts. DocumentPropertiesExporter writes
/// built-in then custom properties through a text writer, skipping custom ones it cannot represent.
/// </summary>
internal sealed class TextLabelProvider : xmy
{
public TextLabelProvider(ShapeBase2 source) : base(source)
{
}

/// <summary>
/// Both texts share the same table prefix and differ only in which fawo() value follows it, abrk
/// here and dpxh below.
/// </summary>
internal override string GetPrimaryText()
{
return StringTable2.Lookup(-2076439935) + fawo().abrk();
}

internal override string GetSecondaryText()
{
return StringTable2.Lookup(-2076439935) + fawo().dpxh();
}
}

internal sealed partial class ContentKey : NodeBase2
{
private readonly tzt primary;
private readonly qlm secondary;
private readonly ContextRef2 context;
private readonly ArgumentList arguments;

/// <summary>
/// first and second are required and raise ArgumentNullException when null; contextRef and tags may
/// be null, as the shorter constructors pass null for them.
/// </summary>
public ContentKey(tzt first, qlm second, ContextRef2 contextRef, OptionalTag[] tags)
{
primary = first ?? throw new System.ArgumentNullException(StringTable2.Lookup(-2077926401));
secondary = second ?? throw new System.ArgumentNullException(StringTable2.Lookup(-2077926412));
context = contextRef;
// OptionalTag[] is assigned straight to NodeBase2[] through array covariance, so
// FromNullableDescriptors sees the same array.
NodeBase2[] descriptors = tags;
arguments = ValueCollection2.FromNullableDescriptors(descriptors);
}

public ContentKey(tzt first, qlm second, ContextRef2 contextRef) : this(first, second, contextRef, null)
{
}

public ContentKey(tzt first, qlm second) : this(first, second, null, null)
{
}

/// <summary>
/// Null gives null and an existing ContentKey comes back as the same instance; anything else is
/// parsed by ArgumentList.amml into a new key.
/// </summary>
public static ContentKey FromObject(object value)
{
if (value == null)
{
return null;
}
ContentKey key = value as ContentKey;
if (key != null)
{
return key;
}
return new ContentKey(ArgumentList.amml(value));
}

public static ContentKey FromSource(SourceStream source, bool flag)
{
return new ContentKey(ArgumentList.amml(source, flag));
}

/// <summary>
/// Differs from FromSource only in using ammm instead of amml.
/// </summary>
public static ContentKey FromSourceStrict(SourceStream source, bool flag)
{
return new ContentKey(ArgumentList.ammm(source, flag));
}

public tzt GetPrimary()
{
return primary;
}

public qlm GetSecondary()
{
return secondary;
}

public ContextRef2 GetExtra()
{
return context;
}

public override AsnObject Build()
{
ItemList5 items = new ItemList5(4);
items.eivr((NodeBase2)primary, (NodeBase2)secondary);
// The two required parts are added plainly, while context and arguments are added with true and
// the numbers 0 and 1.
items.eivr(true, 0, (NodeBase2)context);
items.eivr(true, 1, (NodeBase2)arguments);
return new ValueCollection2(items);
}
}

internal sealed class PathShape : ElementBase
{
/// <summary>
/// Null until UpdateGeometry runs, so GetPoints returns null and IsEmpty would throw
/// NullReferenceException before that.
/// </summary>
private System.Drawing.PointF[] points;
private readonly bool useAlternate;

public PathShape(bool alternate)
{
useAlternate = alternate;
}

protected override void UpdateGeometry()
{
// bgwt() is called on dnds() before either point list is read.
dnds().bgwt();
SetPoints(useAlternate ? dnds().bgwy() : dnds().bgwx());
}
public override PathData ToPathData()
{
return PathData.aegy(GetPoints(), false, true);
}

public override bool IsEmpty()
{
return GetPoints().Length == 0;
}

public System.Drawing.PointF[] GetPoints()
{
return points;
}

private void SetPoints(System.Drawing.PointF[] value)
{
points = value;
}
}

internal sealed class FieldEntry
{
private readonly NodeRange entryNode;
private readonly string text;
private readonly bool isBold;
private readonly bool isItalic;
private readonly string entryType;
private readonly int entryTypeCode;
private readonly string pageRangeBookmark;
private readonly NodeRange pageNumberNode;
private readonly string pageNumberReplacement;
private readonly string yomi;

/// <summary>
/// Each value is read from the field once, here; the getters return what was read then.
/// </summary>
internal FieldEntry(ZenbeMex.Fields.FieldXE field)
{
entryNode = field.ffng();
text = field.Text;
isBold = field.IsBold;
isItalic = field.IsItalic;
entryType = field.EntryType;
// Derived from GetEntryType(), so it must be computed after entryType is assigned on the line
// above.
entryTypeCode = IndexEntryTypes.cusa(GetEntryType());
pageRangeBookmark = field.PageRangeBookmarkName;
pageNumberNode = field.ffnh();
pageNumberReplacement = field.PageNumberReplacement;
yomi = field.Yomi;
}

internal NodeRange GetEntryNode()
{
return entryNode;
}

internal string GetText()
{
return text;
}

internal bool GetIsBold()
{
return isBold;
}

internal bool GetIsItalic()
{
return isItalic;
}

internal string GetEntryType()
{
return entryType;
}

internal int GetEntryTypeCode()
{
return entryTypeCode;
}

internal string GetPageRangeBookmark()
{
return pageRangeBookmark;
}

/// <summary>
/// Tests for null only, so an empty bookmark name still counts as present.
/// </summary>
internal bool HasPageRangeBookmark()
{
return GetPageRangeBookmark() != null;
}

internal NodeRange GetPageNumberNode()
{
return pageNumberNode;
}

internal string GetPageNumberReplacement()
{
return pageNumberReplacement;
}

internal bool HasPageNumberReplacement()
{
return GetPageNumberReplacement() != null;
}

internal string GetYomi()
{
return yomi;
}
}

internal sealed class TeeStream : ByteStreamBase
{
[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
private readonly System.IO.Stream source;
[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
private readonly System.IO.Stream copy;

public TeeStream(System.IO.Stream input, System.IO.Stream output)
{
source = input;
copy = output;
}

/// <summary>
/// Disposing closes both the source and the copy stream, so the caller gives up both.
/// </summary>
protected override void Dispose(bool disposing)
{
if (disposing)
{
source.Dispose();
copy.Dispose();
}
base.Dispose(disposing);
}

public override int Read(byte[] buffer, int offset, int count)
{
int read = source.Read(buffer, offset, count);
// Only the bytes actually read are written, at the same offset; a read of 0 at end of stream
// writes nothing.
if (read > 0)
{
copy.Write(buffer, offset, read);
}
return read;
}

public override int ReadByte()
{
int value = source.ReadByte();
// The end-of-stream result -1 is passed back without writing to the copy.
if (value >= 0)
{
copy.WriteByte((byte)value);
}
return value;
}
}

internal sealed class NodeGroup : LayoutElement3
{
private readonly OpaqueStage wrapped;

public NodeGroup(OpaqueStage stage) : base(null)
{
wrapped = stage;
}

public OpaqueStage GetWrapped()
{
return wrapped;
}

/// <summary>
/// The wrapped stage goes first, then each IndentedNode child adds a segment with its depth and
/// bigg() value before writing itself; children of other types are skipped, and Reset ends the
/// sequence.
/// </summary>
public override void Accept(IPathBuilder builder)
{
builder.AddSegment(GetWrapped());
for (int index = 0; index < bige().Count; index++)
{
IndentedNode node = this[index] as IndentedNode;
if (node != null)
{
builder.AddSegment(node.GetDepth(), node.bigg());
node.WriteTo(builder);
}
}
builder.Reset();
}

public override void Accept(NodeVisitor3 visitor)
{
// The group is visited before its children, each of which recurses through its own Accept.
visitor.ehtk(this);
foreach (LayoutElement3 child in bige())
{
child.Accept(visitor);
}
}
}

internal sealed class InterpolatedRamp : tzy
{
public InterpolatedRamp(IndexTable table, int count, int scale) : base(table, count, scale)
{
int index;
double position;
int lower;
double lowerPosition;
int upper;
double value, lowerValue;
// Spreads count outputs evenly across the table. For example, a 5-entry table with count 3 gives
// step 2, sampling positions 0, 2 and 4. A count of 1 uses step 0, sampling position 0
// only.
double step = count > 1 ? (double)(table.duep - 1) / (double)(count - 1) : 0.0;
for (index = 0; index < count; index++)
{
position = index * step;
lowerPosition = System.Math.Floor(position);
lower = (int)lowerPosition;
upper = (int)System.Math.Ceiling(position);
// Whole positions read one entry; between two entries the normalized values are blended linearly.
// A 4-entry table with count 3 gives step 1.5, so output 1 lies halfway between entries 1 and 2.
if (lower == upper)
{
value = IndexTable.ToNormalized(table.GetIndex(lower));
}
else
{
lowerValue = IndexTable.ToNormalized(table.GetIndex(lower));
double upperValue = IndexTable.ToNormalized(table.GetIndex(upper));
value = lowerValue + (upperValue - lowerValue) * (position - lowerPosition);
}
// Scales and rounds halves upward: 0.5 with scale 255 gives floor(128.0) = 128. The rounded value
// has to fit in a short.
ejaq[index] = (short)System.Math.Floor(value * scale + 0.5);
}
}
}

internal static class DocumentPropertiesExporter
{
internal static void WriteProperties(ZenbeMex.Document document, ITextWriter2 writer, bool escape)
{
// Built-in properties are written before custom ones.
WriteBuiltInProperties(document.BuiltInDocumentProperties, writer, escape);
WriteCustomProperties(document.CustomDocumentProperties, writer, escape);
}

private static void WriteBuiltInProperties(ZenbeMex.Properties.BuiltInDocumentProperties properties, ITextWriter2 writer, bool escape)
{
writer.WriteStartElement(StringTable2.Lookup(-2076265521));
WriteTextElement(writer, StringTable2.Lookup(-2076265484), properties.Title, escape);
WriteTextElement(writer, StringTable2.Lookup(-2076265498), properties.Subject, escape);
WriteTextElement(writer, StringTable2.Lookup(-2076265962), properties.Author, escape);
WriteTextElement(writer, StringTable2.Lookup(-2076265977), properties.Keywords, escape);
WriteTextElement(writer, StringTable2.Lookup(-2076265930), properties.Comments, escape);
WriteTextElement(writer, StringTable2.Lookup(-2076265894), properties.LastSavedBy, escape);
writer.WriteIntElement(StringTable2.Lookup(-2076265905), properties.RevisionNumber);
writer.WriteIntElement(StringTable2.Lookup(-2076265858), properties.TotalEditingTime);
writer.WriteDateElement(StringTable2.Lookup(-2076265876), properties.LastPrinted);
writer.WriteDateElement(StringTable2.Lookup(-2076265840), properties.CreatedTime);
writer.WriteDateElement(StringTable2.Lookup(-2076265856), properties.LastSavedTime);
writer.WriteIntElement(StringTable2.Lookup(-2076265802), properties.Pages);
writer.WriteIntElement(StringTable2.Lookup(-2076265824), properties.Words);
writer.WriteIntElement(StringTable2.Lookup(-2076265774), properties.Characters);
WriteTextElement(writer, StringTable2.Lookup(-2076265785), properties.Category, escape);
WriteTextElement(writer, StringTable2.Lookup(-2076265738), properties.Manager, escape);
WriteTextElement(writer, StringTable2.Lookup(-2076265754), properties.Company, escape);
WriteTextElement(writer, StringTable2.Lookup(-2076265194), properties.HyperlinkBase, escape);
// Bytes is written only when the property has no fhii() value and its integer value is above 0.
ZenbeMex.Properties.DocumentProperty bytes = properties[StringTable2.Lookup(-2076321449)];
if (bytes.fhii() == null && bytes.ToInt() > 0)
{
writer.WriteIntElement(StringTable2.Lookup(-2076265160), properties.Bytes);
}
writer.WriteIntElement(StringTable2.Lookup(-2076265174), properties.Lines);
writer.WriteIntElement(StringTable2.Lookup(-2076265180), properties.Paragraphs);
writer.WriteIntElement(StringTable2.Lookup(-2076265143), properties.CharactersWithSpaces);
writer.WriteElementString(StringTable2.Lookup(-2076265100), ValueConverter8.FormatVersion(properties.Version));
writer.EndElement();
}

private static void WriteTextElement(ITextWriter2 writer, string name, string value, bool escape)
{
writer.WriteOptionalElement(name, PrepareText(value, escape));
}

/// <summary>
/// With escape off the value is returned unchanged; with it on every occurrence of one table string
/// is replaced by another, so a null value would throw.
/// </summary>
private static string PrepareText(string value, bool escape)
{
if (!escape)
{
return value;
}
return value.Replace(StringTable2.Lookup(-2076997234), StringTable2.Lookup(-2076765598));
}

private static void WriteCustomProperties(ZenbeMex.Properties.CustomDocumentProperties properties, ITextWriter2 writer, bool escape)
{
// When no property qualifies the container element is left out entirely rather than written empty.
if (!HasExportableProperties(properties))
{
return;
}
writer.WriteStartElement(StringTable2.Lookup(-2076265116));
foreach (ZenbeMex.Properties.DocumentProperty property in properties)
{
if (IsExportable(property))
{
WriteCustomProperty(property, writer, escape);
}
}
writer.EndElement();
}

private static void WriteCustomProperty(ZenbeMex.Properties.DocumentProperty property, ITextWriter2 writer, bool escape)
{
writer.WriteStartElement(ToElementName(property.Name));
// Number and Double share the same type attribute string; the optional fhij() attribute goes out
// only for Number, Double and String. Unsupported types throw, but WriteCustomProperties filters
// them out with IsExportable first.
switch (property.Type)
{
case ZenbeMex.Properties.PropertyType.Boolean:
writer.WriteAttribute(StringTable2.Lookup(-2076265029), StringTable2.Lookup(-2076907324));
writer.WriteEscapedString(property.ToBool() ? StringTable2.Lookup(-2076898735) : StringTable2.Lookup(-2076847721));
break;
case ZenbeMex.Properties.PropertyType.Number:
writer.WriteAttribute(StringTable2.Lookup(-2076265029), StringTable2.Lookup(-2076734728));
if (StringHelper.IsValid(property.fhij()))
{
writer.WriteAttribute(StringTable2.Lookup(-2076936386), property.fhij());
}
writer.WriteEscapedString(property.ToString());
break;
case ZenbeMex.Properties.PropertyType.Double:
writer.WriteAttribute(StringTable2.Lookup(-2076265029), StringTable2.Lookup(-2076734728));
if (StringHelper.IsValid(property.fhij()))
{
writer.WriteAttribute(StringTable2.Lookup(-2076936386), property.fhij());
}
writer.WriteEscapedString(NumberFormatter3.dxgm(property.ToDouble()));
break;
case ZenbeMex.Properties.PropertyType.String:
writer.WriteAttribute(StringTable2.Lookup(-2076265029), StringTable2.Lookup(-2076734161));
if (StringHelper.IsValid(property.fhij()))
{
writer.WriteAttribute(StringTable2.Lookup(-2076936386), property.fhij());
}
writer.WriteEscapedString(PrepareText(property.ToString(), escape));
break;
case ZenbeMex.Properties.PropertyType.DateTime:
writer.WriteAttribute(StringTable2.Lookup(-2076265029), StringTable2.Lookup(-2076265033));
writer.WriteEscapedString(NumberFormatter3.dxgn(property.ToDateTime()));
break;
default:
throw new System.InvalidOperationException(StringTable2.Lookup(-2076399820));
}
writer.EndElement();
}

/// <summary>
/// Each character that is not a valid name character is replaced by a table marker, its code
/// formatted by dxhg and '_'. For "a b" the space becomes marker, dxhg(32) and '_'. The first
/// character of the name is judged as a leading one even though the prefix precedes it.
/// </summary>
private static string ToElementName(string name)
{
System.Text.StringBuilder builder = new System.Text.StringBuilder(StringTable2.Lookup(-2076265051));
for (int index = 0; index < name.Length; index++)
{
char current = name[index];
if (IsNameChar(current, index == 0))
{
builder.Append(current);
}
else
{
builder.Append(StringTable2.Lookup(-2076264996));
builder.Append(NumberFormatter3.dxhg((int)current));
builder.Append('_');
}
}
return builder.ToString();
}

private static bool IsNameChar(char value, bool isFirst)
{
if (char.IsLetter(value) || value == '_')
{
return true;
}
// Digits, '-' and '.' are allowed after the first character only; letters and '_' anywhere.
if (!isFirst)
{
if (char.IsDigit(value) || value == '-' || value == '.')
{
return true;
}
}
return false;
}

internal static bool HasExportableProperties(ZenbeMex.Properties.CustomDocumentProperties properties)
{
foreach (ZenbeMex.Properties.DocumentProperty property in properties)
{
if (IsExportable(property))
{
return true;
}
}
return false;
}

internal static bool IsExportable(ZenbeMex.Properties.DocumentProperty property)
{
// Names beginning with a given table string are excluded with an ordinal, case-sensitive
// comparison.
if (property.Name.StartsWith(StringTable2.Lookup(-2076265013), System.StringComparison.Ordinal))
{
return false;
}
return IsSupportedType(property.Type);
}

private static bool IsSupportedType(ZenbeMex.Properties.PropertyType type)
{
switch (type)
{
case ZenbeMex.Properties.PropertyType.Boolean:
case ZenbeMex.Properties.PropertyType.DateTime:
case ZenbeMex.Properties.PropertyType.Double:
case ZenbeMex.Properties.PropertyType.Number:
case ZenbeMex.Properties.PropertyType.String:
return true;
default:
return false;
}
}

internal static void WriteAttributeProperties(DocumentSettingsState settings, ElementWriter3 writer, string prefix)
{
// Each attribute is written only when StringHelper.IsValid accepts its value; both use the same
// first two table strings, the prefix and a shared separator string.
if (StringHelper.IsValid(settings.TitleText))
{
writer.cmuy(StringTable2.Lookup(-2076265017), new object[] {
StringTable2.Lookup(-2076264979),
prefix,
StringTable2.Lookup(-2076420148),
settings.TitleText});
}
if (StringHelper.IsValid(settings.byco))
{
writer.cmuy(StringTable2.Lookup(-2076265448), new object[] {
StringTable2.Lookup(-2076264979),
prefix,
StringTable2.Lookup(-2076420148),
settings.byco});
}
}
}
