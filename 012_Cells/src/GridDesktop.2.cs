/*
 * Gathers independent internal helpers. An HTTP client turns a method, parts, headers and a body
 * into a WebRequest, lets every authenticator see the buffered request body and the buffered
 * response, and converts the response to the type the caller asks for. A buffer factory checks a
 * candidate byte buffer with a write, read and clear round trip and falls back to an in-memory
 * buffer. Other types guard a lazily created random generator with a lock, describe a text
 * encoding with value equality, convert between a total and a one-sixteenth scale, and set flag
 * bits in a two-byte record payload.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

/// <summary>
/// Builds and sends web requests. The authenticator list is kept by reference, and each
/// authenticator is called once while a request is built and once while its response is read.
/// </summary>
internal sealed class HttpRequestClient
{
    private readonly List<Authenticator> authenticators;
    /// <summary>
    /// Fallback headers. CreateRequest adds one only when the caller's headers have no entry with
    /// the same key, so caller values win.
    /// </summary>
    private readonly Dictionary<string, string> defaultHeaders = new Dictionary<string, string>();

    public HttpRequestClient(List<Authenticator> authenticators)
    {
        this.authenticators = authenticators;
    }

    /// <summary>
    /// Encodes as UTF-8 with no byte order mark, because Encoding.UTF8.GetBytes never emits a
    /// preamble, and writes at the stream's current position.
    /// </summary>
    private static void WriteText(Stream stream, string text)
    {
        byte[] bytes = Encoding.UTF8.GetBytes(text);
        stream.Write(bytes, 0, bytes.Length);
    }

    /// <summary>
    /// With two or more parts, each part is framed using the boundary and a footer closes the body.
    /// With one part, the value is written bare and the boundary is ignored. With no parts, the
    /// result is an empty array.
    /// </summary>
    private static byte[] BuildBody(Dictionary<string, object> parts, string boundary)
    {
        Stream stream = new MemoryStream();
        if (parts.Count > 1)
        {
            // The separator goes only between parts, so three parts get two separators and none
            // comes before the first.
            bool needsSeparator = false;
            foreach (KeyValuePair<string, object> part in parts)
            {
                if (needsSeparator)
                {
                    WriteText(stream, StringPool.Lookup(-187751704));
                }
                needsSeparator = true;
                // A file part gets a header built from the boundary, the key and the file name,
                // followed by its raw bytes without serialization.
                if (part.Value is FilePart)
                {
                    FilePart file = (FilePart)part.Value;
                    string fileHeader = string.Format(StringPool.Lookup(-188221296), boundary, part.Key, file.GetFileName());
                    WriteText(stream, fileHeader);
                    byte[] content = file.GetContent();
                    stream.Write(content, 0, content.Length);
                    continue;
                }
                // Every other value, strings included, goes through ValueSerializer before it is
                // formatted with the boundary and key.
                string value = ValueSerializer.Serialize(part.Value);
                string fieldText = string.Format(StringPool.Lookup(-188220623), boundary, part.Key, value);
                WriteText(stream, fieldText);
            }
            string footer = StringPool.Lookup(-188220426) + boundary + StringPool.Lookup(-188220421);
            WriteText(stream, footer);
        }
        else
        {
            // In a single-part body, file content and byte arrays are copied unchanged and a
            // string is written as its UTF-8 text. Only other objects are serialized.
            foreach (KeyValuePair<string, object> part in parts)
            {
                if (part.Value is FilePart)
                {
                    FilePart file = (FilePart)part.Value;
                    byte[] content = file.GetContent();
                    stream.Write(content, 0, content.Length);
                }
                else if (part.Value is byte[])
                {
                    byte[] raw = (byte[])part.Value;
                    stream.Write(raw, 0, raw.Length);
                }
                else
                {
                    string text;
                    if (part.Value is string)
                    {
                        text = (string)part.Value;
                    }
                    else
                    {
                        text = ValueSerializer.Serialize(part.Value);
                    }
                    WriteText(stream, text);
                }
            }
        }
        // Rewinds and copies the whole stream out. MemoryStream.Read returns all remaining bytes
        // up to the count in one call.
        stream.Position = 0L;
        byte[] result = new byte[stream.Length];
        stream.Read(result, 0, result.Length);
        stream.Close();
        return result;
    }

    /// <summary>
    /// Works in a fixed order: content type and payload from the parts, caller headers, default
    /// headers, the method check with body buffering, authenticator hooks, and finally the write to
    /// the request stream. The returned request has not yet been sent.
    /// </summary>
    private WebRequest CreateRequest(string url, string method, Dictionary<string, object> parts, Dictionary<string, string> headers, string body, string contentType)
    {
        WebRequest request = WebRequest.Create(url);
        request.Method = method;
        ((HttpWebRequest)request).UserAgent = ModeState.BuildTitle();
        byte[] payload = null;
        // Two or more parts get a new boundary and a content type ending with it. Exactly one part
        // gets a fixed pooled type. No parts means the contentType argument is used.
        if (parts.Count > 0)
        {
            if (parts.Count > 1)
            {
                // A new GUID for each request gives each framed body its own boundary.
                string boundary = Guid.NewGuid().ToString(StringPool.Lookup(-187799626));
                request.ContentType = StringPool.Lookup(-188220468) + boundary;
                payload = BuildBody(parts, boundary);
            }
            else
            {
                request.ContentType = StringPool.Lookup(-188220501);
                payload = BuildBody(parts, string.Empty);
            }
            // ContentLength covers the built payload here and is extended below when a string body
            // is written after it.
            request.ContentLength = payload.Length;
        }
        else
        {
            request.ContentType = contentType;
        }
        foreach (KeyValuePair<string, string> header in headers)
        {
            request.Headers.Add(header.Key, header.Value);
        }
        foreach (KeyValuePair<string, string> header in defaultHeaders)
        {
            if (!headers.ContainsKey(header.Key))
            {
                request.Headers.Add(header.Key, header.Value);
            }
        }
        MemoryStream buffer = null;
        try
        {
            // One pooled method name skips buffering and leaves buffer null, so no body is written
            // even if parts or a body were given. Three other names buffer the payload followed by
            // the body. Any other method throws a ServiceException before any authenticator runs.
            if (method != StringPool.Lookup(-188226097))
            {
                if (method == StringPool.Lookup(-188220531) || method == StringPool.Lookup(-188220522) || method == StringPool.Lookup(-188220520))
                {
                    buffer = new MemoryStream();
                    if (payload != null)
                    {
                        buffer.Write(payload, 0, payload.Length);
                    }
                    if (body != null)
                    {
                        // The body text goes after the payload bytes in the same buffer. The
                        // writer is flushed but not disposed, because disposing a StreamWriter
                        // would also close the buffer.
                        StreamWriter writer = new StreamWriter(buffer);
                        writer.Write(body);
                        writer.Flush();
                        request.ContentLength = buffer.Length;
                    }
                }
                else
                {
                    throw new ServiceException(StringPool.Lookup(-188220817) + method, ErrorCatalog.InternalServerError);
                }
            }
            // Authenticators run after the headers are set and before the request stream is
            // opened. They receive the buffered body, or null for the unbuffered method.
            authenticators.ForEach(authenticator => authenticator.CaptureRequestMethod(request, buffer));
            if (buffer != null)
            {
                using (Stream requestStream = request.GetRequestStream())
                {
                    StreamCopy.CopyStream(buffer, requestStream, 81920);
                }
            }
        }
        finally
        {
            // Releases the buffer whether or not writing succeeded.
            if (buffer != null)
            {
                buffer.Dispose();
            }
        }
        return request;
    }

    /// <summary>
    /// Reads the whole response body into memory before any authenticator sees it, so every
    /// validator gets the same content. With T as HttpWebResponse the open response is returned.
    /// With Stream the buffered body is returned and the caller owns it. With string the body is
    /// decoded as UTF-8. Any other class is produced by StringBinder.Deserialize, and the as-cast
    /// yields null for a mismatched type.
    /// </summary>
    private T GetResponse<T>(WebRequest request) where T : class
    {
        HttpWebResponse response = Send(request) as HttpWebResponse;
        MemoryStream content = new MemoryStream();
        Stream responseStream = response.GetResponseStream();
        if (responseStream != null)
        {
            StreamCopy.CopyStream(responseStream, content, 81920);
        }
        try
        {
            authenticators.ForEach(authenticator => authenticator.ValidateResponse(response, content));
            // Rewinding after validation puts a returned Stream back at byte zero, whatever
            // position the validators left it at.
            content.Position = 0L;
            if (typeof(T) == typeof(HttpWebResponse))
            {
                return (object)response as T;
            }
            if (typeof(T) == typeof(Stream))
            {
                return (object)content as T;
            }
            string text = Encoding.UTF8.GetString(content.ToArray());
            if (typeof(T) == typeof(string))
            {
                return (object)text as T;
            }
            return StringBinder.Deserialize(text, typeof(T)) as T;
        }
        catch (Exception)
        {
            // If a validator or the conversion throws, the buffered body is released before the
            // exception propagates.
            content.Dispose();
            throw;
        }
        finally
        {
            // Only the HttpWebResponse case leaves the response open, because the caller receives
            // the response itself and must close it.
            if (typeof(T) != typeof(HttpWebResponse))
            {
                response.Close();
            }
        }
    }

    /// <summary>
    /// GetResponse throws WebException on error status codes. Returning the attached response lets
    /// those responses reach the validators like any other. Failures with no response, such as a
    /// failed connection, still propagate.
    /// </summary>
    private WebResponse Send(WebRequest request)
    {
        try
        {
            return request.GetResponse();
        }
        catch (WebException ex)
        {
            if (ex.Response != null)
            {
                return ex.Response;
            }
            throw;
        }
    }
}

/// <summary>
/// Prefers an ExpCandidate that passes a round-trip check and otherwise uses a MemoryBuffer.
/// Callers therefore get a buffer even when the candidate cannot be built or fails the check.
/// </summary>
internal static class ProbeFactory
{
    public static IByteBuffer GetBuffer()
    {
        IByteBuffer buffer = TryCreate();
        if (buffer == null)
        {
            buffer = new MemoryBuffer();
        }
        return buffer;
    }

    /// <summary>
    /// Returns null instead of throwing when the check fails or a non-critical exception occurs.
    /// Any candidate that was built is disposed first.
    /// </summary>
    private static IByteBuffer TryCreate()
    {
        ExpCandidate candidate = null;
        try
        {
            candidate = new ExpCandidate();
            if (Verify(candidate))
            {
                return candidate;
            }
            candidate.Dispose();
            return null;
        }
        catch (Exception ex) when (!IsCritical(ex))
        {
            candidate?.Dispose();
            return null;
        }
    }

    /// <summary>
    /// Thread abort and interrupt are left out of the catch filter, so those signals are not turned
    /// into a silent fallback.
    /// </summary>
    private static bool IsCritical(Exception ex)
    {
        if (ex is ThreadAbortException)
        {
            return true;
        }
        return ex is ThreadInterruptedException;
    }

    /// <summary>
    /// Writes three bytes at indexes 0 to 2 and requires the length to be exactly 3. Reads each
    /// byte back and compares it, then clears and requires length 0. The sample covers zero, a
    /// value above 127 and the largest byte value. Any mismatch returns false.
    /// </summary>
    private static bool Verify(IByteBuffer buffer)
    {
        byte[] sample = new byte[] { 0, 130, 255 };
        for (int i = 0; i < sample.Length; i++)
        {
            byte value = sample[i];
            buffer.SetAt(i, ref value);
        }
        if (buffer.GetLength() != sample.Length)
        {
            return false;
        }
        for (int i = 0; i < sample.Length; i++)
        {
            byte value;
            buffer.GetAt(i, out value);
            if (value != sample[i])
            {
                return false;
            }
        }
        buffer.Clear();
        if (buffer.GetLength() != 0)
        {
            return false;
        }
        return true;
    }
}

/// <summary>
/// Subclasses implement writing themselves to a StreamTextWriter and a name operation that takes a
/// string by reference.
/// </summary>
internal abstract class TreeNode2
{
    [Toggle(true)]
    internal abstract void Accept(StreamTextWriter writer);

    internal abstract void AcceptName(ref string name);

    internal string name = string.Empty;
    /// <summary>
    /// An untyped list. AddChild appends without checking for null or duplicates, so children stay
    /// in insertion order.
    /// </summary>
    internal ArrayList children = new ArrayList();

    protected TreeNode2()
    {
    }

    internal void AddChild(TreeNode2 child)
    {
        children.Add(child);
    }
}

internal sealed class RecordMapper : RecordBase3
{
    /// <summary>
    /// Copies the table's first and last row and column into a new range, so the end values are the
    /// last indexes the table reports.
    /// </summary>
    private CellRange6 ToCellRange(Table table)
    {
        CellRange6 range = new CellRange6
        {
            StartRow = table.GetFirstRow(),
            StartColumn = table.GetFirstColumn(),
            EndRow = table.GetLastRow(),
            EndColumn = table.GetLastColumn()
        };
        return range;
    }
}

/// <summary>
/// Serializes access to one generator by locking on the instance. The generator is created from
/// operationState and options on the first NextBytes or Seed call, not in the constructor.
/// </summary>
internal sealed class SynchronizedRandom : RandomSource3
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly OperationState operationState;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly bool predictionResistant;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly RandomSource3 source;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly EntropyOptions options;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private Generator generator;

    internal SynchronizedRandom(RandomSource3 source, EntropyOptions options, OperationState operationState, bool predictionResistant) : base((HeaderBlock4)null)
    {
        this.source = source;
        this.options = options;
        this.operationState = operationState;
        this.predictionResistant = predictionResistant;
    }

    public override void NextBytes(byte[] buffer)
    {
        lock (this)
        {
            if (generator == null)
            {
                generator = operationState.CreateGenerator(options);
            }
            // A negative result from Generate triggers one reseed without extra input and one more
            // Generate call.
            if (generator.Generate(buffer, (byte[])null, predictionResistant) < 0)
            {
                generator.Reseed((byte[])null);
                generator.Generate(buffer, (byte[])null, predictionResistant);
            }
        }
    }

    /// <summary>
    /// Fills a temporary array through NextBytes and copies it into the slice, so locking and
    /// reseeding apply here too. A negative count throws when the array is allocated.
    /// </summary>
    public override void FillRange(byte[] buffer, int offset, int count)
    {
        byte[] bytes = new byte[count];
        NextBytes(bytes);
        Array.Copy(bytes, 0, buffer, offset, count);
    }

    /// <summary>
    /// Does not use the locked generator. These bytes come from RandomBytes and depend only on
    /// options.
    /// </summary>
    public override byte[] CreateBytes(int count)
    {
        return RandomBytes.Create(options, count);
    }

    /// <summary>
    /// Creates the generator first if needed. A seed given before any output is therefore applied
    /// to the same generator that NextBytes later uses.
    /// </summary>
    public void Seed(byte[] seed)
    {
        lock (this)
        {
            if (generator == null)
            {
                generator = operationState.CreateGenerator(options);
            }
            generator.Reseed(seed);
        }
    }
}

internal sealed class EncodingSpec
{
    private readonly string name;
    private readonly FontFamily2 source;
    private readonly ContentMode mode;
    private readonly int length;
    private readonly int codePage;
    private readonly string suffix;

    /// <summary>
    /// Rejects a null name or suffix and a negative length or code page. Source is not checked.
    /// </summary>
    internal EncodingSpec(string name, FontFamily2 source, ContentMode mode, int length, int codePage, string suffix)
    {
        if (name == null)
        {
            throw new ArgumentNullException(StringPool.Lookup(-187774542));
        }
        if (length < 0)
        {
            throw new ArgumentException(StringFormatter.FormatIntLabel(length));
        }
        if (codePage < 0)
        {
            throw new ArgumentException(StringFormatter.FormatIntFooter(codePage));
        }
        if (suffix == null)
        {
            throw new ArgumentNullException(StringPool.Lookup(-187774585));
        }
        this.name = name;
        this.source = source;
        this.mode = mode;
        this.length = length;
        this.codePage = codePage;
        this.suffix = suffix;
    }

    internal string GetName()
    {
        return name;
    }

    internal FontFamily2 GetSource()
    {
        return source;
    }

    internal ContentMode GetMode()
    {
        return mode;
    }

    internal int GetLength()
    {
        return length;
    }

    /// <summary>
    /// A code page of 0 means none was given, so one is derived from length by
    /// NumberUtil.ToCodePage. Positive values are returned unchanged.
    /// </summary>
    internal int GetCodePage()
    {
        if (codePage != 0)
        {
            return codePage;
        }
        return NumberUtil.ToCodePage(length);
    }

    /// <summary>
    /// Encoding.GetEncoding throws if the resulting code page is not available on the platform.
    /// </summary>
    internal Encoding GetEncoding()
    {
        return Encoding.GetEncoding(GetCodePage());
    }

    internal string GetSuffix()
    {
        return suffix;
    }

    public override bool Equals(object obj)
    {
        if (obj == this)
        {
            return true;
        }
        // Requiring the exact runtime type keeps equality symmetric. EqualsCore then compares all
        // six fields, with source and mode compared by ==.
        if (obj == null || GetType() != obj.GetType())
        {
            return false;
        }
        return EqualsCore(obj);
    }

    /// <summary>
    /// Mixes the runtime type's hash with a hash built from the same six fields that Equals
    /// compares.
    /// </summary>
    public override int GetHashCode()
    {
        return HashCombiner.Combine2(GetType().GetHashCode(), ComputeHashCode());
    }

    public override string ToString()
    {
        return name + StringPool.Lookup(-187745934) + suffix;
    }

    private bool EqualsCore(object obj)
    {
        EncodingSpec other = obj as EncodingSpec;
        if (other == null)
        {
            return false;
        }
        if (name.Equals(other.name) && source == other.source && mode == other.mode && length == other.length && codePage == other.codePage)
        {
            return suffix.Equals(other.suffix);
        }
        return false;
    }

    private int ComputeHashCode()
    {
        int hash = HashCombiner.Combine2(name.GetHashCode(), (object)source);
        return HashCombiner.Combine2(HashCombiner.Combine2(HashCombiner.Combine2(HashCombiner.Combine2(hash, (object)mode), length), codePage), (object)suffix);
    }
}

/// <summary>
/// Both styles start with automatic fill and an empty color.
/// </summary>
internal sealed class PaintResources : ComponentBase2, IDisposable
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private BrushSet palette;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private ChartLineStyle swatch;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool disposed;

    internal PaintResources(ChartArea area)
    {
        swatch = new ChartLineStyle(area, RenderContext2.Area);
        palette = new BrushSet(area, this, CellKind4.Area);
        palette.SetFillStyle(FillStyle4.Automatic);
        palette.SetColor(Color.Empty);
        swatch.SetFillStyle(FillStyle4.Automatic);
        swatch.SetColor(Color.Empty);
    }

    internal ChartLineStyle GetSwatch()
    {
        return swatch;
    }

    public CellBorder Swatch
    {
        get { return swatch; }
    }

    internal BrushSet GetPalette()
    {
        return palette;
    }

    public CellFormat5 Palette
    {
        get { return palette; }
    }

    public void Dispose()
    {
        ReleaseResources(true);
        GC.SuppressFinalize(this);
    }

    /// <summary>
    /// The disposed flag makes repeated calls do nothing. Only palette is released, and only when
    /// disposing is true.
    /// </summary>
    protected void ReleaseResources(bool disposing)
    {
        if (!disposed)
        {
            if (disposing && palette != null)
            {
                palette.Dispose();
            }
            disposed = true;
        }
    }
}

internal abstract class DescribedBase : Asn1Object
{
    /// <summary>
    /// Returns one fixed pooled string, whatever the object contains.
    /// </summary>
    public override string ToString()
    {
        return StringPool.Lookup(-187854747);
    }
}

internal sealed class ScaleConverter : ICounterSource
{
    private static readonly int[] lookupTable;
    private double scale;

    public ScaleConverter(double total)
    {
        // A total of 32 gives scale 2. A total of 0 gives scale 0, and GetMinAt then divides by
        // zero.
        scale = total / 16d;
    }

    /// <summary>
    /// Gives back the stored total, up to floating-point rounding.
    /// </summary>
    public double GetTotal()
    {
        return scale * 16d;
    }

    public void SetTotal(double total)
    {
        scale = total / 16d;
    }

    /// <summary>
    /// Indexes below the table length are looked up. Larger indexes return index times 16, so index
    /// 100 past the table gives 1600. A negative index passes the check and throws on the array
    /// access.
    /// </summary>
    public int GetCountAt(int index)
    {
        if (index < lookupTable.Length)
        {
            return lookupTable[index];
        }
        return index << 4;
    }

    public int GetMinAt(int value)
    {
        // Truncates toward zero. With scale 2, value 7 gives 3.
        return (int)(value / scale);
    }

    public int GetMaxAt(int value)
    {
        // The arithmetic shift divides by 16 rounding toward negative infinity, so 35 gives 2 and
        // -1 gives -1.
        return value >> 4;
    }

    public double GetAverageAt(int value)
    {
        return value / 320d;
    }

    public double GetRateAt(int value)
    {
        return value / 23040d;
    }

    public int GetIndexAt(int value)
    {
        // Truncates toward zero. With scale 2.5, value 3 gives 7.
        return (int)(value * scale);
    }

    /// <summary>
    /// True only for indexes 41 through the last table index. Lower indexes report false even
    /// though the table holds entries for them.
    /// </summary>
    public static bool HasLookupEntry(int index)
    {
        if (index <= 40)
        {
            return false;
        }
        return index < lookupTable.Length;
    }
}

internal sealed class ElementCollection3 : CollectionBase
{
    /// <summary>
    /// Returns the new item's index, which equals the count before the add.
    /// </summary>
    public int Append(ListItem item)
    {
        InnerList.Add(item);
        return InnerList.Count - 1;
    }

    public void AppendAll(ElementCollection3 items)
    {
        InnerList.AddRange(items);
    }

    public int InsertAt(int index, ListItem item)
    {
        InnerList.Insert(index, item);
        return InnerList.Count - 1;
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public ListItem this[int index]
    {
        // The cast throws InvalidCastException if something other than a ListItem was added
        // through the base IList interface.
        get { return (ListItem)InnerList[index]; }
    }
}

/// <summary>
/// A write-only adapter that passes every written byte to the BlockCipher sink.
/// </summary>
internal sealed class BufferStreamAdapter : StreamBase
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly BlockCipher sink;

    public BufferStreamAdapter(BlockCipher sink)
    {
        this.sink = sink;
    }

    public BlockCipher GetSink()
    {
        return sink;
    }

    public override void WriteByte(byte value)
    {
        sink.WriteByte(value);
    }

    public override void Write(byte[] buffer, int offset, int count)
    {
        // Zero and negative counts stop here, so the sink is never called with an empty range.
        if (count > 0)
        {
            sink.WriteBytes(buffer, offset, count);
        }
    }
}

/// <summary>
/// The first payload byte holds flags and starts at 1.
/// </summary>
internal sealed class PacketHeader5 : PayloadRecord
{
    internal PacketHeader5()
    {
        SetKind((short)4159);
        SetSize((short)2);
        payload = new byte[2];
        payload[0] = 1;
    }

    /// <summary>
    /// Legacy and legacy-template builds clear the whole byte, then enabled drawing ORs in 2.
    /// Starting from 1: non-legacy and enabled gives 3, legacy and enabled gives 2, legacy and
    /// disabled gives 0. Nothing sets 1 again, so a later call cannot restore it.
    /// </summary>
    internal void SetFlags(BuildOptions buildOptions, DrawOptions drawOptions)
    {
        if (buildOptions == BuildOptions.Legacy || buildOptions == BuildOptions.LegacyTemplate)
        {
            payload[0] = 0;
        }
        if (drawOptions.IsEnabled())
        {
            payload[0] |= 2;
        }
    }
}
