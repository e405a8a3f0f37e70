/*
 * Gathers several unrelated internal helpers: a conversion setup that pairs diagram source formats
 * with word-processing targets, a small virtual state holder, a message lookup that appends a
 * random token to an index, a reader and writer for a font hdmx table, a page-based parser over a
 * compiled-help archive that opens its archive lazily, an ASN.1 timestamp info structure with
 * parse and encode paths, and a colour comparison by ARGB value. The types share no state with one
 * another.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using GalnoRas.Conversion.FileTypes;
using GalnoRas.Parser.Data;

internal sealed class DiagramToWordProcessingConversion : ConversionPipeline3
{
/// <summary>
/// Built once from every diagram file type except ExcludedSourceTypes and every word-processing
/// type except ExcludedTargetTypes.
/// </summary>
public static readonly IEnumerable<ConversionPair> Conversions =
ConversionPair.CreatePrimaryPairs(
FileType.CreateExcludingEnumerable<DiagramFileType>(DiagramFileType.ExcludedSourceTypes),
FileType.CreateExcludingEnumerable<WordProcessingFileType>(WordProcessingFileType.ExcludedTargetTypes)
);
protected override IEnumerable<IConvertProcessor> GetTargets()
{
yield break;
}
/// <summary>
/// Processors are yielded in this order, and each receives its own GetConverterSettings() result.
/// </summary>
protected override IEnumerable<IConvertProcessor> GetProcessors()
{
yield return new DocumentPageTrimmer(GetConverterSettings());
yield return new ConverterOptionsHolder(GetConverterSettings());
}
protected override IEnumerable<IConvertProcessor> GetItems()
{
return ConverterPipeline2.CreatePipeline(GetConverterSettings());
}
}

/// <summary>
/// Every accessor is virtual, so derived classes can intercept reads and writes of the stored
/// document format and the active flag.
/// </summary>
internal abstract class StateHolder2
{
private DocumentFormat3 storedValue;
private bool isActive;
internal virtual DocumentFormat3 GetStoredValue()
{
return storedValue;
}
internal virtual void SetStoredValue(DocumentFormat3 value)
{
storedValue = value;
}
internal virtual bool GetIsActive()
{
return isActive;
}
internal virtual void SetIsActive(bool value)
{
isActive = value;
}
}

internal sealed class UniqueIdGenerator : IMessageLookup
{
public static readonly IMessageLookup Default = new UniqueIdGenerator();
/// <summary>
/// Loops until NewGuid returns a non-empty value. The 16 GUID bytes encode to 24 Base64 characters
/// ending in "==". Mapping '+' and '/' to '_' and dropping '=' leaves 22 characters.
/// </summary>
private string CreateUniqueToken()
{
Guid guid = Guid.Empty;
while (Guid.Empty == guid)
guid = Guid.NewGuid();
return Convert.ToBase64String(guid.ToByteArray()).Replace('+', '_').Replace('/', '_').Replace("=", string.Empty);
}
/// <summary>
/// A new token is made on every call, so the same index gives a different string each time. For
/// example, index 3 gives "p3-" followed by the 22-character token and a trailing "-".
/// </summary>
public string GetMessage(int index)
{
string token = CreateUniqueToken();
string format = "p{0}-{1}-";
return string.Format(format, index, token);
}
}

internal sealed class HdmxTable : BufferedWriterBase
{
internal int version;
internal ushort format;
internal int entrySize;
internal HdmxDeviceRecord[] entries;
/// <summary>
/// The glyphCount argument is stored in the version field, and ComputeEntrySize later reads it from
/// there.
/// </summary>
internal static HdmxTable Read(BinaryStreamReader2 reader, int glyphCount)
{
HdmxTable result = new HdmxTable() { version = glyphCount, format = reader.ReadUInt16Reversed() };
int num = reader.ReadInt16Reversed();
int num2 = (result.entrySize = reader.ReadInt32Reversed());
// Rejects a negative record count, or a stored entry size too small to hold one record for
// glyphCount glyphs.
if (num < 0 || num2 < HdmxDeviceRecord.GetRecordLength(glyphCount))
{
throw new InvalidOperationException("Unsupported hdmx table format.");
}
HdmxDeviceRecord[] array = (result.entries = new HdmxDeviceRecord[num]);
for (int i = 0; i < array.Length; i++)
{
// Each record is read using the stored entry size, so any bytes beyond the record length are
// consumed with that record.
array[i] = HdmxDeviceRecord.Read(reader, glyphCount, num2);
}
return result;
}
internal override void WriteBody(BigEndianWriter writer)
{
// The header must come first because it carries the record count and entry size that precede the
// records.
this.WriteHeader(writer);
for (int i = 0; i < entries.Length; i++)
entries[i].Write(writer, entrySize);
}
internal void WriteHeader(BigEndianWriter writer)
{
writer.cfwj(format);
writer.cfwi(entries.Length);
writer.cfwh(entrySize);
}
internal void ComputeEntrySize()
{
// Derives the entry size from the record length for the glyph count held in version.
entrySize = FloatComparer.aswf((long)HdmxDeviceRecord.GetRecordLength(version), 4);
}
}

internal sealed class TextExtractor : DocumentParserBase
{
[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
private ChmReader chmReader;
public override int GetPageCount()
{
// The page count is the number of table-of-contents items.
return GetChmReader().GetToc().Count;
}
public override bool SupportsFeature(string feature)
{
switch (feature)
{
case "Text":
case "TextPage":
case "FormattedText":
case "FormattedTextPage":
case "Search":
case "Highlight":
case "Structure":
case "Toc":
case "Images":
return true;
default:
return false;
}
}
public override TextReader GetText(int? pageIndex, GalnoRas.Parser.Options.TextOptions options)
{
// Passing null options lets the same reader type produce plain text, while GetFormattedText passes
// its options through.
return new HtmlFormattedTextReader(GetChmReader(), pageIndex, null);
}
public override TextReader GetFormattedText(int? pageIndex, GalnoRas.Parser.Options.FormattedTextOptions options)
{
return new HtmlFormattedTextReader(GetChmReader(), pageIndex, options);
}
public override IEnumerable<TocItem> GetTableOfContents()
{
return GetChmReader().GetToc();
}
public override IEnumerable<PageImageArea> GetImageAreas(int? pageIndex, GalnoRas.Parser.Options.PageAreaOptions options)
{
List<PageImageArea> list = new List<PageImageArea>();
IList<string> fileNames = GetChmReader().GetFileNames();
// With a page index, the range covers just that file. Without one, it covers every file name from
// 0 to Count - 1.
IntRangeEnumerator pages = new IntRangeEnumerator(pageIndex.HasValue ? pageIndex.Value : 0, pageIndex.HasValue ? pageIndex.Value : fileNames.Count - 1);
// The earlier GetChmReader call has already created the reader, so the field is non-null here. The
// handler is shared across all pages.
StreamResourceHandler handler = new StreamResourceHandler(chmReader);
while (pages.MoveNext())
{
int value = pages.Current.Value;
string text = fileNames[value];
// Resets the base path for each page so that relative image references resolve against that file's
// directory.
handler.BasePath = Path.GetDirectoryName(text) + "/";
using (DocumentTextReader reader = new DocumentTextReader(new ParserInput(chmReader.OpenPath(text),
GalnoRas.Parser.Options.FileType.HTML), new ParserContext(null, null, null, handler)))
{
list.AddRange(reader.ExtractPageImages());
}
}
return list;
}
protected override void DisposeResources(bool disposing)
{
if (disposing && chmReader != null)
{
chmReader.Dispose();
// Clearing the field means a later GetChmReader call opens a fresh reader rather than reusing the
// disposed one.
chmReader = null;
}
base.DisposeResources(disposing);
}
protected override IChangeSession CreateChangeSession()
{
return new DocumentPartCollection(GetChmReader());
}
private ChmReader GetChmReader() => chmReader ?? (chmReader = new ChmReader(GetDocument().OpenStream()));
}

internal sealed class TimeStampToken : AsnEncodable
{
private readonly OctetStringWrapper version;
private readonly ObjectIdentifier policy;
private readonly MessageImprint messageImprint;
private readonly OctetStringWrapper serialNumber;
private readonly Asn1GeneralizedTime genTime;
private readonly Accuracy accuracy;
private readonly DerBoolean ordering;
private readonly OctetStringWrapper nonce;
private readonly GeneralName tsa;
private readonly Asn1Extension extensions;
/// <summary>
/// The first five elements are read by position, in this order: version, policy, imprint, serial
/// number, then time. The remaining elements are optional and are recognised by their type.
/// </summary>
private TimeStampToken(EncodableSequence sequence)
{
IEnumerator enumerator = sequence.GetEnumerator();
enumerator.MoveNext();
version = OctetStringWrapper.FromObject(enumerator.Current);
enumerator.MoveNext();
policy = ObjectIdentifier.afqf(enumerator.Current);
enumerator.MoveNext();
messageImprint = MessageImprint.FromObject(enumerator.Current);
enumerator.MoveNext();
serialNumber = OctetStringWrapper.FromObject(enumerator.Current);
enumerator.MoveNext();
genTime = Asn1GeneralizedTime.vnn(enumerator.Current);
// Ordering defaults to false when no boolean element is present.
ordering = DerBoolean.False;
while (enumerator.MoveNext())
{
PdfObject item = (PdfObject)enumerator.Current;
if (item is Asn1TaggedObject)
{
ByteValueEntry tagged = (ByteValueEntry)item;
// Tag 0 is read as the TSA name with the flag true, and tag 1 as extensions with the flag false.
// Any other tag number is rejected.
switch (tagged.Size())
{
case 0:
tsa = GeneralName.beng((Asn1TaggedObject)tagged, true);
break;
case 1:
extensions = Asn1Extension.anpr((Asn1TaggedObject)tagged, false);
break;
default:
throw new ArgumentException("Unknown tag value " + tagged.Size());
}
}
if (item is DerSequence)
{
accuracy = Accuracy.caqr(item);
}
if (item is DerBoolean)
{
ordering = DerBoolean.GetInstance(item);
}
if (item is OctetStringWrapper)
{
nonce = OctetStringWrapper.FromObject(item);
}
}
}
public TimeStampToken(ObjectIdentifier policy, MessageImprint messageImprint, OctetStringWrapper serialNumber, Asn1GeneralizedTime genTime, Accuracy accuracy,
DerBoolean ordering, OctetStringWrapper nonce, GeneralName tsa, Asn1Extension extensions)
{
version = new OctetStringWrapper(1);
this.policy = policy;
this.messageImprint = messageImprint;
this.serialNumber = serialNumber;
this.genTime = genTime;
this.accuracy = accuracy;
this.ordering = ordering;
this.nonce = nonce;
this.tsa = tsa;
this.extensions = extensions;
}
/// <summary>
/// A null or an existing instance is returned as is. An octet object is re-encoded and parsed
/// again, and an IOException from that step surfaces as an ArgumentException.
/// </summary>
public static TimeStampToken GetInstance(object obj)
{
if (obj == null || obj is TimeStampToken)
{
return (TimeStampToken)obj;
}
if (obj is EncodableSequence)
{
return new TimeStampToken((EncodableSequence)obj);
}
if (obj is DerOctets2)
{
try
{
byte[] array = ((DerOctets2)obj).GetEncoded();
return GetInstance(PdfObject.ReadFromBytes(array));
}
catch (IOException)
{
throw new ArgumentException("Bad object format in 'TstInfo' factory.");
}
}
throw new ArgumentException("Unknown object in 'TstInfo' factory: " + obj.GetType().FullName);
}
public MessageImprint GetMessageImprint()
{
return messageImprint;
}
public ObjectIdentifier GetPolicy()
{
return policy;
}
public OctetStringWrapper GetSerialNumber()
{
return serialNumber;
}
public Accuracy GetAccuracy()
{
return accuracy;
}
public Asn1GeneralizedTime GetGenTime()
{
return genTime;
}
public DerBoolean GetOrdering()
{
return ordering;
}
public OctetStringWrapper GetNonce()
{
return nonce;
}
public GeneralName GetTsa()
{
return tsa;
}
public Asn1Extension GetExtensions()
{
return extensions;
}
public override PdfObject GetContent()
{
// The mandatory fields come first in parse order. The optional ones follow in a fixed order:
// accuracy, ordering, nonce, tsa, extensions.
ItemList obj = new ItemList(new AsnEncodable[5] { version, policy, messageImprint, serialNumber, genTime });
if (accuracy != null)
{
ItemList obj1 = obj;
AsnEncodable[] c1 = new AsnEncodable[1];
c1[0] = accuracy;
obj1.AddRange(c1);
}
// Ordering is written only when it is true, so a false value and an absent value encode the same
// way.
if (ordering != null && ordering.IsTrue())
{
ItemList obj2 = obj;
AsnEncodable[] c2 = new AsnEncodable[1];
c2[0] = ordering;
obj2.AddRange(c2);
}
if (nonce != null)
{
ItemList obj3 = obj;
AsnEncodable[] c2 = new AsnEncodable[1];
c2[0] = nonce;
obj3.AddRange(c2);
}
if (tsa != null)
{
ItemList obj4 = obj;
AsnEncodable[] c = new AsnEncodable[1];
// Uses tag 0 and tag 1 with the same true/false flags the parsing constructor uses, so an encoded
// token can be read back.
c[0] = new ByteValueEntry(true, 0, tsa);
obj4.AddRange(c);
}
if (extensions != null)
{
ItemList obj5 = obj;
AsnEncodable[] c = new AsnEncodable[1];
c[0] = new ByteValueEntry(false, 1, extensions);
obj5.AddRange(c);
}
return new DerSequence(obj);
}
}

internal static class ColorComparison
{
internal static bool AreColorsEqual(System.Drawing.Color first, System.Drawing.Color second)
{
// Comparing ARGB integers treats a named colour and an unnamed colour with the same components as
// equal, which Color.Equals would not.
return first.ToArgb() == second.ToArgb();
}
}
