/// <summary>
/// Reads one list level from a token stream into a ListLevel. ApplyListLevel first walks the
/// current element's attributes, collecting three indent numbers, the alignment and two stored
/// values, and warns about attributes it drops or does not recognise. The indent numbers are
/// combined by ApplyIndents only after the attribute loop ends, so their order in the input does
/// not matter. Child elements are read, and the level is marked Defined in the source's table, only
/// when the attribute flagging children was present. Tab child elements then go through
/// ReadTabAttributes, which can set the trailing character and call cghe and cghn again after
/// ApplyIndents.
/// </summary>
internal static class ListLevelFormatter2
{
/// <summary>
/// A level whose element lacks the children flag keeps its attributes, but its entry in
/// source.dvtj() under fgnm() is left untouched.
/// </summary>
internal static void ApplyListLevel(DocumentContext3 context, ZenbeMex.Lists.ListLevel level, ListSource source)
{
if (ReadListLevelAttributes(context, level))
{
ReadChildElements(context, level);
source.dvtj()[level.fgnm()] = ListStatus.Defined;
}
}
/// <summary>
/// Returns whether the children flag was seen; indents are applied either way.
/// </summary>
private static bool ReadListLevelAttributes(DocumentContext3 context, ZenbeMex.Lists.ListLevel level)
{
// Space is only a default here: a tab child read later in ReadChildElements is the one place that
// can change it, so a level without one ends with Space.
level.TrailingCharacter = ZenbeMex.Lists.ListTrailingCharacter.Space;
string name, value;
TokenReader4 reader = context.GetCurrentToken();
// Indent attributes that are absent stay 0, which ApplyIndents treats as a reason to skip the cghn
// call.
int offset = 0;
int position = 0;
int extent = 0;
bool hasChildren = false;
while (reader.aavb())
{
value = reader.aavm();
name = reader.aavj();
if (name == StringTable.cgza(1247345476))
{
offset = NumberConverter.dcbe(value);
}
else if (name == StringTable.cgza(1247345449))
{
position = NumberConverter.dcbe(value);
}
else if (name == StringTable.cgza(1247345427))
{
extent = NumberConverter.dcbe(value);
}
else if (name == StringTable.cgza(1247614536))
{
// This one alignment value raises a formatting-loss warning but is still parsed and assigned on
// the next line.
if (value == StringTable.cgza(1246911068))
{
context.czir(ZenbeMex.WarningType.MajorFormattingLoss, StringTable.cgza(1247345345), StringTable.cgza(1247345319), value);
}
level.Alignment = DocumentCodeTables.ParseListLevelAlignment(value);
}
else if (name == StringTable.cgza(1247139337))
{
// The two numeric values go into fgnu().fevz() under keys 4131 and 4132 only when fgnq() is true;
// otherwise they are dropped without a warning.
if (level.fgnq())
{
level.fgnu().fevz().eekw(4131, (object)NumberConverter.dcbg(value));
}
}
else if (name == StringTable.cgza(1247139313))
{
if (level.fgnq())
{
level.fgnu().fevz().eekw(4132, (object)NumberConverter.dcbg(value));
}
}
else if (name == StringTable.cgza(1247345402))
{
// Only recorded here; the children are read after the whole attribute loop has finished, back in
// ApplyListLevel.
hasChildren = true;
}
else if (name == StringTable.cgza(1247741196) || name == StringTable.cgza(1247741169) || name == StringTable.cgza(1247345361) || name == StringTable.cgza(1247022065))
{
// These four attributes are recognised but not kept: each one raises a formatting-loss warning and
// nothing is stored.
context.czir(ZenbeMex.WarningType.MajorFormattingLoss, false, StringTable.cgza(1247345345));
}
else
{
// An unrecognised attribute is reported by name and otherwise ignored, so parsing continues with
// the next one.
context.czir(StringTable.cgza(1247345345), reader.aavj());
}
}
ApplyIndents(level, position, extent, offset);
return hasChildren;
}
/// <summary>
/// Right-aligned levels use position and extent. With position 720, extent 360 and cghu() 0, this
/// gives cghn(720) and cghe(360). Other alignments use position + offset and offset instead, and
/// ignore extent. With position 1080 and offset −360, this gives cghn(720) and cghe(−360 − cghu()).
/// cghu() is read after the cghn call.
/// </summary>
private static void ApplyIndents(ZenbeMex.Lists.ListLevel level, int position, int extent, int offset)
{
if (level.Alignment == ZenbeMex.Lists.ListLevelAlignment.Right)
{
// A zero position skips cghn and leaves whatever value it already had; cghe is still set.
if (position != 0)
{
level.fgnv().cghn(position);
}
level.fgnv().cghe(position - extent - level.fgnv().cghu());
return;
}
// A zero sum skips cghn in the same way, for example position 360 with offset −360.
if (position + offset != 0)
{
level.fgnv().cghn(position + offset);
}
level.fgnv().cghe(offset - level.fgnv().cghu());
}
/// <summary>
/// Loops while aaux reports another child under the named parent. Tab elements are parsed; every
/// other child is handed to aauy instead.
/// </summary>
private static void ReadChildElements(DocumentContext3 context, ZenbeMex.Lists.ListLevel level)
{
TokenReader4 reader = context.GetCurrentToken();
while (reader.aaux(StringTable.cgza(1247345258)))
{
if (reader.aavj() == StringTable.cgza(1247345291))
{
ReadTabAttributes(context, level);
}
else
{
reader.aauy();
}
}
}
private static void ReadTabAttributes(DocumentContext3 context, ZenbeMex.Lists.ListLevel level)
{
TokenReader4 reader = context.GetCurrentToken();
while (reader.aavb())
{
string value = reader.aavm();
string name = reader.aavj();
if (name == StringTable.cgza(1247345238))
{
level.TabPosition = NumberConverter.dcbg(value);
}
else if (name == StringTable.cgza(1247612111))
{
// Values ending with this suffix (compared ordinally) raise a formatting-loss warning but are
// still converted and applied.
if (value.EndsWith(StringTable.cgza(1247031633), System.StringComparison.Ordinal))
{
context.czir(ZenbeMex.WarningType.MajorFormattingLoss, StringTable.cgza(1247345177), StringTable.cgza(1247345138), StringTable.cgza(1247024916));
}
level.fgnv().cghe(NumberConverter.dcbe(value));
}
else if (name == StringTable.cgza(1247618061))
{
level.fgnv().cghn(NumberConverter.dcbe(value));
}
else if (name == StringTable.cgza(1247345201))
{
// Overrides the Space default that ReadListLevelAttributes set.
level.TrailingCharacter = DocumentCodeTables.CodeToListTrailingCharacter(value);
}
else
{
context.czir(StringTable.cgza(1247345177), reader.aavj());
}
}
}
}
/// <summary>
/// Each MeasureWidth call builds a fresh visitor, so no measurement state carries over between
/// figures. The private constructor leaves MeasureWidth as the only way to obtain one.
/// </summary>
internal sealed class WidthMeasurer : MeasureVisitor
{
private WidthMeasurer()
{
}
public static float MeasureWidth(PathFigure figure)
{
WidthMeasurer measurer = new WidthMeasurer();
TreeWalker.acoa(figure, (INodeVisitor4)measurer);
return measurer.bqyp();
}
}
/// <summary>
/// An immutable named kind that carries a key, an optional alternate key and a descriptor. The
/// constructor throws ArgumentNullException when name, descriptor or key is null. Six shared
/// instances and two lookup tables, by name and by key, are declared as static fields.
/// </summary>
internal sealed class ValueKind6
{
private readonly string name;
private readonly KeyProvider descriptor;
private readonly ItemKey2 key;
private readonly ItemKey2 alternateKey;
private ValueKind6(string name, KeyProvider descriptor, ItemKey2 key, ItemKey2 alternateKey)
{
this.name = name ?? throw new System.ArgumentNullException(StringTable.cgza(1246147427));
this.descriptor = descriptor ?? throw new System.ArgumentNullException(StringTable.cgza(1246147416));
this.key = key ?? throw new System.ArgumentNullException(StringTable.cgza(1246147413));
this.alternateKey = alternateKey;
}
public static readonly ValueKind6 Standard;
public static readonly ValueKind6 Basic;
public static readonly ValueKind6 Extended;
public static readonly ValueKind6 Legacy;
public static readonly ValueKind6 Custom;
public static readonly ValueKind6 Hidden;
internal static readonly System.Collections.Generic.IDictionary<string, ValueKind6> KindsByName;
internal static readonly System.Collections.Generic.IDictionary<ItemKey2, ValueKind6> KindsByKey;
/// <summary>
/// True exactly when the instance was built with a non-null alternate key; otherwise
/// GetAlternateKey returns null.
/// </summary>
public bool HasAlternateKey()
{
return alternateKey != null;
}
public string GetName()
{
return name;
}
internal ItemKey2 GetKey()
{
return key;
}
internal ItemKey2 GetAlternateKey()
{
return alternateKey;
}
public KeyProvider GetDescriptor()
{
return descriptor;
}
public override string ToString()
{
return GetName();
}
}
/// <summary>
/// Carries the page context, bounds and settings for one render pass. Only layoutPending and
/// rendered can change after construction. The document, layout model, fonts, page settings and
/// node tree are read through pageContext on each call rather than cached.
/// </summary>
internal sealed class RenderContext2
{
private readonly IPageContext pageContext;
private readonly System.Drawing.RectangleF bounds;
private readonly ConfigurationSource scale;
private readonly LayoutDecoration layoutMode;
private bool layoutPending;
private bool rendered;
private readonly TextRunKind options;
internal RenderContext2(IPageContext pageContext, System.Drawing.RectangleF bounds, ConfigurationSource scale, LayoutDecoration layoutMode, TextRunKind options, bool layoutPending, bool rendered)
{
this.pageContext = pageContext;
this.bounds = bounds;
this.scale = scale;
this.layoutMode = layoutMode;
this.options = options;
this.layoutPending = layoutPending;
this.rendered = rendered;
}
internal void WriteMessage(LogLevel level, string message)
{
// Messages go to the page's frame, tagged with the Rendering diagnostic code.
pageContext.GetFrame().bkak(level, DiagnosticCode.Rendering, message);
}
internal IPageContext GetContext()
{
return pageContext;
}
internal ColorContext GetNodeTree()
{
return pageContext.GetSettings();
}
internal IFontResolver GetFontMetrics()
{
return GetDocumentModel().GetBox();
}
internal ILayoutContext GetDocumentModel()
{
return pageContext.fkoh.fcry();
}
internal MeasureMode GetPageSettings()
{
return pageContext.GetDrawing().byrg();
}
internal ZenbeMex.DocumentBase GetDocument()
{
return pageContext.fkoh;
}
internal System.Drawing.RectangleF GetBounds()
{
return bounds;
}
internal ConfigurationSource GetScale()
{
return scale;
}
/// <summary>
/// The reciprocal of the scale's underlying integer value: a scale whose value is 4 gives 0.25.
/// </summary>
internal float GetScaleFactor()
{
return 1f / (int)GetScale();
}
internal LayoutDecoration GetLayoutMode()
{
return layoutMode;
}
internal bool IsLayoutPending()
{
return layoutPending;
}
internal void SetLayoutPending(bool value)
{
layoutPending = value;
}
internal TextRunKind GetOptions()
{
return options;
}
internal bool HasRendered()
{
return rendered;
}
internal void SetRendered(bool value)
{
rendered = value;
}
}
/// <summary>
/// An ErrorBase whose only constructor passes a fixed table string to the base class.
/// </summary>
internal sealed class FallbackOption : ErrorBase
{
internal FallbackOption() : base(StringTable.cgza(1247618945))
{
}
}
/// <summary>
/// A read-only multimap of values grouped by key. Each dictionary slot holds a single KeyedValue,
/// or a List&lt;KeyedValue&gt; once a key has two or more values. count caches the total number of
/// values across all slots. AppendAll, Append and RemoveKey copy the dictionary, including each
/// list, and return a new collection, or return this when nothing would change. Every reader throws
/// InvalidOperationException for any other slot type.
/// </summary>
internal sealed class KeyedValueCollection : System.Collections.Generic.IReadOnlyCollection<KeyedValue>, System.Collections.Generic.IEnumerable<KeyedValue>, System.Collections.IEnumerable
{
[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
private readonly System.Collections.Generic.Dictionary<ItemKey2, object> entries;
[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
private readonly int count;
public KeyedValueCollection(System.Collections.Generic.IDictionary<ItemKey2, object> source)
{
// The caller's dictionary is copied, so later changes to it don't reach this collection; its slots
// must already hold KeyedValue or List<KeyedValue>.
entries = CopyEntries(source, out count);
}
public KeyedValueCollection(ItemList source)
{
entries = BuildEntries((System.Collections.Generic.IReadOnlyCollection<DocumentHandleBase>)source, out count);
}
public KeyedValueCollection(System.Collections.Generic.IReadOnlyCollection<KeyedValue> source)
{
entries = BuildEntries((System.Collections.Generic.IReadOnlyCollection<DocumentHandleBase>)source, out count);
}
public KeyedValueCollection(AlgorithmParameters source)
{
entries = BuildEntries((System.Collections.Generic.IReadOnlyCollection<DocumentHandleBase>)source, out count);
}
/// <summary>
/// The bound source's data handle is turned into AlgorithmParameters and then grouped the same way
/// as in the other constructors.
/// </summary>
public KeyedValueCollection(BoundSource source) : this(AlgorithmParameters.awfu((object)source.GetDataHandle()))
{
}
private KeyedValueCollection(System.Collections.Generic.Dictionary<ItemKey2, object> entries, int count)
{
this.entries = entries;
this.count = count;
}
[System.Runtime.CompilerServices.IndexerName("Item")]
[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
public KeyedValue this[ItemKey2 key]
{
// Returns only the first value stored for the key, or null when the key is absent; GetValues
// returns all of them.
get
{
object entry;
if (!entries.TryGetValue(key, out entry))
{
return null;
}
System.Collections.Generic.List<KeyedValue> list = entry as System.Collections.Generic.List<KeyedValue>;
if (list != null)
{
return list[0];
}
KeyedValue single = entry as KeyedValue;
if (single != null)
{
return single;
}
throw new System.InvalidOperationException();
}
}
public int Count
{
get
{
return count;
}
}
System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
{
return GetEnumerator();
}
public System.Collections.Generic.IEnumerator<KeyedValue> GetEnumerator()
{
return EnumerateEntries(entries).GetEnumerator();
}
/// <summary>
/// An absent key yields an empty list rather than null.
/// </summary>
public ItemList GetValues(ItemKey2 key)
{
object entry;
if (!entries.TryGetValue(key, out entry))
{
return new ItemList(0);
}
System.Collections.Generic.List<KeyedValue> list = entry as System.Collections.Generic.List<KeyedValue>;
if (list != null)
{
return ItemList.acer((System.Collections.Generic.IReadOnlyCollection<DocumentHandleBase>)list);
}
KeyedValue single = entry as KeyedValue;
if (single != null)
{
return ItemList.aces((DocumentHandleBase)single);
}
throw new System.InvalidOperationException();
}
public System.Collections.Generic.IDictionary<ItemKey2, object> CloneEntries()
{
int total;
return CopyEntries((System.Collections.Generic.IDictionary<ItemKey2, object>)entries, out total);
}
public ItemList ToValueList()
{
return ItemList.acer((System.Collections.Generic.IReadOnlyCollection<DocumentHandleBase>)this);
}
public BoundSource ToSnapshot()
{
return new BoundSource((System.Collections.Generic.IReadOnlyCollection<KeyedValue>)this);
}
/// <summary>
/// Returns this for null or empty input. Duplicate keys are kept, so the count grows by
/// values.Length: 3 values plus 2 appended gives 5.
/// </summary>
public KeyedValueCollection AppendAll(KeyedValue[] values)
{
if (values == null || values.Length < 1)
{
return this;
}
int total;
// The copy duplicates each list, so AddEntry's list.Add below changes only the new collection.
System.Collections.Generic.Dictionary<ItemKey2, object> copy = CopyEntries((System.Collections.Generic.IDictionary<ItemKey2, object>)entries, out total);
foreach (KeyedValue value in values)
{
AddEntry(copy, value);
}
total += values.Length;
return new KeyedValueCollection(copy, total);
}
/// <summary>
/// Wraps the single handle in an ItemList7 to form the value's parameters, then appends it through
/// AppendAll.
/// </summary>
public KeyedValueCollection Append(ItemKey2 key, DocumentHandleBase value)
{
return this.AppendAll(new KeyedValue[]{new KeyedValue(key, (AlgorithmParameters)new ItemList7(value))});
}
/// <summary>
/// Removes every value under the key: a count of 5 with 2 values under the key gives a new
/// collection of 3. An absent key returns this without copying.
/// </summary>
public KeyedValueCollection RemoveKey(ItemKey2 key)
{
int removed = CountEntries(entries, key);
if (removed < 1)
{
return this;
}
int total;
System.Collections.Generic.Dictionary<ItemKey2, object> copy = CopyEntries((System.Collections.Generic.IDictionary<ItemKey2, object>)entries, out total);
// CountEntries has already found the key in entries, so the copy is expected to contain it too.
if (!copy.Remove(key))
{
throw new System.InvalidOperationException();
}
int remaining = total - removed;
return new KeyedValueCollection(copy, remaining);
}
/// <summary>
/// A key's first value is stored on its own. The second turns the slot into the list [first,
/// second], and later values are appended, so insertion order is kept within each key.
/// </summary>
private static void AddEntry(System.Collections.Generic.Dictionary<ItemKey2, object> target, KeyedValue value)
{
ItemKey2 key = value.bqzz();
object existing;
if (!target.TryGetValue(key, out existing))
{
target.Add(key, (object)value);
return;
}
System.Collections.Generic.List<KeyedValue> list = existing as System.Collections.Generic.List<KeyedValue>;
if (list != null)
{
list.Add(value);
return;
}
KeyedValue single = existing as KeyedValue;
if (single != null)
{
target[key] = (object) new System.Collections.Generic.List<KeyedValue>(){single, value};
return;
}
throw new System.InvalidOperationException();
}
/// <summary>
/// total adds each list's length plus one for each single value, so it counts values rather than
/// keys.
/// </summary>
private static System.Collections.Generic.Dictionary<ItemKey2, object> CopyEntries(System.Collections.Generic.IDictionary<ItemKey2, object> source, out int total)
{
System.Collections.Generic.Dictionary<ItemKey2, object> copy = new System.Collections.Generic.Dictionary<ItemKey2, object>();
total = 0;
foreach (System.Collections.Generic.KeyValuePair<ItemKey2, object> pair in source)
{
System.Collections.Generic.List<KeyedValue> list, listCopy;
KeyedValue single;
list = pair.Value as System.Collections.Generic.List<KeyedValue>;
if (list != null)
{
listCopy = new System.Collections.Generic.List<KeyedValue>((System.Collections.Generic.IEnumerable<KeyedValue>)list);
copy.Add(pair.Key, (object)listCopy);
total = total + listCopy.Count;
}
else
{
single = pair.Value as KeyedValue;
if (single != null)
{
copy.Add(pair.Key, (object)single);
total = total + 1;
}
else
{
throw new System.InvalidOperationException();
}
}
}
return copy;
}
/// <summary>
/// total is taken from source.Count up front. It still matches the stored values because AddEntry
/// keeps every item, duplicates included. KeyedValue.bqzz turns each handle into the value that is
/// grouped by its key.
/// </summary>
private static System.Collections.Generic.Dictionary<ItemKey2, object> BuildEntries(System.Collections.Generic.IReadOnlyCollection<DocumentHandleBase> source, out int total)
{
total = source.Count;
System.Collections.Generic.Dictionary<ItemKey2, object> result = new System.Collections.Generic.Dictionary<ItemKey2, object>();
foreach (DocumentHandleBase item in source)
{
AddEntry(result, KeyedValue.bqzz((object)item));
}
return result;
}
private static int CountEntries(System.Collections.Generic.Dictionary<ItemKey2, object> source, ItemKey2 key)
{
object entry;
if (!source.TryGetValue(key, out entry))
{
return 0;
}
System.Collections.Generic.List<KeyedValue> list = entry as System.Collections.Generic.List<KeyedValue>;
if (list != null)
{
return list.Count;
}
if (entry is KeyedValue)
{
return 1;
}
throw new System.InvalidOperationException();
}
/// <summary>
/// Values of one key come out together in insertion order; the order across keys follows the
/// dictionary's own enumeration.
/// </summary>
private static System.Collections.Generic.IEnumerable<KeyedValue> EnumerateEntries(System.Collections.Generic.Dictionary<ItemKey2, object> source)
{
foreach (object entry in source.Values)
{
System.Collections.Generic.List<KeyedValue> list = entry as System.Collections.Generic.List<KeyedValue>;
if (list != null)
{
foreach (KeyedValue item in list)
{
yield return item;
}
continue;
}
KeyedValue single = entry as KeyedValue;
if (single != null)
{
yield return single;
continue;
}
throw new System.InvalidOperationException();
}
}
}
/// <summary>
/// Lays items onto one line layout, sized from size and placed at the bounds' origin. Render
/// accepts items while they fit, or whenever the layout ignores fit, and reports each decision
/// through builder.bqkx. The first item that doesn't fit sets full. After that every later item is
/// rejected, and ApplyOffset and Scale start moving the line's cursor. AlignContent shifts the line
/// vertically by the gap between the bounds' height and the cursor.
/// </summary>
internal sealed class ShapeRenderer2 : IShapeBuilder2
{
private readonly System.Drawing.SizeF size;
private readonly System.Drawing.RectangleF bounds;
private readonly ShapeLayout4 layout;
private readonly TextLineLayout line;
private bool full;
public ShapeRenderer2(System.Drawing.SizeF size, System.Drawing.RectangleF bounds, ShapeLayout4 layout)
{
this.size = size;
this.bounds = bounds;
this.layout = layout;
line = new TextLineLayout();
line.SetWidth((double)size.Width);
line.SetHeight((double)size.Height);
line.Reset(bounds.X);
line.SetY((double)bounds.Y);
}
public void Render(IPathBuilder builder, ITransformApplier transform, double leftMargin, double rightMargin, PointStyle style)
{
// full is never cleared, so one overflow rejects every item that follows.
if (full)
{
builder.bqkx(false);
return;
}
// Inline items are added without a CanFit check unless IsFlag8192Set is true, so they never set
// full.
if (IgnoresFit() || line.CanFit(builder, transform))
{
line.AddItem(builder, transform);
builder.bqkx(true);
// Places the item between the left edge plus leftMargin and the right edge minus rightMargin. With
// X 10, width 200 and margins 5 and 15, that range is 15 to 195.
PlaceItem(builder, style, leftMargin, rightMargin);
return;
}
full = true;
builder.bqkx(false);
}
private void PlaceItem(IPathBuilder builder, PointStyle style, double leftMargin, double rightMargin)
{
builder.bqkx(style, bounds.X + leftMargin, bounds.X + bounds.Width - rightMargin);
}
public void ApplyOffset(double offset)
{
if (full)
{
line.AdvanceCursor(offset);
}
}
public void Scale(double amount)
{
if (full)
{
line.AdvanceCursorBy(amount);
}
}
public double Width
{
get
{
return size.Width;
}
}
/// <summary>
/// With height 100 and cursor 60, Middle moves the line to Y + 20 and Bottom to Y + 40; Top and any
/// other value keep Y.
/// </summary>
public void AlignContent(ContentAlignment alignment)
{
double offset = 0d;
switch (alignment)
{
case ContentAlignment.Top:
offset = 0d;
break;
case ContentAlignment.Middle:
offset = (bounds.Height - line.GetCursor()) / 2d;
break;
case ContentAlignment.Bottom:
offset = bounds.Height - line.GetCursor();
break;
}
line.MoveTo(bounds.Y + offset);
}
private bool IgnoresFit()
{
return !layout.IsFlag8192Set() && layout.GetWrapMode() == WrapType2.Inline;
}
}
/// <summary>
/// A plain holder for merge-field settings. ToFieldCode builds the code from the field name and
/// format only, so mapping type, width and height are not part of it.
/// </summary>
internal sealed class MergeFieldSpec
{
private string fieldName;
private string format;
private ZenbeMex.Fields.FieldMergeField.xuz mappingType;
private ZenbeMex.Fields.MergeFieldImageDimension width;
private ZenbeMex.Fields.MergeFieldImageDimension height;
public MergeFieldSpec()
{
}
internal string GetFieldName()
{
return fieldName;
}
internal void SetFieldName(string value)
{
fieldName = value;
}
internal string GetFormat()
{
return format;
}
internal void SetFormat(string value)
{
format = value;
}
internal ZenbeMex.Fields.FieldMergeField.xuz GetMappingType()
{
return mappingType;
}
internal void SetMappingType(ZenbeMex.Fields.FieldMergeField.xuz value)
{
mappingType = value;
}
internal ZenbeMex.Fields.MergeFieldImageDimension GetWidth()
{
return width;
}
internal void SetWidth(ZenbeMex.Fields.MergeFieldImageDimension value)
{
width = value;
}
internal ZenbeMex.Fields.MergeFieldImageDimension GetHeight()
{
return height;
}
internal void SetHeight(ZenbeMex.Fields.MergeFieldImageDimension value)
{
height = value;
}
internal string ToFieldCode()
{
return ZenbeMex.Fields.FieldMergeField.ffnu(GetFieldName(), GetFormat());
}
}
/// <summary>
/// Decodes a zlib-format stream as a resumable state machine. Decompress reads the two-byte header
/// and an optional four-byte dictionary identifier, hands the compressed blocks to BlockState, then
/// reads the four-byte big-endian trailer and compares it with the computed checksum. Each header
/// or trailer mode consumes one byte per pass, so a call can stop when input runs out and resume on
/// the next call with its mode kept. Initialize must run first; a negative bit count selects raw
/// mode, which skips header and trailer. Mode 12 is finished and mode 13 is a data error, from
/// which Sync can resume by finding the 0,0,255,255 marker.
/// </summary>
internal sealed class InflateState
{
internal int mode;
internal int lastByte;
/// <summary>
/// A one-element array that is passed to the blocks object after the last block and compared
/// against the trailer.
/// </summary>
internal long[] expectedCheck = new long[1];
internal long check;
/// <summary>
/// Counts progress through the four-byte marker in Sync. Header and trailer errors store 5 here;
/// since 5 is not below 4, Sync then scans nothing and returns -3.
/// </summary>
internal int syncMatched;
internal int noWrap;
internal int windowBits;
internal BlockState blocks;
public InflateState()
{
}
private static readonly byte[] SyncMarker = new byte[]{0, 0, 255, 255};
/// <summary>
/// Clears the counters and message, then restarts at the header, or at the blocks (mode 7) in raw
/// mode. Returns -2 when the stream or its state is null.
/// </summary>
internal int Reset(StreamState stream)
{
if (stream == null || stream.bjji == null)
{
return -2;
}
stream.bjjb = stream.bjjf = 0L;
stream.bjjg = null;
stream.bjji.mode = stream.bjji.noWrap != 0 ? 7 : 0;
stream.bjji.blocks.acqh(stream, (long[])null);
return 0;
}
internal int End(StreamState stream)
{
if (blocks != null)
{
blocks.acqh(stream);
}
blocks = null;
return 0;
}
/// <summary>
/// Bit counts outside 8..15, after any negative sign is removed, end the state and return -2. For
/// example, −15 selects raw mode with a 32768-byte window. In raw mode the blocks receive null
/// instead of this. Reset runs last because it needs the new blocks.
/// </summary>
internal int Initialize(StreamState stream, int bits)
{
stream.bjjg = null;
blocks = null;
noWrap = 0;
if (bits < 0)
{
bits = -bits;
noWrap = 1;
}
if (bits < 8 || bits > 15)
{
End(stream);
return -2;
}
windowBits = bits;
stream.bjji.blocks = new BlockState(stream, stream.bjji.noWrap != 0 ? null : this, 1 << bits);
Reset(stream);
return 0;
}
internal int Decompress(StreamState stream, int flush)
{
if (stream == null || stream.bjji == null || stream.bjiy == null)
{
return -2;
}
// Once a byte is consumed, result takes this value: -5 when flush is 4, otherwise 0. Returning
// before any progress gives -5.
flush = flush == 4 ? -5 : 0;
int result = -5;
while (true)
{
InflateState state = stream.bjji;
switch (state.mode)
{
case 0:
if (stream.bjja == 0)
{
return result;
}
result = flush;
stream.bjja--;
stream.bjjb++;
state.lastByte = stream.bjiy[stream.bjiz++];
// The low four bits of the first header byte must be 8, and the high four bits plus 8 must not
// exceed windowBits. For example, 0x78 gives 8 and 15, which is accepted for a 15-bit window.
if ((state.lastByte & 15) != 8)
{
state.mode = 13;
stream.bjjg = StringTable.cgza(1247519411);
state.syncMatched = 5;
break;
}
if ((state.lastByte >> 4) + 8 > state.windowBits)
{
state.mode = 13;
stream.bjjg = StringTable.cgza(1247519378);
state.syncMatched = 5;
break;
}
state.mode = 1;
break;
case 1:
{
if (stream.bjja == 0)
{
return result;
}
result = flush;
stream.bjja--;
stream.bjjb++;
int flags = stream.bjiy[stream.bjiz++] & 255;
// The two header bytes, read as a big-endian number, must be a multiple of 31: 0x78 0x9C gives
// 30876, which is 31 × 996.
if (((state.lastByte << 8) + flags) % 31 != 0)
{
state.mode = 13;
stream.bjjg = StringTable.cgza(1247473346);
state.syncMatched = 5;
break;
}
// Bit 32 of the second byte means a dictionary identifier follows; without it, decoding goes
// straight to the blocks.
if ((flags & 32) == 0)
{
state.mode = 7;
break;
}
state.mode = 2;
break;
}
case 2:
if (stream.bjja == 0)
{
return result;
}
result = flush;
stream.bjja--;
stream.bjjb++;
// Modes 2 to 5 assemble the identifier big-endian, one byte per pass, masking each shifted byte
// into a long.
state.check = (stream.bjiy[stream.bjiz++] & 255) << 24 & 4278190080L;
state.mode = 3;
break;
case 3:
if (stream.bjja == 0)
{
return result;
}
result = flush;
stream.bjja--;
stream.bjjb++;
state.check += (stream.bjiy[stream.bjiz++] & 255) << 16 & 16711680L;
state.mode = 4;
break;
case 4:
if (stream.bjja == 0)
{
return result;
}
result = flush;
stream.bjja--;
stream.bjjb++;
state.check += (stream.bjiy[stream.bjiz++] & 255) << 8 & 65280L;
state.mode = 5;
break;
case 5:
if (stream.bjja == 0)
{
return result;
}
result = flush;
stream.bjja--;
stream.bjjb++;
state.check += stream.bjiy[stream.bjiz++] & 255L;
stream.bjjk = state.check;
state.mode = 6;
// Returns 2 with the identifier in bjjk. SetDictionary must be called next, because calling
// Decompress again in mode 6 fails with -2.
return 2;
case 6:
state.mode = 13;
stream.bjjg = StringTable.cgza(1247472467);
state.syncMatched = 0;
return -2;
case 7:
// -3 switches to the error mode and 0 becomes the flush result. Every code except 1 is then
// returned; only 1 goes on to fetch the checksum and read the trailer.
result = state.blocks.acqh(stream, result);
if (result == -3)
{
state.mode = 13;
state.syncMatched = 0;
break;
}
if (result == 0)
{
result = flush;
}
if (result != 1)
{
return result;
}
result = flush;
state.blocks.acqh(stream, state.expectedCheck);
if (state.noWrap != 0)
{
state.mode = 12;
break;
}
state.mode = 8;
break;
case 8:
if (stream.bjja == 0)
{
return result;
}
result = flush;
stream.bjja--;
stream.bjjb++;
state.check = (stream.bjiy[stream.bjiz++] & 255) << 24 & 4278190080L;
state.mode = 9;
break;
case 9:
if (stream.bjja == 0)
{
return result;
}
result = flush;
stream.bjja--;
stream.bjjb++;
state.check += (stream.bjiy[stream.bjiz++] & 255) << 16 & 16711680L;
state.mode = 10;
break;
case 10:
if (stream.bjja == 0)
{
return result;
}
result = flush;
stream.bjja--;
stream.bjjb++;
state.check += (stream.bjiy[stream.bjiz++] & 255) << 8 & 65280L;
state.mode = 11;
break;
case 11:
if (stream.bjja == 0)
{
return result;
}
result = flush;
stream.bjja--;
stream.bjjb++;
state.check += stream.bjiy[stream.bjiz++] & 255L;
// Only the low 32 bits of the two checksums are compared.
if ((int)state.expectedCheck[0] == (int)state.check)
{
state.mode = 12;
break;
}
state.mode = 13;
stream.bjjg = StringTable.cgza(1247473325);
state.syncMatched = 5;
break;
case 12:
return 1;
case 13:
return -3;
default:
return -2;
}
}
}
/// <summary>
/// Valid only in mode 6, right after Decompress returned 2. The dictionary's checksum, seeded with
/// 1, must equal the identifier, or -3 is returned. Too-long dictionaries are cut to their last
/// window−1 bytes: with 15 bits, 40000 bytes give size 32767 starting at index 7233.
/// </summary>
internal int SetDictionary(StreamState stream, byte[] dictionary, int length)
{
int index = 0;
int size = length;
if (stream == null || stream.bjji == null || stream.bjji.mode != 6)
{
return -2;
}
if (stream.bjjl.dwze(1L, dictionary, 0, length) != stream.bjjk)
{
return -3;
}
stream.bjjk = stream.bjjl.dwze(0L, null, 0, 0);
if (size >= 1 << stream.bjji.windowBits)
{
size = (1 << stream.bjji.windowBits) - 1;
index = length - size;
}
stream.bjji.blocks.acqh(dictionary, index, size);
stream.bjji.mode = 7;
return 0;
}
/// <summary>
/// Scans the input for 0,0,255,255 and keeps partial progress in syncMatched across calls. Returns
/// -5 on empty input and -3 while the marker is incomplete. Once the marker is found, decoding
/// restarts at the blocks and keeps the totals that Reset would clear.
/// </summary>
internal int Sync(StreamState stream)
{
if (stream == null || stream.bjji == null)
{
return -2;
}
if (stream.bjji.mode != 13)
{
stream.bjji.mode = 13;
stream.bjji.syncMatched = 0;
}
int available;
if ((available = stream.bjja) == 0)
{
return -5;
}
int position = stream.bjiz;
int matched = stream.bjji.syncMatched;
for (; available != 0 && matched < 4; available--)
{
if (stream.bjiy[position] == SyncMarker[matched])
{
matched++;
}
else if (stream.bjiy[position] != 0)
{
matched = 0;
}
else
{
// A zero that breaks the pattern restarts the count as if the recent zeros began a marker. After
// 0,0,255 another 0 gives 4 − 3 = 1; after 0,0 a third 0 gives 4 − 2 = 2.
matched = 4 - matched;
}
position++;
}
// The input total advances by the bytes scanned, whether or not the marker was found.
stream.bjjb += position - stream.bjiz;
stream.bjiz = position;
stream.bjja = available;
stream.bjji.syncMatched = matched;
if (matched != 4)
{
return -3;
}
long totalIn = stream.bjjb;
long totalOut = stream.bjjf;
Reset(stream);
stream.bjjb = totalIn;
stream.bjjf = totalOut;
stream.bjji.mode = 7;
return 0;
}
/// <summary>
/// Returns -2 when there is no blocks object; otherwise the result comes from the blocks.
/// </summary>
internal int Flush(StreamState stream)
{
if (stream == null || stream.bjji == null || stream.bjji.blocks == null)
{
return -2;
}
return stream.bjji.blocks.acqh();
}
}
