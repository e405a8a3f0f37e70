/// <summary>
/// Gathers helpers for a document viewer: CSS value types, stream utilities, loading from files or
/// data text, and page savers and renderers built on external imaging, word-processing and PDF
/// libraries. PositionKeyword, Padding and CssProperty pack their state into small codes or flags
/// and compare by value. PositionKeyword and Padding serialize through MarkupWriter, using property
/// names from StringTable. FileLoader validates its input, opens or fills a stream and passes it to
/// LoadFromStream, disposing that stream only when loading throws or returns null. The savers and
/// renderers take their handler's or loader's document and write it, or one or more of its pages,
/// to an output stream, converting 1-based page numbers where the library counts from zero.
/// StreamExtensions copies, rewinds, reads whole streams and builds length-plus-middle-bytes
/// fingerprints, with ReadAllBytes and the fingerprint reads restoring a seekable stream's position
/// afterwards.
/// </summary>
internal struct Ordinal2
{
private int index;
private readonly byte level;

public Ordinal2(int index, byte level)
{
this.index = index;
this.level = level;
}

[Placeholder]
public int Index()
{
return index;
}

/// <summary>
/// Index can be changed through this setter, while level is fixed at construction; because this is
/// a struct, the setter changes only the copy it is called on.
/// </summary>
public void Index(int value) => index = value;

[Placeholder]
public byte Level() => level;

/// <summary>
/// Equality, both operators and the hash code look only at index, so two values with the same index
/// but different levels are equal and hash alike.
/// </summary>
public override bool Equals(object obj)
{
if (obj is Ordinal2)
{
Ordinal2 other = (Ordinal2)obj;
return IsSameIndex(other);
}

return false;
}

public bool IsSameIndex(Ordinal2 other) => other.Index() == Index();

public static bool operator==(Ordinal2 left, Ordinal2 right) => left.IsSameIndex(right);

public static bool operator!=(Ordinal2 left, Ordinal2 right) => !(left == right);

public override int GetHashCode() => Index().GetHashCode();

public override string ToString() => Index().ToString();
}

/// <summary>
/// Wraps a one-byte code exposed through eight static instances: codes 0 to 4 are the layout
/// keywords Static through Sticky, and codes 5 to 7 are Unset, Initial and Revert.
/// </summary>
internal struct PositionKeyword : ITextNode, ITextSerializer, System.IEquatable<ITextNode>, System.IEquatable<PositionKeyword>
{
public const string Name = "position";
private readonly byte value;

private PositionKeyword(byte value) => this.value = value;

public static readonly PositionKeyword Static = new PositionKeyword(0);

public static readonly PositionKeyword Relative = new PositionKeyword(1);

public static readonly PositionKeyword Absolute = new PositionKeyword(2);

public static readonly PositionKeyword Fixed = new PositionKeyword(3);

public static readonly PositionKeyword Sticky = new PositionKeyword(4);

public static readonly PositionKeyword Unset = new PositionKeyword(5);

public static readonly PositionKeyword Initial = new PositionKeyword(6);

public static readonly PositionKeyword Revert = new PositionKeyword(7);

public string CssName() => StringTable.Lookup(678575368);

public bool HasContent() => false;

public ValueKind2 Kind() => ValueKind2.Simple;

/// <summary>
/// Only code 0 (Static) counts as the default.
/// </summary>
public bool IsDefault() => value == 0;

/// <summary>
/// True only for codes 5, 6 and 7; for example Sticky (4) fails the lower bound.
/// </summary>
public bool IsCssWideKeyword() => value >= 5 && !(value > 7);

/// <summary>
/// Maps each code to its keyword text from the string table; a code outside 0 to 7 throws
/// InvalidOperationException with the code formatted into the message.
/// </summary>
public string ValueText()
{
switch (value)
{
case 0:
return StringTable.Lookup(678577480);
case 1:
return StringTable.Lookup(678577499);
case 2:
return StringTable.Lookup(678577492);
case 3:
return StringTable.Lookup(678577317);
case 4:
return StringTable.Lookup(678577329);
case 5:
return StringTable.Lookup(678468093);
case 6:
return StringTable.Lookup(678468047);
case 7:
return StringTable.Lookup(678467897);
default: throw new System.InvalidOperationException(string.Format(StringTable.Lookup(678560055), (object)value));
}
}

/// <summary>
/// Both overloads pair the same table entry that CssName returns with ValueText; one returns the
/// markup and the other writes it to the given writer.
/// </summary>
public string Serialize(LayoutState state) => MarkupWriter.RenderTag(StringTable.Lookup(678575368), ValueText(), state);

public void Serialize(LayoutState state, System.IO.TextWriter writer) => MarkupWriter.WriteTag(StringTable.Lookup(678575368), ValueText(), state, writer);

public bool Equals(PositionKeyword other) => value == other.value;

/// <summary>
/// Routes through the object override, so it is true only when the other node is a boxed
/// PositionKeyword with the same code.
/// </summary>
bool System.IEquatable<ITextNode>.Equals(ITextNode other) => Equals((object)other);

public override bool Equals(object obj)
{
if (obj == null)
{
return false;
}

return obj is PositionKeyword && Equals((PositionKeyword)obj);
}

public override int GetHashCode() => value.GetHashCode();

public static bool operator==(PositionKeyword left, PositionKeyword right) => left.Equals(right);

public static bool operator!=(PositionKeyword left, PositionKeyword right) => !left.Equals(right);

/// <summary>
/// Compares the keyword case-insensitively with the texts ValueText gives for codes 0 to 4 and
/// returns the matching instance; any other text, including the texts for codes 5 to 7, gives null.
/// </summary>
public static System.Nullable<PositionKeyword> TryFromKeyword(string keyword)
{
if (StringTable.Lookup(678577480).Equals(keyword, System.StringComparison.OrdinalIgnoreCase))
{
return new System.Nullable<PositionKeyword>(Static);
}

if (StringTable.Lookup(678577499).Equals(keyword, System.StringComparison.OrdinalIgnoreCase))
{
return new System.Nullable<PositionKeyword>(Relative);
}

if (StringTable.Lookup(678577492).Equals(keyword, System.StringComparison.OrdinalIgnoreCase))
{
return new System.Nullable<PositionKeyword>(Absolute);
}

if (StringTable.Lookup(678577317).Equals(keyword, System.StringComparison.OrdinalIgnoreCase))
{
return new System.Nullable<PositionKeyword>(Fixed);
}

if (StringTable.Lookup(678577329).Equals(keyword, System.StringComparison.OrdinalIgnoreCase))
{
return new System.Nullable<PositionKeyword>(Sticky);
}

return default(System.Nullable<PositionKeyword>);
}
}

/// <summary>
/// Both methods find the enum member by its ToString name through reflection and return the text of
/// its DescriptionAttribute, or null when the member has no such attribute.
/// </summary>
internal static class PositionExtensions
{
public static string GetDescription(this GalnoRas.HtmlCss.Css.Parsing.Stopper stopper)
{
object[] attributes = typeof(GalnoRas.HtmlCss.Css.Parsing.Stopper).GetMember(stopper.ToString())[0].GetCustomAttributes(typeof(System.ComponentModel.DescriptionAttribute), false);
if (attributes.Length == 0)
{
return null;
}

return ((System.ComponentModel.DescriptionAttribute)attributes[0]).Description;
}

public static string GetDescription(this GalnoRas.HtmlCss.Css.Parsing.ComponentValueType valueType)
{
object[] attributes = typeof(GalnoRas.HtmlCss.Css.Parsing.ComponentValueType).GetMember(valueType.ToString())[0].GetCustomAttributes(typeof(System.ComponentModel.DescriptionAttribute), false);
if (attributes.Length == 0)
{
return null;
}

return ((System.ComponentModel.DescriptionAttribute)attributes[0]).Description;
}
}

/// <summary>
/// Each instance is a ClassRule whose name is one of three generic family texts from the string
/// table and whose value starts empty.
/// </summary>
internal sealed class FontFamilyName : ClassRule
{
private FontFamilyName(string name) : base(name, string.Empty)
{
}

internal static readonly FontFamilyName Serif = new FontFamilyName(StringTable.Lookup(678606730));

internal static readonly FontFamilyName SansSerif = new FontFamilyName(StringTable.Lookup(678606751));

internal static readonly FontFamilyName Monospace = new FontFamilyName(StringTable.Lookup(678606830));

/// <summary>
/// The factories build a fresh instance on a generic family name and set its value through the base
/// class; the as cast gives null if that base call returns something other than a FontFamilyName.
/// </summary>
internal static FontFamilyName FromIndex(int index) => (object)new FontFamilyName(StringTable.Lookup(678606730)).SetIntValue(index) as FontFamilyName;

internal static FontFamilyName FromName(string name) => (object)new FontFamilyName(StringTable.Lookup(678606730)).WithValue(name) as FontFamilyName;

internal static FontFamilyName SansSerifFromName(string name) => (object)new FontFamilyName(StringTable.Lookup(678606751)).WithValue(name) as FontFamilyName;

internal static FontFamilyName MonospaceFromName(string name) => (object)new FontFamilyName(StringTable.Lookup(678606830)).WithValue(name) as FontFamilyName;
}

internal sealed class JpegPageSaver : JpgViewHandlerBase
{
private readonly WebPViewHandler handler;

private WebPViewHandler Handler() => handler;

/// <summary>
/// Encodes the handler's payload image as JPEG into output, using the quality from the inherited
/// options.
/// </summary>
protected internal override void WritePageStream(int pageNumber, System.IO.Stream output)
{
SelneNo.ImageOptions.JpegOptions jpegOptions = new SelneNo.ImageOptions.JpegOptions();
jpegOptions.Quality = (int)options.Quality;
((SelneNo.Image)Handler().Payload()).Save(output, (SelneNo.ImageOptionsBase)jpegOptions);
}
}

/// <summary>
/// In these helpers, position changes happen only when the stream reports CanSeek; non-seekable
/// streams are read from wherever they currently are.
/// </summary>
internal static class StreamExtensions
{
/// <summary>
/// Copies from the source's current position in 81920-byte chunks until Read returns 0; the
/// destination is left positioned after the last write.
/// </summary>
public static void CopyTo(System.IO.Stream source, System.IO.Stream destination)
{
byte[] buffer = new byte[81920];
int read;
while ((read = source.Read(buffer, 0, buffer.Length)) != 0)
{
destination.Write(buffer, 0, read);
}
}

public static void Rewind(System.IO.Stream stream) => stream.Seek(0L, System.IO.SeekOrigin.Begin);

/// <summary>
/// A null stream throws ArgumentNullException; a non-seekable stream is left as it is rather than
/// throwing.
/// </summary>
public static void RewindIfSeekable(System.IO.Stream stream)
{
if (stream == null)
{
throw new System.ArgumentNullException(StringTable.Lookup(678659590));
}

if (stream.CanSeek)
{
Rewind(stream);
}
}

public static void WriteBytes(System.IO.Stream stream, byte[] bytes) => stream.Write(bytes, 0, bytes.Length);

/// <summary>
/// Reads from the start when the stream can seek and falls back to UTF-8 when no encoding is given;
/// the StreamReader is not disposed, so the underlying stream stays open.
/// </summary>
public static string ReadAllText(System.IO.Stream stream, System.Text.Encoding encoding)
{
RewindIfSeekable(stream);
return new System.IO.StreamReader(stream, encoding == null ? System.Text.Encoding.UTF8 : encoding).ReadToEnd();
}

/// <summary>
/// Returns an exactly sized copy of the whole stream, reading from position 0 when seekable; the
/// finally block restores the original position even if a read throws.
/// </summary>
public static byte[] ReadAllBytes(System.IO.Stream stream)
{
long originalPosition = 0L;
if (stream.CanSeek)
{
originalPosition = stream.Position;
stream.Position = 0L;
}

try
{
int total;
byte[] buffer = new byte[4096];
total = 0;
int read;
read = stream.Read(buffer, total, buffer.Length - total);
while (read > 0)
{
total += read;
// When the buffer is full, one byte is probed before growing, so no larger array is allocated at
// end of stream. For a 5000-byte stream: total reaches 4096, the probe returns a byte, the buffer
// doubles to 8192 with that byte at index 4096, total becomes 4097, and later reads bring it to
// 5000.
if (total == buffer.Length)
{
int nextByte;
nextByte = stream.ReadByte();
if (nextByte != -1)
{
byte[] larger = new byte[buffer.Length * 2];
System.Buffer.BlockCopy((System.Array)buffer, 0, (System.Array)larger, 0, buffer.Length);
System.Buffer.SetByte((System.Array)larger, total, (byte)nextByte);
buffer = larger;
total++;
}
}

// After a full buffer whose probe hit end of stream, this asks for 0 bytes, gets 0 and ends the
// loop.
read = stream.Read(buffer, total, buffer.Length - total);
}

byte[] result;
result = buffer;
// Trims to the bytes actually read; a stream of exactly 4096 bytes returns the working buffer
// itself without a copy.
if (buffer.Length != total)
{
result = new byte[total];
System.Buffer.BlockCopy((System.Array)buffer, 0, (System.Array)result, 0, total);
}

return result;
}
finally
{
if (stream.CanSeek)
{
stream.Position = originalPosition;
}
}
}

/// <summary>
/// Builds a fingerprint from the length, formatted with a table format string, followed by middle
/// bytes taken only when the stream can seek; if the length text is 4 characters long, (12 - 4) / 2
/// = 4 bytes are added, each formatted with another table format.
/// </summary>
public static string ComputeShortHash(System.IO.Stream stream)
{
System.Text.StringBuilder builder = new System.Text.StringBuilder();
builder.Append(stream.Length.ToString(StringTable.Lookup(678659603)));
int count;
if (stream.CanSeek)
{
count = (12 - builder.Length) / 2;
foreach (byte value in ReadMiddleBytes(stream, count))
{
builder.Append(string.Format(StringTable.Lookup(678659690), (object)value));
}
}

return builder.ToString();
}

/// <summary>
/// Uses the same scheme as ComputeShortHash, but with a budget of 36 and the plain length text; a
/// length of 1048576 (7 characters) takes (36 - 7) / 2 = 14 middle bytes.
/// </summary>
public static string ComputeHash(System.IO.Stream stream)
{
System.Text.StringBuilder builder = new System.Text.StringBuilder();
builder.Append(stream.Length.ToString());
int count = (36 - builder.Length) / 2;
foreach (byte value in ReadMiddleBytes(stream, count))
{
builder.Append(string.Format(StringTable.Lookup(678659690), (object)value));
}

return builder.ToString();
}

/// <summary>
/// Reads count bytes around the midpoint and then restores the position. Start is the half length
/// rounded up, minus count / 2: for length 101 and count 14, DivRem gives 50 remainder 1, so start
/// is 51 - 7 = 44 and bytes 44 to 57 are read. When the length is not greater than count, reading
/// starts at 0.
/// </summary>
private static byte[] ReadMiddleBytes(System.IO.Stream stream, int count)
{
long start;
byte[] buffer = new byte[count];
long originalPosition = 0L;
byte[] result;
if (stream.CanSeek)
{
start = 0L;
originalPosition = stream.Position;
if (stream.Length > count)
{
long remainder;
start = System.Math.DivRem(stream.Length, 2L, out remainder) + remainder;
start -= count / 2;
}

stream.Position = start;
}

try
{
stream.Read(buffer, 0, count);
result = buffer;
}
finally
{
if (stream.CanSeek)
{
stream.Position = originalPosition;
}
}

return result;
}

public static void CloseStream(System.IO.Stream stream)
{
stream.Close();
stream.Dispose();
}

/// <summary>
/// Copies from the source's current position and rewinds the new stream so the caller reads it from
/// the start; the source is neither rewound nor closed.
/// </summary>
public static System.IO.MemoryStream ToMemoryStream(System.IO.Stream stream)
{
System.IO.MemoryStream memoryStream = new System.IO.MemoryStream();
CopyTo(stream, (System.IO.Stream)memoryStream);
Rewind((System.IO.Stream)memoryStream);
return memoryStream;
}

/// <summary>
/// A null encoding falls back to Encoding.Default, which depends on the runtime and platform rather
/// than always being UTF-8.
/// </summary>
public static void WriteText(string text, System.IO.Stream stream, System.Text.Encoding encoding)
{
if (encoding == null)
{
encoding = System.Text.Encoding.Default;
}

byte[] bytes = encoding.GetBytes(text);
stream.Write(bytes, 0, bytes.Length);
}
}

internal static partial class FileLoader
{
private static readonly System.Collections.Generic.List<DocumentFormat> SupportedFormats = new System.Collections.Generic.List<DocumentFormat>()
{
DocumentFormat.Bmp2(), DocumentFormat.Svg2(), DocumentFormat.Png2(), DocumentFormat.Jpeg2(), DocumentFormat.Gif2(), DocumentFormat.Tiff2(), DocumentFormat.Pdf2(), DocumentFormat.Xps2(), DocumentFormat.Djvu2()
};

/// <summary>
/// Checks that the path is not blank and that the file exists, then opens it and passes the stream,
/// file name and extension-based format to LoadFromStream. The stream is disposed when loading
/// throws or returns null; on success it is left open and not disposed here.
/// </summary>
internal static ImageReference LoadFile(string path)
{
if (TextFlow.IsBlank(path))
{
throw new System.ArgumentException(string.Format(StringTable.Lookup(678475355), (object)StringTable.Lookup(678651636)), StringTable.Lookup(678651615));
}

if (!System.IO.File.Exists(path))
{
throw new System.IO.FileNotFoundException(StringTable.Lookup(678651604), path);
}

System.IO.FileInfo fileInfo = new System.IO.FileInfo(path);
System.IO.FileStream fileStream = fileInfo.OpenRead();
ImageReference image;
try
{
image = LoadFromStream((System.IO.Stream)fileStream, fileInfo.Name, DocumentFormat.FromExtension(fileInfo.Name), false);
}
catch
{
fileStream.Dispose();
throw;
}
if (image == null)
{
fileStream.Dispose();
}

return image;
}

/// <summary>
/// Returns null without throwing unless the first five characters of the trimmed text match a fixed
/// prefix, compared case-insensitively. The format keyword is the text between that prefix and a
/// second marker, and the payload is the text after a third marker, found by a backward search.
/// </summary>
internal static ImageReference LoadFromUri(string uri, string name, bool flag)
{
if (TextFlow.IsBlank(uri))
{
throw new System.ArgumentException(string.Format(StringTable.Lookup(678475355), (object)StringTable.Lookup(678650069)), StringTable.Lookup(678651402));
}

if (name == null)
{
throw new System.ArgumentNullException(StringTable.Lookup(678651399));
}

if (TextFlow.IsBlank(name))
{
throw new System.ArgumentException(string.Format(StringTable.Lookup(678475355), (object)StringTable.Lookup(678445290)), StringTable.Lookup(678651420));
}

string trimmed = uri.Trim();
if (!StringSlice.CreateSpan(trimmed, 0, 5).Substring().Equals(StringTable.Lookup(678475617), System.StringComparison.OrdinalIgnoreCase))
{
return null;
}

StringSlice formatSlice = TextFlow.FindBetween(trimmed, StringTable.Lookup(678475617), StringTable.Lookup(678475614), 0, 0, false, TextFlow.Direction.Forward, System.StringComparison.OrdinalIgnoreCase);
if (formatSlice == (StringSlice)null)
{
return null;
}

string payload = TextFlow.GetAfter(trimmed, StringTable.Lookup(678540387), false, TextFlow.Direction.Backward, System.StringComparison.OrdinalIgnoreCase);
DocumentFormat format = DocumentFormat.Unknown2();
// A slice of length 0 or 1 leaves the format as Unknown2; only longer slices are mapped through
// FromKeyword.
if (formatSlice.GetLength() > 1)
{
format = DocumentFormat.FromKeyword(formatSlice.Substring());
}

return LoadFromText(payload, name, format, flag);
}

/// <summary>
/// After the same argument checks, writes the text into a new MemoryStream through
/// DataUriHelper.WriteBase64 and loads from that stream; as in LoadFile, the buffer is disposed
/// only when loading gives null.
/// </summary>
internal static ImageReference LoadFromText(string text, string name, DocumentFormat format, bool flag)
{
if (TextFlow.IsBlank(text))
{
throw new System.ArgumentException(string.Format(StringTable.Lookup(678475355), (object)StringTable.Lookup(678650069)), StringTable.Lookup(678651497));
}

if (name == null)
{
throw new System.ArgumentNullException(StringTable.Lookup(678651494));
}

if (TextFlow.IsBlank(name))
{
throw new System.ArgumentException(string.Format(StringTable.Lookup(678475355), (object)StringTable.Lookup(678445290)), StringTable.Lookup(678651507));
}

System.IO.MemoryStream buffer = new System.IO.MemoryStream();
DataUriHelper.WriteBase64(text, (System.IO.Stream)buffer, true);
ImageReference image = LoadFromStream((System.IO.Stream)buffer, name, format, flag);
if (image == null)
{
buffer.Dispose();
}

return image;
}
}

/// <summary>
/// Runs the formatters in enumeration order with the same code, feeding each one's output to the
/// next; with no formatters the text comes back unchanged. The sequence is enumerated again on
/// every call, so a lazy source is re-evaluated each time.
/// </summary>
internal sealed class StringTransformChain : IMessageFormatter
{
private readonly System.Collections.Generic.IEnumerable<IMessageFormatter> formatters;

public StringTransformChain(System.Collections.Generic.IEnumerable<IMessageFormatter> formatters) => this.formatters = formatters;

public string Format(int code, string text)
{
foreach (IMessageFormatter formatter in formatters)
{
text = formatter.Format(code, text);
}

return text;
}
}

internal sealed class HtmlFixedPageSaver : HtmlViewerBase
{
private readonly WordDocumentLoader loader;

private WordDocumentLoader Loader() => loader;

/// <summary>
/// Saves the loader's whole document as fixed-layout HTML, with the page selection carried in the
/// options built for this page.
/// </summary>
protected internal override void WritePageStream(int pageNumber, System.IO.Stream output)
{
ZenbeMex.Saving.HtmlFixedSaveOptions saveOptions = CreateSaveOptions(pageNumber);
Loader().Payload().Save(output, (ZenbeMex.Saving.SaveOptions)saveOptions);
}

/// <summary>
/// Embeds fonts, CSS, images and SVG in the output, renders metafiles as bitmaps and hides the page
/// border; whether the target machine's fonts are used comes from HtmlOptions.ExcludeFonts.
/// </summary>
private ZenbeMex.Saving.HtmlFixedSaveOptions CreateSaveOptions(int pageNumber)
{
ZenbeMex.Saving.HtmlFixedSaveOptions saveOptions = new ZenbeMex.Saving.HtmlFixedSaveOptions();
saveOptions.ShowPageBorder = false;
saveOptions.UseTargetMachineFonts = HtmlOptions.ExcludeFonts;
saveOptions.ExportEmbeddedFonts = true;
saveOptions.ExportEmbeddedCss = true;
saveOptions.ExportEmbeddedImages = true;
saveOptions.ExportEmbeddedSvg = true;
((ZenbeMex.Saving.FixedPageSaveOptions)saveOptions).MetafileRenderingOptions.RenderingMode = ZenbeMex.Saving.MetafileRenderingMode.Bitmap;
// pageNumber is 1-based while PageSet takes zero-based indexes, so page 3 becomes index 2; in
// single-page mode the range 0 to PageCount - 1 selects every page, whatever pageNumber is.
if (!HtmlOptions.RenderToSinglePage())
{
((ZenbeMex.Saving.FixedPageSaveOptions)saveOptions).PageSet = new ZenbeMex.Saving.PageSet(pageNumber - 1);
}
else
{
((ZenbeMex.Saving.FixedPageSaveOptions)saveOptions).PageSet = new ZenbeMex.Saving.PageSet(new ZenbeMex.Saving.PageRange[] { new ZenbeMex.Saving.PageRange(0, Loader().Payload().PageCount - 1) });
}

// The CSS class prefix is derived from the page number through GetString, and saving progress goes
// to a callback created by the loader.
saveOptions.CssClassNamesPrefix = GetString(pageNumber);
((ZenbeMex.Saving.SaveOptions)saveOptions).ProgressCallback = Loader().CreateSavingCallback();
return saveOptions;
}
}

internal sealed class DirectoryService : DirectoryProvider
{
public DirectoryService()
{
}

/// <summary>
/// Both members pass straight to System.IO.Directory; CreateDirectory also succeeds and returns the
/// info when the directory already exists.
/// </summary>
public override System.IO.DirectoryInfo CreateDirectory(string path) => System.IO.Directory.CreateDirectory(path);

public override bool DirectoryExists(string path) => System.IO.Directory.Exists(path);
}

internal static class ArgumentHelper
{
/// <summary>
/// Invokes, through ResourceHost's host, a member named by a string-table entry on the resource
/// stream, with value as the only argument, and unboxes the result as int; a result that is not a
/// boxed int throws InvalidCastException.
/// </summary>
internal static int GetLength(string value)
{
object[] arguments = new object[1];
arguments[0] = value;
return (int)ResourceHost.GetHost().Invoke(ResourceHost.GetResourceStream(), StringTable.Lookup(678594253), arguments);
}
}

/// <summary>
/// Packs three settings into one 16-bit flags field: bit 15 holds important, bit 14 holds
/// inherited, and the low byte holds the value kind.
/// </summary>
internal struct CssProperty : System.IEquatable<CssProperty>
{
private readonly string name;
private readonly ushort flags;

/// <summary>
/// A null, empty or whitespace name throws ArgumentException. The kind is cast to byte before
/// packing, so only its low eight bits are kept; for example, Left sets bit 15 plus its kind bits,
/// and Display sets bit 14 plus the combined Numeric | Simple bits.
/// </summary>
public CssProperty(string name, bool isImportant, ValueKind2 kind, bool isInherited)
{
if (string.IsNullOrWhiteSpace(name))
{
throw new System.ArgumentException(StringTable.Lookup(678566865));
}

this.name = name;
flags = (ushort)((isImportant != false ? 1 : 0) << 15 | (isInherited != false ? 1 : 0) << 14 | (byte)kind);
}

public static readonly CssProperty Width = new CssProperty(StringTable.Lookup(678574718), false, ValueKind2.Numeric, false);

public static readonly CssProperty Height = new CssProperty(StringTable.Lookup(678574118), false, ValueKind2.Length, false);

public static readonly CssProperty Color = new CssProperty(StringTable.Lookup(678574438), false, ValueKind2.Simple, false);

public static readonly CssProperty Margin = new CssProperty(StringTable.Lookup(678575438), false, ValueKind2.Simple, false);

public static readonly CssProperty Top = new CssProperty(StringTable.Lookup(678566662), false, ValueKind2.Simple, false);

public static readonly CssProperty Right = new CssProperty(StringTable.Lookup(678566677), false, ValueKind2.Simple, false);

public static readonly CssProperty Bottom = new CssProperty(StringTable.Lookup(678566776), false, ValueKind2.Simple, false);

public static readonly CssProperty Left = new CssProperty(StringTable.Lookup(678575259), true, ValueKind2.Simple, false);

public static readonly CssProperty Display = new CssProperty(StringTable.Lookup(678569136), false, ValueKind2.Numeric | ValueKind2.Simple, true);

public static readonly CssProperty Float = new CssProperty(StringTable.Lookup(678502771), true, ValueKind2.Compound, false);

public static readonly CssProperty Clear = new CssProperty(StringTable.Lookup(678575820), false, ValueKind2.Simple, false);

public static readonly CssProperty Overflow = new CssProperty(StringTable.Lookup(678575827), false, ValueKind2.Simple, false);

public static readonly CssProperty Visibility = new CssProperty(StringTable.Lookup(678575423), false, ValueKind2.Simple, true);

public static readonly CssProperty Padding = new CssProperty(StringTable.Lookup(678540655), true, ValueKind2.Simple, false);

public static readonly CssProperty BorderStyle = new CssProperty(StringTable.Lookup(678575709), true, ValueKind2.Compound, false);

public static readonly CssProperty BorderColor = new CssProperty(StringTable.Lookup(678540632), true, ValueKind2.Compound, false);

public static readonly CssProperty BorderWidth = new CssProperty(StringTable.Lookup(678474344), true, ValueKind2.Compound, false);

public static readonly CssProperty BorderRadius = new CssProperty(StringTable.Lookup(678540619), true, ValueKind2.Compound, false);

public static readonly CssProperty FontWeight = new CssProperty(StringTable.Lookup(678575907), true, ValueKind2.Simple, false);

public static readonly CssProperty FontSize = new CssProperty(StringTable.Lookup(678575154), false, ValueKind2.Numeric, false);

public static readonly CssProperty FontStyle = new CssProperty(StringTable.Lookup(678575226), false, ValueKind2.Simple, false);

public static readonly CssProperty LineHeight = new CssProperty(StringTable.Lookup(678575175), false, ValueKind2.Compound, false);

public static readonly CssProperty TextAlign = new CssProperty(StringTable.Lookup(678575854), false, ValueKind2.Numeric, false);

public static readonly CssProperty Position = new CssProperty(StringTable.Lookup(678566722), false, ValueKind2.Numeric, false);

public static readonly CssProperty ZIndex = new CssProperty(StringTable.Lookup(678566748), false, ValueKind2.Numeric, true);

public string GetName() => name;

/// <summary>
/// Shifting the 16-bit value right by 15 leaves only bit 15, so this is true exactly when important
/// was set.
/// </summary>
public bool IsImportant() => flags >> 15 == 1;

/// <summary>
/// The byte cast drops the important and inherited bits and returns the kind as stored.
/// </summary>
public ValueKind2 GetKind() => (ValueKind2)(byte)flags;

public bool IsInherited() => (flags >> 14 & 1) == 1;

/// <summary>
/// Both the flags and the name must match, with names compared ordinally and ignoring case; the
/// same name with a different importance, inheritance or kind is not equal.
/// </summary>
public bool Equals(CssProperty other) => flags == other.flags && string.Equals(name, other.name, System.StringComparison.OrdinalIgnoreCase);

public static bool operator==(CssProperty left, CssProperty right) => left.Equals(right);

public static bool operator!=(CssProperty left, CssProperty right) => !left.Equals(right);

public override bool Equals(object obj)
{
if (Validation.IsNull(obj) || !(obj is CssProperty))
{
return false;
}

return Equals((CssProperty)obj);
}

/// <summary>
/// Hashes the name with the same case-insensitive comparer that Equals uses, so equal values always
/// hash alike.
/// </summary>
public override int GetHashCode() => flags.GetHashCode() ^ System.StringComparer.OrdinalIgnoreCase.GetHashCode(name);
}

[Placeholder]
internal struct FieldRef
{
public readonly int Value;

public FieldRef(int value) => Value = value;
}

/// <summary>
/// The name serves as both the signature and the string form; the owner is always
/// CssNumber.Default, and each equality check creates a new NodeComparer.
/// </summary>
internal sealed class NamedToken : ISignable, IOwned, System.IEquatable<IOwned>
{
private readonly string name;

public NamedToken(string name) => this.name = name;

public string GetSignature() => name;

public override string ToString() => name;

public CssNumber GetOwner() => CssNumber.Default;

public bool Equals(IOwned other) => new NodeComparer().Equals(this, other);
}

/// <summary>
/// Holds either four explicit Measure sides with keyword 0, or one of the shared Uniform, Pair and
/// Box instances, whose keyword codes 1 to 3 are what IsCssWideKeyword reports.
/// </summary>
internal sealed class Padding : ITextNode, ITextSerializer, System.IEquatable<ITextNode>, System.IEquatable<Padding>
{
public const string Name = "padding";
private readonly byte keyword;
private Measure top;
private Measure right;
private Measure bottom;
private Measure left;

private Padding()
{
keyword = 0;
top = Measure.Zero;
right = Measure.Zero;
bottom = Measure.Zero;
left = Measure.Zero;
}

/// <summary>
/// Sets only the keyword; the four sides keep their field defaults.
/// </summary>
private Padding(byte keyword) => this.keyword = keyword;

public Padding(Measure top, Measure right, Measure bottom, Measure left)
{
keyword = 0;
this.top = top;
this.right = right;
this.bottom = bottom;
this.left = left;
}

/// <summary>
/// Throws ArgumentException if any side holds a CSS-wide keyword, since only plain measures are
/// stored; otherwise each side's payload is unwrapped.
/// </summary>
public Padding(PaddingTopValue top, PaddingRight right, PaddingBottomValue bottom, PaddingLeftValue left)
{
keyword = 0;
if (((DiscriminatedValue)top).IsCssWideKeyword() || ((DiscriminatedValue)right).IsCssWideKeyword() || ((DiscriminatedValue)left).IsCssWideKeyword() || ((DiscriminatedValue)bottom).IsCssWideKeyword())
{
throw new System.ArgumentException(StringTable.Lookup(678583884));
}

this.top = top.GetPayload();
this.right = right.GetPayload();
this.bottom = bottom.GetPayload();
this.left = left.GetPayload();
}

public static readonly Padding Zero = new Padding();

public static readonly Padding Uniform = new Padding((byte)1);

public static readonly Padding Pair = new Padding((byte)2);

public static readonly Padding Box = new Padding((byte)3);

public string CssName() => StringTable.Lookup(678575553);

public bool HasContent() => false;

public ValueKind2 Kind() => ValueKind2.Numeric;

/// <summary>
/// Requires keyword 0 and all four sides equal to Measure.Zero, so the keyword instances are never
/// the default.
/// </summary>
public bool IsDefault() => keyword == 0 && top == Measure.Zero && right == Measure.Zero && bottom == Measure.Zero && left == Measure.Zero;

public bool IsCssWideKeyword() => keyword >= 1 && !(keyword > 3);

/// <summary>
/// Each getter wraps the stored Measure in that side's value type; each setter throws
/// ArgumentException for a CSS-wide keyword and stores the payload otherwise.
/// </summary>
public PaddingTopValue Top() => PaddingTopValue.FromValue(top);

public void Top(PaddingTopValue value)
{
if (((DiscriminatedValue)value).IsCssWideKeyword())
{
throw new System.ArgumentException(string.Format(StringTable.Lookup(678590122), (object)StringTable.Lookup(678555459)), StringTable.Lookup(678583692));
}

top = value.GetPayload();
}

public PaddingRight Right() => PaddingRight.FromBox(right);

public void Right(PaddingRight value)
{
if (((DiscriminatedValue)value).IsCssWideKeyword())
{
throw new System.ArgumentException(string.Format(StringTable.Lookup(678590122), (object)StringTable.Lookup(678555473)), StringTable.Lookup(678583705));
}

right = value.GetPayload();
}

public PaddingBottomValue Bottom() => PaddingBottomValue.FromRaw(bottom);

public void Bottom(PaddingBottomValue value)
{
if (((DiscriminatedValue)value).IsCssWideKeyword())
{
throw new System.ArgumentException(string.Format(StringTable.Lookup(678590122), (object)StringTable.Lookup(678555301)), StringTable.Lookup(678583702));
}

bottom = value.GetPayload();
}

public PaddingLeftValue Left() => PaddingLeftValue.FromEnumValue(left);

public void Left(PaddingLeftValue value)
{
if (((DiscriminatedValue)value).IsCssWideKeyword())
{
throw new System.ArgumentException(string.Format(StringTable.Lookup(678590122), (object)StringTable.Lookup(678555272)), StringTable.Lookup(678583779));
}

left = value.GetPayload();
}

/// <summary>
/// True for the default, or when Validation.AllEqual finds all four sides the same; this decides
/// whether ValueText uses the one-value form.
/// </summary>
public bool IsEmpty()
{
if (IsDefault())
{
return true;
}

return Validation.AllEqual<Measure>(new Measure[] { top, right, bottom, left });
}

/// <summary>
/// Four equal sides give only the top value's text; sides of 1, 2, 1, 2 give all four values
/// through a table format, in top, right, bottom, left order.
/// </summary>
public string ValueText()
{
if (IsEmpty())
{
return top.GetValue().ToString();
}

return string.Format(StringTable.Lookup(678486634), new object[] { top.GetValue().ToString(), right.GetValue().ToString(), bottom.GetValue().ToString(), left.GetValue().ToString() });
}

public string Serialize(LayoutState state) => MarkupWriter.RenderTag(StringTable.Lookup(678575553), ValueText(), state);

public void Serialize(LayoutState state, System.IO.TextWriter writer) => MarkupWriter.WriteTag(StringTable.Lookup(678575553), ValueText(), state, writer);

/// <summary>
/// Reference equality (including both null) gives true, and a single null gives false; otherwise
/// the keyword and all four sides must match.
/// </summary>
private static bool AreEqual(Padding first, Padding second)
{
if ((object)first == (object)second)
{
return true;
}

if ((object)second == null)
{
return false;
}

if ((object)first == null)
{
return false;
}

return first.keyword == second.keyword && first.top == second.top && first.right == second.right && first.bottom == second.bottom && first.left == second.left;
}

public bool Equals(Padding other) => AreEqual(this, other);

/// <summary>
/// Routes through the object override, so a node that is not a Padding is never equal.
/// </summary>
bool System.IEquatable<ITextNode>.Equals(ITextNode other) => ((object)this).Equals((object)other);

public override bool Equals(object obj)
{
if (obj == null)
{
return false;
}

return obj is Padding && AreEqual(this, (Padding)obj);
}

public static bool operator==(Padding left, Padding right) => AreEqual(left, right);

public static bool operator!=(Padding left, Padding right) => !AreEqual(left, right);

/// <summary>
/// Both factories put the same measure on all four sides; FromSingle first converts the CssLength2
/// with Measure.Create.
/// </summary>
public static Padding FromSingle(CssLength2 length)
{
Measure measure = Measure.Create(length);
return new Padding(measure, measure, measure, measure);
}

public static Padding FromLength(Measure measure) => new Padding(measure, measure, measure, measure);
}

internal sealed class PngPageRenderer2 : HtmlViewPageBase
{
private readonly DjvuImageHandler handler;

private DjvuImageHandler Handler() => handler;

protected override GalnoRas.Viewer.FileType OutputFileType() => GalnoRas.Viewer.FileType.PNG;

/// <summary>
/// Orientation is taken from the handler for the same 1-based page number.
/// </summary>
protected override PageOrientation GetPageOrientation(int pageNumber) => Handler().GetOrientation(pageNumber);

/// <summary>
/// Pages is zero-based while pageNumber is 1-based, so page 1 saves Pages[0]; each page is encoded
/// with default PngOptions.
/// </summary>
protected override void RenderPage(int pageNumber, System.IO.Stream output) => ((SelneNo.RasterCachedMultipageImage)Handler().Payload()).Pages[pageNumber - 1].Save(output, (SelneNo.ImageOptionsBase)new SelneNo.ImageOptions.PngOptions());
}

internal static class CssSelectorHelper
{
/// <summary>
/// A blank replacement throws ArgumentException, and a blank selector returns replacement on its
/// own.
/// </summary>
internal static string Qualify(string selector, string replacement)
{
if (string.IsNullOrWhiteSpace(replacement))
{
throw new System.ArgumentException(string.Format(StringTable.Lookup(678475355), (object)StringTable.Lookup(678655159)), StringTable.Lookup(678655210));
}

if (string.IsNullOrWhiteSpace(selector))
{
return replacement;
}

// The selector is tokenized and parsed into elements; unless they are all of one kind
// (DistinctKindCount equal to 1), the replacement is simply appended to the elements' text.
ElementList elements = PlaceholderParsing.Parse(SelectorTokenizer.Tokenize(selector));
if (elements.DistinctKindCount() != 1)
{
return elements.ToString() + replacement;
}

// In the single-kind case, every IndexedValue element is swapped for replacement and every other
// element adds its key; ReturnBuilder hands the pooled builder back and gives the built string.
System.Text.StringBuilder builder = StringBuilderPool.RentBuilder();
for (int i = 0; i < elements.Count; i++)
{
ResourceNodeBase element = elements[i];
if ((object)element is IndexedValue)
{
builder.Append(replacement);
}
else
{
builder.Append(element.GetKey());
}
}

return StringBuilderPool.ReturnBuilder(builder);
}
}

internal sealed class SvgPageRenderer : ImageViewBase<SelneNo.FileFormats.Svg.SvgImage>
{
public SvgPageRenderer(GalnoRas.Viewer.Logging.ILogger logger) : base(logger)
{
}

/// <summary>
/// Applies the options' default font only when one is given, then loads the source wrapped in a
/// ForwardingStream; the as cast gives null if the loader returns something other than an SvgImage.
/// </summary>
protected override SelneNo.FileFormats.Svg.SvgImage CreateImage(GalnoRas.Viewer.Options.BaseViewOptions viewOptions)
{
if (!string.IsNullOrEmpty(viewOptions.DefaultFontName))
{
// FontSettings.DefaultFontName is static, so this setting stays in effect for every later
// SelneNo render in the process.
SelneNo.FontSettings.DefaultFontName = viewOptions.DefaultFontName;
}

return (object)ImageLoader3.Load((System.IO.Stream)new ForwardingStream(SourceStream()), ResourceLoader.ReadFlagOne(), ContentTypeInfo.GetInstance().GetCopyrightNotice()) as SelneNo.FileFormats.Svg.SvgImage;
}
}

internal sealed class PdfPageSaver : PdfViewRenderer
{
private readonly PdfViewHandler handler;

private PdfViewHandler Handler() => handler;

protected internal override void RenderPages(int[] pageNumbers, System.IO.Stream output)
{
// When the handler's HasSequentialPages check passes, the whole active document is saved as it is,
// with no page copying.
if (Handler().HasSequentialPages(pageNumbers))
{
LoadDocument().Save(output, (DraneZo.SaveOptions)CreateSaveOptions());
return;
}

DraneZo.Document source = LoadDocument();
// Only the new target document is disposed by the using block; the source is the handler's active
// document and stays open.
using (DraneZo.Document target = PdfViewHandler.CreateBlankDocument())
{
// Pages are copied in the order given, with duplicates included. DraneZo numbers pages from 1,
// so no adjustment is needed.
foreach (int pageNumber in pageNumbers)
{
target.Pages.Add(source.Pages[pageNumber]);
}
target.Save(output, (DraneZo.SaveOptions)CreateSaveOptions());
}
}

/// <summary>
/// Returns the handler's active document after decrypting it in place if it is encrypted, so later
/// users of that document see the decrypted state.
/// </summary>
private DraneZo.Document LoadDocument()
{
DraneZo.Document document = Handler().GetActiveDocument();
DecryptIfNeeded(document);
return document;
}

/// <summary>
/// DefaultFontName is set only when a font is named and PdfViewHandler reports it as installed;
/// otherwise the library's own default applies.
/// </summary>
private DraneZo.PdfSaveOptions CreateSaveOptions()
{
DraneZo.PdfSaveOptions saveOptions = new DraneZo.PdfSaveOptions();
if (!string.IsNullOrEmpty(pdfOptions.DefaultFontName) && PdfViewHandler.IsFontInstalled(pdfOptions.DefaultFontName))
{
saveOptions.DefaultFontName = pdfOptions.DefaultFontName;
}

return saveOptions;
}

private void DecryptIfNeeded(DraneZo.Document document)
{
if (document.IsEncrypted)
{
document.Decrypt();
}
}
}

/// <summary>
/// A mutable holder of getter and setter pairs with no logic; Average is not derived from Count and
/// Total, so setting one field leaves the others unchanged.
/// </summary>
internal sealed class MetricsRecord
{
private long count;
private long total;
private decimal average;
private string label;
private string unit;
private string source;
private bool enabled;

public MetricsRecord()
{
}

public long Count() => count;

public void Count(long value) => count = value;

public long Total() => total;

public void Total(long value) => total = value;

public decimal Average() => average;

public void Average(decimal value) => average = value;

public string Label() => label;

public void Label(string value) => label = value;

public string Unit() => unit;

public void Unit(string value) => unit = value;

public string Source() => source;

public void Source(string value) => source = value;

public bool Enabled() => enabled;

public void Enabled(bool value) => enabled = value;
}
