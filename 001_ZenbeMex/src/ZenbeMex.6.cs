/// <summary>
/// Holds several small model types and an XML importer that turns an XML stream into document
/// paragraphs. The importer reads nodes in order with one reader and one builder: each element
/// after the root opens a paragraph, and text is written into the current paragraph. Each
/// paragraph's left indent follows the XML depth of the last node that touched it. The other types
/// are simple value holders: a document source over a byte sequence, a fixed-length range, a
/// comment layout item, a holder of one color source, and date content-control settings that record
/// when they change.
/// </summary>
internal sealed
class ResourceHandle2 : IDocumentSource2
{
public ResourceHandle2(ByteSequence3 data) {
source = data;
}

/// <summary>
/// Wraps the string in a new byte sequence, so both constructors end with the same kind of source.
/// </summary>
public ResourceHandle2(string data) {
source = new ByteSequence3(data);
}

[System.Runtime.CompilerServices.SpecialName]
public ItemKey2 GetNodes() {
// Returns the same shared default key for every instance, whatever data it wraps.
return StoragePaths.DefaultKey;
}

[System.Runtime.CompilerServices.SpecialName]
public DocumentHandleBase GetRoot() {
return source;
}

private readonly ByteSequence3 source;
}
internal sealed
class IndexedRange : RangeBase
{
internal IndexedRange(int start,
int length) : base(start) {
this.length = length;
}

[System.Runtime.CompilerServices.SpecialName]
internal override bool IsFlagged() {
return false;
}

[System.Runtime.CompilerServices.SpecialName]
internal override int GetLength() {
return length;
}

private readonly int length;
}
internal sealed
class PageLayoutItem : ParentElement
{
public PageLayoutItem(System.Drawing.RectangleF bounds,
System.Collections.Generic.IList<System.Drawing.RectangleF> fragmentBounds,
string primaryText,
string secondaryText,
string tertiaryText,
string quaternaryText,
ColorValue format,
System.DateTime timestamp)
: base(bounds) {
this.fragmentBounds = fragmentBounds;
this.primaryText = primaryText;
this.secondaryText = secondaryText;
this.tertiaryText = tertiaryText;
this.quaternaryText = quaternaryText;
this.format = format;
this.timestamp = timestamp;
}

public override ParentElement Clone() {
// The fragment-bounds list goes through the constructor, which stores the reference, so the copy
// and the original share one list instance.
PageLayoutItem copy = new PageLayoutItem(GetBounds(), GetFragmentBounds(),
GetPrimaryText(), GetSecondaryText(),
GetTertiaryText(), GetQuaternaryText(),
GetFormat(), GetTimestamp());
// The tag is not a constructor parameter, so it has to be copied separately or the clone would
// lose it.
copy.SetTag(GetTag());
return copy;
}
public string GetTertiaryText() {
return tertiaryText;
}
public string GetQuaternaryText() {
return quaternaryText;
}
public string GetPrimaryText() {
return primaryText;
}
public string GetSecondaryText() {
return secondaryText;
}
public ColorValue GetFormat() {
return format;
}
public System.DateTime GetTimestamp() {
return timestamp;
}
public System.Collections.Generic.IList<System.Drawing.RectangleF> GetFragmentBounds() {
return fragmentBounds;
}
[System.Runtime.CompilerServices.SpecialName]
public override LayoutItemKind GetItemKind() {
return LayoutItemKind.Comment;
}

private readonly string primaryText;
private readonly string secondaryText;
private readonly string tertiaryText;
private readonly string quaternaryText;
private readonly ColorValue format;
private readonly System.DateTime timestamp;
private readonly System.Collections.Generic.IList<System.Drawing.RectangleF> fragmentBounds;
}
internal sealed
class RecordHolder : LayoutElement
{
[System.Runtime.CompilerServices.SpecialName]
internal override NodeKind6 GetCategory() {
return NodeKind6.Color;
}

public override bool Equals(object other) {
return base.Equals(other) &&
object.Equals(((RecordHolder)other).GetRecord(), GetRecord());
}

public override int GetHashCode() {
// A null record adds 0, so holders without a record hash only by their base state.
return base.GetHashCode() ^
(GetRecord() != null ? GetRecord().GetHashCode() : 0);
}

internal override LayoutElement Clone() {
// MemberwiseClone alone would leave both objects pointing at the same record, so a non-null record
// is cloned as well.
RecordHolder copy = (RecordHolder)MemberwiseClone();
if (record !=
null) {
copy.record =
GetRecord().Clone();
}
return copy;
}

internal ColorSource GetRecord() {
return record;
}

internal void SetRecord(ColorSource value) {
record = value;
}

private ColorSource record;
}
internal sealed
class DateContentControlProperties : ControlBase
{
[System.Runtime.CompilerServices.SpecialName]
internal override ZenbeMex.Markup.SdtType GetSdtType() {
return ZenbeMex.Markup.SdtType.Date;
}

internal int GetDateDisplayLocale() {
return dateDisplayLocale;
}

internal void SetDateDisplayLocale(int value) {
// The changed flag is raised only when the value really differs, and nothing here clears it again
// except an explicit SetChanged(false).
if (dateDisplayLocale !=
value) {
SetChanged(true);
}
dateDisplayLocale = value;
}

internal string GetDateDisplayFormat() {
return dateDisplayFormat;
}

internal void SetDateDisplayFormat(string value) {
if (dateDisplayFormat !=
value) {
SetChanged(true);
}
dateDisplayFormat = value;
}

internal ZenbeMex.Markup.SdtCalendarType GetCalendarType() {
return calendarType;
}

internal void SetCalendarType(ZenbeMex.Markup.SdtCalendarType value) {
calendarType =
value;
}

internal System.DateTime GetFullDate() {
return fullDate;
}

internal void SetFullDate(System.DateTime value) {
if (fullDate !=
value) {
SetChanged(true);
}
fullDate = value;
}

internal ZenbeMex.Markup.SdtDateStorageFormat GetStorageFormat() {
return storageFormat;
}

internal void SetStorageFormat(ZenbeMex.Markup.SdtDateStorageFormat value) {
storageFormat =
value;
}

internal bool IsChanged() {
return changed;
}

internal void SetChanged(bool value) {
changed =
value;
}

private ZenbeMex.Markup.SdtCalendarType calendarType;
private string dateDisplayFormat = string.Empty;
private System.DateTime fullDate = System.DateTime.MinValue;
/// <summary>
/// Defaults of -1, an empty format and DateTime.MinValue stand for "not set" until a setter assigns
/// a value.
/// </summary>
private int dateDisplayLocale = -1;
private ZenbeMex.Markup.SdtDateStorageFormat storageFormat =
ZenbeMex.Markup.SdtDateStorageFormat.DateTime;
private bool changed;
}
internal sealed
class XmlToWordConverter : IStreamHandle
{
internal XmlToWordConverter(System.IO.Stream stream, ZenbeMex.Document document) {
reader = NodeCopier2.CreateXmlReader(stream);
builder = new ZenbeMex.DocumentBuilder(document);

// Strips two paragraph attributes from the Normal style before any text is written, so imported
// paragraphs do not inherit them.
document.Styles[ZenbeMex.StyleIdentifier.Normal].GetParagraphAttributes().RemoveAttribute(190);
document.Styles[ZenbeMex.StyleIdentifier.Normal].GetParagraphAttributes().RemoveAttribute(350);
}

[System.Runtime.CompilerServices.SpecialName]
public bool IsOpen() {
return false;
}

public System.IO.Stream GetStream() {
return null;
}

public void Open() {
// Tracks the last Element, EndElement or Text node. Whitespace and other node kinds are ignored,
// so they never decide whether a closing tag starts a new paragraph.
System.Xml.XmlNodeType lastNodeType =
reader.NodeType;

bool isFirstElement = true;
while (reader.Read()) {
switch (reader.NodeType) {
case System.Xml.XmlNodeType.Element:
if (isFirstElement) {
isFirstElement = false;
this.CheckRootElement();
}
else {
builder.InsertParagraph();
}

this.UpdateIndent();
break;
case System.Xml.XmlNodeType.EndElement:
// Two closing tags in a row put the outer closing tag on its own paragraph. For <a><b>x</b></a>,
// the tag </b> follows text and stays on b's line, while </a> follows </b> and starts a new
// paragraph.
if (lastNodeType == System.Xml.XmlNodeType.EndElement) {
builder.InsertParagraph();
}
this.UpdateIndent();
break;
case System.Xml.XmlNodeType.Text:
case System.Xml.XmlNodeType.SignificantWhitespace:
this.UpdateIndent();
var preserveSpace = reader.XmlSpace == System.Xml.XmlSpace.Preserve;
builder.Write(NormalizeText(reader.Value, preserveSpace));
break;
}

if (reader.NodeType == System.Xml.XmlNodeType.Element ||
reader.NodeType == System.Xml.XmlNodeType.EndElement ||
reader.NodeType == System.Xml.XmlNodeType.Text) {
lastNodeType = reader.NodeType;
}
}
}

/// <summary>
/// Each node overwrites the current paragraph's indent, so the last node wins. In the example
/// above, text x at depth 2 sets 720, then &lt;/b&gt; at depth 1 resets it to 360.
/// </summary>
void UpdateIndent() {
int depth = reader.Depth;
if (depth > 0) {
// Uses 360 per level and stops at 12 levels, so depth 13 or deeper still gives 4320.
int indent = depth <= 12
? depth * 360 : 4320;

builder.CurrentParagraph.GetParagraphAttributes().SetLeftIndent(indent);
}
else {
// At depth 0 the indent attribute is removed only when a positive indent is present.
if (builder.CurrentParagraph.GetParagraphAttributes().GetLeftIndent() > 0)
builder.CurrentParagraph.GetParagraphAttributes().RemoveAttribute(1160);
}
}

void CheckRootElement() {
// A warning is raised only when a callback is registered and the root element's name and namespace
// both match the looked-up values. Otherwise the import goes on silently.
if (builder.Document.WarningCallback != null &&
reader.Name == StringTable.GetString(1247371029) &&
reader.NamespaceURI == StringTable.GetString(1247371003)) {
var warningInfo = new ZenbeMex.WarningInfo(
ZenbeMex.WarningType.MajorFormattingLoss, ZenbeMex.WarningSource.Xml, StringTable.GetString(1247370954));

builder.Document.WarningCallback.Warning(warningInfo);
}
}

static string NormalizeText(string text,
bool preserveSpace) {
// Line breaks become spaces because paragraph breaks come only from the element structure.
string result =
text.Replace(StringTable.GetString(1247103840), StringTable.GetString(1247032340))
.Replace('\r', ' ').Replace('\n', ' ');
if (!preserveSpace) {
// Outside xml:space="preserve", tabs also become spaces and the ends are trimmed, so
// whitespace-only text ends up written as an empty string.
result = result.Replace('\t', ' ').Trim();
}

return result;
}

private readonly System.Xml.XmlTextReader reader;
private readonly ZenbeMex.DocumentBuilder builder;
}
