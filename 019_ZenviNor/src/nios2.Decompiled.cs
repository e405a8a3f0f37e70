/*
 * Holds several unrelated parts of the reader. StreamTokenParser has one ReadToken overload per
 * recognizer type; each reads bytes from the shared stream, lets the recognizer judge them and
 * either returns a token built by the recognizer or rewinds to where it started. ReadSettings2
 * chooses how a model and the files it refers to are found, splits binary GLB input from plain
 * JSON text and keeps a binary chunk in a per-parse copy so the original settings can be reused.
 * The remaining classes are small helpers: a fixed score, a level-0 transformer, node predicates,
 * an enum/text converter and array providers.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using ZenviNor.FileFormats.GLB;
using ZenviNor.FileFormats.GLB.Validation;

/// <summary>
/// Every overload follows the same contract: a null recognizer or a true GetFlag() returns false
/// before anything is read, and on success the token records the start position and the exact bytes
/// taken from the stream.
/// </summary>
internal sealed class StreamTokenParser : SeekableStreamBase
{
    /// <summary>
    /// Only peeks: one byte is read and wrapped, then the position goes back to start, so the next
    /// call sees the same byte again.
    /// </summary>
    internal bool ReadToken(ObjectMatcher matcher, out DataChunk3 token)
    {
        token = null;
        if (matcher == null)
        {
            return false;
        }
        if (GetFlag())
        {
            return false;
        }
        long start = GetStreamContainer().Position;
        byte value = (byte)GetStreamContainer().ReadByte();
        token = matcher.CreateBlob(start, new byte[] { value });
        GetStreamContainer().Position = start;
        return true;
    }

    /// <summary>
    /// Grows the byte list while the validator accepts it. The first rejected byte is dropped and
    /// un-read. For example, if [a] is accepted and [a,b] is not, the token is [a] and the stream
    /// sits just before b.
    /// </summary>
    internal bool ReadToken(TextByteValidator validator, out DataChunk3 token)
    {
        token = null;
        if (validator == null)
        {
            return false;
        }
        if (GetFlag())
        {
            return false;
        }
        long start = GetStreamContainer().Position;
        List<byte> bytes = new List<byte>();
        bytes.Add((byte)GetStreamContainer().ReadByte());
        bool reading = true;
        while (reading)
        {
            // If GetFlag() turns true while the bytes are still accepted, the loop stops and keeps
            // every byte already read.
            if (validator.EndsWithSeparator(bytes.ToArray()))
            {
                if (!GetFlag())
                {
                    bytes.Add((byte)GetStreamContainer().ReadByte());
                }
                else
                {
                    reading = false;
                }
            }
            else
            {
                reading = false;
                bytes.RemoveAt(bytes.Count - 1);
                GetStreamContainer().Position = GetStreamContainer().Position - 1L;
            }
        }
        // When the very first byte is rejected it is removed and the position steps back to start,
        // so this equality means nothing was consumed and there is no token.
        if (start == GetStreamContainer().Position)
        {
            return false;
        }
        token = validator.CreateBlock(start, bytes.ToArray());
        return true;
    }

    /// <summary>
    /// Keeps reading while the bytes are a valid prefix of some signature. It remembers the longest
    /// prefix the matcher called complete, so a short signature that is a prefix of a longer one
    /// still wins if the longer one fails later.
    /// </summary>
    internal bool ReadToken(FormatSignatures signatures, out DataChunk3 token)
    {
        token = null;
        if (signatures == null)
        {
            return false;
        }
        if (GetFlag())
        {
            return false;
        }
        long start = GetStreamContainer().Position;
        List<byte> bytes = new List<byte>();
        bytes.Add((byte)GetStreamContainer().ReadByte());
        bool reading = true;
        bool complete = false;
        List<byte> matched = null;
        while (reading)
        {
            if (signatures.MatchSignature(bytes.ToArray(), out complete))
            {
                if (!GetFlag())
                {
                    if (complete)
                    {
                        // Takes a copy rather than a reference, because bytes keeps growing after
                        // this point.
                        matched = new List<byte>(bytes);
                    }
                    bytes.Add((byte)GetStreamContainer().ReadByte());
                }
                else
                {
                    reading = false;
                }
            }
            else
            {
                reading = false;
                GetStreamContainer().Position = GetStreamContainer().Position - 1L;
            }
        }
        // No complete signature was seen along the way, so the stream goes back to where it was
        // before the call.
        if (matched == null)
        {
            GetStreamContainer().Position = start;
            return false;
        }
        // The format is looked up from the matched bytes, not from everything that was read.
        token = signatures.CreateHeader(start, matched.ToArray(), signatures.FindFormat(matched.ToArray()));
        return true;
    }

    /// <summary>
    /// Unlike the FormatSignatures overload, this one stops at the first prefix the detector calls
    /// complete, so the shortest complete signature is the one taken.
    /// </summary>
    internal bool ReadToken(SignatureDetector detector, out DataChunk3 token)
    {
        token = null;
        if (detector == null)
        {
            return false;
        }
        if (GetFlag())
        {
            return false;
        }
        long start = GetStreamContainer().Position;
        List<byte> bytes = new List<byte>();
        bytes.Add((byte)GetStreamContainer().ReadByte());
        bool reading = true;
        bool complete = false;
        while (reading)
        {
            if (detector.MatchesSignature(bytes.ToArray(), out complete))
            {
                // The loop also ends when GetFlag() is true, and then complete keeps its last
                // value. An unfinished prefix at that point fails below.
                if (!GetFlag() && !complete)
                {
                    bytes.Add((byte)GetStreamContainer().ReadByte());
                }
                else
                {
                    reading = false;
                }
            }
            else
            {
                reading = false;
                GetStreamContainer().Position = GetStreamContainer().Position - 1L;
            }
        }
        if (!complete)
        {
            GetStreamContainer().Position = start;
            return false;
        }
        token = detector.CreateBlock(start, bytes.ToArray(), detector.DetectKind(bytes.ToArray()));
        return true;
    }

    /// <summary>
    /// Reads a single byte. It is kept only if the codec calls it a marker; otherwise the position
    /// goes back to start.
    /// </summary>
    internal bool ReadToken(MarkerCodec codec, out DataChunk3 token)
    {
        token = null;
        if (codec == null)
        {
            return false;
        }
        if (GetFlag())
        {
            return false;
        }
        long start = GetStreamContainer().Position;
        byte value = (byte)GetStreamContainer().ReadByte();
        if (!codec.IsMarker(value))
        {
            GetStreamContainer().Position = start;
            return false;
        }
        token = codec.CreateBlock(start, new byte[] { value });
        return true;
    }

    /// <summary>
    /// Only the most recent byte is held in value. The detector has to track any earlier bytes of
    /// the sequence itself, and the token carries just the final byte.
    /// </summary>
    internal bool ReadToken(CrLfDetector detector, out DataChunk3 token)
    {
        token = null;
        if (detector == null)
        {
            return false;
        }
        if (GetFlag())
        {
            return false;
        }
        long start = GetStreamContainer().Position;
        byte value = (byte)GetStreamContainer().ReadByte();
        bool reading = true;
        bool complete = false;
        while (reading)
        {
            if (detector.IsLineEnding(value, out complete))
            {
                if (!GetFlag() && !complete)
                {
                    value = (byte)GetStreamContainer().ReadByte();
                }
                else
                {
                    reading = false;
                }
            }
            else
            {
                reading = false;
                GetStreamContainer().Position = GetStreamContainer().Position - 1L;
            }
        }
        if (!complete)
        {
            GetStreamContainer().Position = start;
            return false;
        }
        // Although the whole sequence was consumed, the token's byte array holds only the last
        // byte. Its start position marks where the sequence began.
        token = detector.CreateResult(start, new byte[] { value });
        return true;
    }

    /// <summary>
    /// Same prefix loop as the SignatureDetector overload. The command is resolved from the full
    /// matched bytes once the matcher reports the name complete.
    /// </summary>
    internal bool ReadToken(CommandNameMatcher matcher, out DataChunk3 token)
    {
        token = null;
        if (matcher == null)
        {
            return false;
        }
        if (GetFlag())
        {
            return false;
        }
        long start = GetStreamContainer().Position;
        List<byte> bytes = new List<byte>();
        bytes.Add((byte)GetStreamContainer().ReadByte());
        bool reading = true;
        bool complete = false;
        while (reading)
        {
            if (matcher.TryMatchPrefix(bytes.ToArray(), out complete))
            {
                if (!GetFlag() && !complete)
                {
                    bytes.Add((byte)GetStreamContainer().ReadByte());
                }
                else
                {
                    reading = false;
                }
            }
            else
            {
                reading = false;
                GetStreamContainer().Position = GetStreamContainer().Position - 1L;
            }
        }
        if (!complete)
        {
            GetStreamContainer().Position = start;
            return false;
        }
        token = matcher.CreateCommandRecord(start, bytes.ToArray(), matcher.MatchCommand(bytes.ToArray()));
        return true;
    }

    /// <summary>
    /// Single-byte check: a padding byte becomes a token, any other byte is un-read.
    /// </summary>
    internal bool ReadToken(Base64Padding padding, out DataChunk3 token)
    {
        token = null;
        if (padding == null)
        {
            return false;
        }
        if (GetFlag())
        {
            return false;
        }
        long start = GetStreamContainer().Position;
        byte value = (byte)GetStreamContainer().ReadByte();
        if (!padding.IsPadding(value))
        {
            GetStreamContainer().Position = start;
            return false;
        }
        token = padding.CreateBlock(start, new byte[] { value });
        return true;
    }

    /// <summary>
    /// Gathers the longest run of bytes the factory accepts and returns them together with their
    /// text. The first byte that does not qualify is pushed back, so the next ReadToken starts on
    /// it.
    /// </summary>
    internal bool ReadToken(NumberTokenFactory factory, out DataChunk3 token)
    {
        token = null;
        if (factory == null)
        {
            return false;
        }
        if (GetFlag())
        {
            return false;
        }
        long start = GetStreamContainer().Position;
        List<byte> bytes = new List<byte>();
        byte value = (byte)GetStreamContainer().ReadByte();
        StringBuilder text = new StringBuilder();
        bool reading = true;
        while (reading)
        {
            if (factory.IsAlphaNumericByte(value))
            {
                bytes.Add(value);
                // Convert.ToChar maps each byte to the char with the same code, so the text
                // matches the bytes one to one.
                text.Append(Convert.ToChar(value));
                if (!GetFlag())
                {
                    value = (byte)GetStreamContainer().ReadByte();
                }
                else
                {
                    reading = false;
                }
            }
            else
            {
                reading = false;
                GetStreamContainer().Position = GetStreamContainer().Position - 1L;
            }
        }
        // An empty run means the first byte already failed. It was pushed back, and the reset to
        // start only restates that.
        if (text.Length <= 0)
        {
            GetStreamContainer().Position = start;
            return false;
        }
        token = factory.CreateItem(start, bytes.ToArray(), text.ToString());
        return true;
    }

    /// <summary>
    /// Gathers bytes accepted by IsNumberByte and then parses them as a double with the invariant
    /// culture. For example, "12.5" gives 12.5 no matter what the current culture's decimal
    /// separator is.
    /// </summary>
    internal bool ReadToken(NumericTokenParser parser, out DataChunk3 token)
    {
        token = null;
        if (parser == null)
        {
            return false;
        }
        if (GetFlag())
        {
            return false;
        }
        long start = GetStreamContainer().Position;
        List<byte> bytes = new List<byte>();
        byte value = (byte)GetStreamContainer().ReadByte();
        StringBuilder text = new StringBuilder();
        bool reading = true;
        while (reading)
        {
            if (parser.IsNumberByte(value))
            {
                bytes.Add(value);
                text.Append(Convert.ToChar(value));
                if (!GetFlag())
                {
                    value = (byte)GetStreamContainer().ReadByte();
                }
                else
                {
                    reading = false;
                }
            }
            else
            {
                reading = false;
                GetStreamContainer().Position = GetStreamContainer().Position - 1L;
            }
        }
        if (text.Length <= 0)
        {
            GetStreamContainer().Position = start;
            return false;
        }
        double number;
        // NumberStyles.Any allows signs, exponents, thousands separators and similar forms. A run
        // the parser accepted byte by byte can still fail here (for example "1.2.3"), and then the
        // whole run is given back by rewinding to start.
        if (!double.TryParse(text.ToString(), NumberStyles.Any, NumberFormatInfo.InvariantInfo, out number))
        {
            GetStreamContainer().Position = start;
            return false;
        }
        token = parser.Create(start, bytes.ToArray(), number);
        return true;
    }

    /// <summary>
    /// Consumes one byte only if the filter calls it a quote byte.
    /// </summary>
    internal bool ReadToken(StringDelimiterFilter filter, out DataChunk3 token)
    {
        token = null;
        if (filter == null)
        {
            return false;
        }
        if (GetFlag())
        {
            return false;
        }
        long start = GetStreamContainer().Position;
        byte value = (byte)GetStreamContainer().ReadByte();
        if (!filter.IsQuoteByte(value))
        {
            GetStreamContainer().Position = start;
            return false;
        }
        token = filter.CreateDataBlock(start, new byte[] { value });
        return true;
    }

    /// <summary>
    /// Consumes one byte only if it matches the rule; otherwise the stream is left untouched.
    /// </summary>
    internal bool ReadToken(SpanRule rule, out DataChunk3 token)
    {
        token = null;
        if (rule == null)
        {
            return false;
        }
        if (GetFlag())
        {
            return false;
        }
        long start = GetStreamContainer().Position;
        byte value = (byte)GetStreamContainer().ReadByte();
        if (!rule.Matches(value))
        {
            GetStreamContainer().Position = start;
            return false;
        }
        token = rule.CreateSpan(start, new byte[] { value });
        return true;
    }

    /// <summary>
    /// Prefix loop that stops at the first complete header. Anything else rewinds to start and
    /// returns false.
    /// </summary>
    internal bool ReadToken(CadHeaderChecker checker, out DataChunk3 token)
    {
        token = null;
        if (checker == null)
        {
            return false;
        }
        if (GetFlag())
        {
            return false;
        }
        long start = GetStreamContainer().Position;
        List<byte> bytes = new List<byte>();
        bytes.Add((byte)GetStreamContainer().ReadByte());
        bool reading = true;
        bool complete = false;
        while (reading)
        {
            if (checker.MatchesSignature(bytes.ToArray(), out complete))
            {
                if (!GetFlag() && !complete)
                {
                    bytes.Add((byte)GetStreamContainer().ReadByte());
                }
                else
                {
                    reading = false;
                }
            }
            else
            {
                reading = false;
                GetStreamContainer().Position = GetStreamContainer().Position - 1L;
            }
        }
        if (!complete)
        {
            GetStreamContainer().Position = start;
            return false;
        }
        token = checker.CreateSection(start, bytes.ToArray());
        return true;
    }

    /// <summary>
    /// Consumes one byte only if the delimiter accepts it.
    /// </summary>
    internal bool ReadToken(ColonDelimiter delimiter, out DataChunk3 token)
    {
        token = null;
        if (delimiter == null)
        {
            return false;
        }
        if (GetFlag())
        {
            return false;
        }
        long start = GetStreamContainer().Position;
        byte value = (byte)GetStreamContainer().ReadByte();
        if (!delimiter.IsDelimiter(value))
        {
            GetStreamContainer().Position = start;
            return false;
        }
        token = delimiter.CreateToken(start, new byte[] { value });
        return true;
    }

    /// <summary>
    /// Same prefix-until-complete loop as the other signature readers. The result is built from
    /// every byte read up to the complete match.
    /// </summary>
    internal bool ReadToken(MagicHeaderChecker checker, out DataChunk3 token)
    {
        token = null;
        if (checker == null)
        {
            return false;
        }
        if (GetFlag())
        {
            return false;
        }
        long start = GetStreamContainer().Position;
        List<byte> bytes = new List<byte>();
        bytes.Add((byte)GetStreamContainer().ReadByte());
        bool reading = true;
        bool complete = false;
        while (reading)
        {
            if (checker.MatchesHeader(bytes.ToArray(), out complete))
            {
                if (!GetFlag() && !complete)
                {
                    bytes.Add((byte)GetStreamContainer().ReadByte());
                }
                else
                {
                    reading = false;
                }
            }
            else
            {
                reading = false;
                GetStreamContainer().Position = GetStreamContainer().Position - 1L;
            }
        }
        if (!complete)
        {
            GetStreamContainer().Position = start;
            return false;
        }
        token = checker.CreateResult(start, bytes.ToArray());
        return true;
    }
}

/// <summary>
/// Item kind with a fixed score that does not depend on any state.
/// </summary>
internal sealed class ScoreDefaults : ItemKindBase
{
    internal override double GetScore()
    {
        return 89d;
    }
}

internal sealed partial class IntRange : Transformer
{
    /// <summary>
    /// A fixed pair of codes, the same for every instance.
    /// </summary>
    internal override int[] GetCodes()
    {
        return new int[] { 0, 100 };
    }

    internal override int GetLevel()
    {
        return 0;
    }

    /// <summary>
    /// Copies only another IntRange, carrying over its weight and count. Any other Transformer
    /// leaves result null and returns false.
    /// </summary>
    protected override bool TryCreate(Transformer source, out Transformer result)
    {
        result = null;
        IntRange range = source as IntRange;
        if (range == null)
        {
            return false;
        }
        result = new IntRange(range.GetWeight(), range.GetCount());
        return true;
    }

    /// <summary>
    /// Builds a new IntRange only for the level this type reports, which is 0. Any other level is
    /// refused.
    /// </summary>
    protected override bool TryCreate(int level, double weight, int count, out Transformer result)
    {
        result = null;
        if (level != GetLevel())
        {
            return false;
        }
        result = new IntRange(weight, count);
        return true;
    }
}

/// <summary>
/// Stateless predicates over history entries and shape groups. None of them checks its argument for
/// null, so passing null throws NullReferenceException.
/// </summary>
internal sealed class NodeTests
{
    /// <summary>
    /// True when the current child exists and is not finished. Otherwise the answer depends on
    /// whether the container holds any children.
    /// </summary>
    public static bool IsNonEmpty(IHistoryEntry entry)
    {
        if (HasUnfinishedChild(entry))
        {
            return true;
        }
        return HasNonZeroCount(entry);
    }

    /// <summary>
    /// Having no current child counts as "not unfinished", so this returns false rather than
    /// throwing.
    /// </summary>
    public static bool HasUnfinishedChild(IHistoryEntry entry)
    {
        if (entry.GetCurrent() == null)
        {
            return false;
        }
        return !entry.GetCurrent().IsFinished();
    }

    /// <summary>
    /// A missing container is treated like one with zero children.
    /// </summary>
    public static bool HasNonZeroCount(IHistoryEntry entry)
    {
        if (entry.GetContainer() == null)
        {
            return false;
        }
        return entry.GetContainer().ChildCount() != 0;
    }

    /// <summary>
    /// True when at least one of target and paint is set. Target is checked first.
    /// </summary>
    public static bool HasLinkedTarget(ShapeGroup group)
    {
        if (group.GetTarget() != null)
        {
            return true;
        }
        return group.GetPaint() != null;
    }
}

/// <summary>
/// Converts ConverterKind2 to and from text. Both directions use the same resource keys, so each
/// enum value and its text stay paired.
/// </summary>
internal sealed class ModeConverter10 : EnumConverterBase<ConverterKind2>
{
    public override string Encode(ConverterKind2 value)
    {
        switch (value)
        {
            case ConverterKind2.Undefined:
                return ResourceStrings2.GetString(-923434261);
            case ConverterKind2.Low:
                return ResourceStrings2.GetString(-923514678);
            case ConverterKind2.Medium:
                return ResourceStrings2.GetString(-923518825);
            case ConverterKind2.High:
                return ResourceStrings2.GetString(-923514672);
            case ConverterKind2.Maximum:
                return ResourceStrings2.GetString(-923514719);
            default:
                // Values outside the five named members, such as a cast integer, are rejected with
                // an exception.
                throw new ArgumentException(ResourceStrings2.GetString(-923334613));
        }
    }

    /// <summary>
    /// Never actually returns false: each branch either returns true or throws. Callers must catch
    /// ArgumentException to handle unknown text. A null text throws on ToLower.
    /// </summary>
    public override bool TryParse(string text, out ConverterKind2 value)
    {
        // ToLower uses the current culture. Each comparison below is exact and case-sensitive
        // against the stored string.
        string lower = text.ToLower();
        if (lower == ResourceStrings2.GetString(-923434261))
        {
            value = ConverterKind2.Undefined;
            return true;
        }
        if (lower == ResourceStrings2.GetString(-923514678))
        {
            value = ConverterKind2.Low;
            return true;
        }
        if (lower == ResourceStrings2.GetString(-923518825))
        {
            value = ConverterKind2.Medium;
            return true;
        }
        if (lower == ResourceStrings2.GetString(-923514672))
        {
            value = ConverterKind2.High;
            return true;
        }
        if (lower == ResourceStrings2.GetString(-923514719))
        {
            value = ConverterKind2.Maximum;
            return true;
        }
        throw new ArgumentException(ResourceStrings2.GetString(-923334613));
    }
}

internal sealed partial class ReadSettings2 : ReadSettings
{
    /// <summary>
    /// Keys used to pick the binary and JSON chunks out of the dictionary returned by
    /// StreamUtil.ReadChunks.
    /// </summary>
    private const uint BinChunkType = 0x004E4942u;
    private const uint JsonChunkType = 0x4E4F534Au;

    /// <summary>
    /// Optional mapping from a URI in the model to the string passed to fileReader. When it is
    /// null, URIs reach fileReader unchanged.
    /// </summary>
    private UriResolver uriResolver;
    private FileReaderCallback fileReader;
    /// <summary>
    /// Set only on the per-parse copy made in ParseGlb. While set, a null or empty URI refers to
    /// these bytes instead of a file.
    /// </summary>
    private byte[] binaryChunk;
    private bool embeddedAllowed = true;

    private ReadSettings2(FileReaderCallback fileReader, UriResolver uriResolver = null, bool embeddedAllowed = true)
    {
        this.fileReader = fileReader;
        this.uriResolver = uriResolver;
        SetEmbeddedAllowed(embeddedAllowed);
    }

    /// <summary>
    /// Copy constructor used to give one parse its own binary chunk. binaryChunk is left unset, so
    /// the copy starts without the source's chunk.
    /// </summary>
    internal ReadSettings2(ReadSettings2 other) : base(other)
    {
        fileReader = other.fileReader;
        uriResolver = other.uriResolver;
        embeddedAllowed = other.embeddedAllowed;
        ImageDecoder = other.ImageDecoder;
    }

    /// <summary>
    /// The callback gets URIs exactly as they appear, because no resolver is installed.
    /// </summary>
    public static ReadSettings2 FromCallback(FileReaderCallback callback)
    {
        ArgumentGuard.NotNull(callback, ResourceStrings2.GetString(-923344455));
        return new ReadSettings2(callback, null, true);
    }

    /// <summary>
    /// Both the existence check and the resolver depend on the directory, so reads stay confined to
    /// it through CombineWithinDirectory.
    /// </summary>
    public static ReadSettings2 FromDirectory(DirectoryInfo directory)
    {
        DirectoryResolver resolver = new DirectoryResolver();
        resolver.directory = directory;
        ArgumentGuard.NotNull(resolver.directory, ResourceStrings2.GetString(-923344502));
        ArgumentGuard.DirectoryExists(resolver.directory, ResourceStrings2.GetString(-923344502), string.Empty);
        return new ReadSettings2(new FileReaderCallback(resolver.ReadFileFromDirectory), new UriResolver(resolver.ResolveFilePath), true);
    }

    /// <summary>
    /// Relative URIs can be resolved only when the stream is a SharedStream over a named FileStream
    /// with the expected extension. In every other case the raw URI goes straight to
    /// File.ReadAllBytes.
    /// </summary>
    public static ReadSettings2 FromStream(Stream stream)
    {
        StreamResolver resolver = new StreamResolver();
        resolver.stream = stream;
        SharedStream shared = resolver.stream as SharedStream;
        if (shared != null)
        {
            FileStream fileStream = shared.GetInnerStream() as FileStream;
            if (fileStream != null && !string.IsNullOrEmpty(fileStream.Name) && Path.GetExtension(fileStream.Name).ToLower() == ResourceStrings2.GetString(-923351789))
            {
                return new ReadSettings2(new FileReaderCallback(ReadFileBytes), new UriResolver(resolver.ResolveRelativePath), true);
            }
        }
        return new ReadSettings2(new FileReaderCallback(ReadFileBytes), null, true);
    }

    /// <summary>
    /// URIs are used as dictionary keys as-is. A missing key fails inside ReadEntry and is rethrown
    /// by ReadBytes.
    /// </summary>
    public static ReadSettings2 FromEntries(IReadOnlyDictionary<string, ArraySegment<byte>> entries, bool embeddedAllowed)
    {
        EntryResolver resolver = new EntryResolver();
        resolver.entries = entries;
        return new ReadSettings2(new FileReaderCallback(resolver.ReadEntry), null, embeddedAllowed);
    }

    /// <summary>
    /// A null argument leaves this instance unchanged. It returns this so calls can be chained.
    /// </summary>
    public ReadSettings2 CopyFrom(ReadSettings settings)
    {
        settings?.CopyTo(this);
        return this;
    }

    internal bool IsEmbeddedAllowed()
    {
        return embeddedAllowed;
    }

    private void SetEmbeddedAllowed(bool value)
    {
        embeddedAllowed = value;
    }

    /// <summary>
    /// Returns false with a null result only when no resolver exists. A resolver that refuses a
    /// path, for example one outside the base directory, throws instead of returning false.
    /// </summary>
    public bool TryResolveUri(string uri, out string resolved)
    {
        if (uriResolver == null)
        {
            resolved = null;
            return false;
        }
        resolved = uriResolver(uri);
        return true;
    }

    /// <summary>
    /// The stream wraps the segment's own array over just its offset and count.
    /// </summary>
    public Stream OpenStream(string uri)
    {
        ArraySegment<byte> data = ReadBytes(uri);
        return new MemoryStream(data.Array, data.Offset, data.Count);
    }

    /// <summary>
    /// The order matters: the embedded binary chunk is checked before any resolver, so an empty URI
    /// never reaches the file system while a chunk is present. Any failure in resolving or reading
    /// is turned into a new Exception whose message includes the URI.
    /// </summary>
    public ArraySegment<byte> ReadBytes(string uri)
    {
        try
        {
            if (binaryChunk != null && string.IsNullOrEmpty(uri))
            {
                return new ArraySegment<byte>(binaryChunk);
            }
            if (uriResolver != null)
            {
                return fileReader(uriResolver(uri));
            }
            return fileReader(uri);
        }
        catch (Exception)
        {
            throw new Exception(string.Concat(ResourceStrings2.GetString(-923344482), uri, ResourceStrings2.GetString(-923333390)));
        }
    }

    /// <summary>
    /// Accepts only non-empty relative paths. The bytes are loaded through ReadBytes, so the same
    /// resolver and callback apply as for referenced files.
    /// </summary>
    public GlbData ReadFile(string path)
    {
        ArgumentGuard.NotNullOrEmpty(path, ResourceStrings2.GetString(-923344521), string.Empty);
        if (Path.IsPathRooted(path))
        {
            throw new ArgumentException(ResourceStrings2.GetString(-923344572), ResourceStrings2.GetString(-923344595));
        }
        ArraySegment<byte> data = ReadBytes(path);
        // The read-only MemoryStream is disposed after parsing, which is fine because the parsed
        // result no longer needs it.
        using (MemoryStream memory = new MemoryStream(data.Array, data.Offset, data.Count, false))
        {
            return ReadStream(memory);
        }
    }

    /// <summary>
    /// StreamUtil.IsGlb picks the path: binary GLB input goes to chunk parsing, and everything else
    /// is treated as JSON text.
    /// </summary>
    public GlbData ReadStream(Stream stream)
    {
        ArgumentGuard.NotNull(stream, ResourceStrings2.GetString(-923336539));
        ArgumentGuard.IsTrue(stream.CanRead, ResourceStrings2.GetString(-923336539), string.Empty);
        if (!StreamUtil.IsGlb(stream))
        {
            return ParseText(stream);
        }
        return ParseBinary(stream);
    }

    public GlbData ParseText(Stream stream)
    {
        ArgumentGuard.NotNull(stream, ResourceStrings2.GetString(-923336539));
        ArgumentGuard.IsTrue(stream.CanRead, ResourceStrings2.GetString(-923336539), string.Empty);
        // The whole stream is read into memory before parsing starts.
        byte[] json = StreamUtil.ReadAllBytes(stream);
        return CreateData(ParseJsonChunk(json));
    }

    public GlbData ParseBinary(Stream stream)
    {
        ArgumentGuard.NotNull(stream, ResourceStrings2.GetString(-923336539));
        ArgumentGuard.IsTrue(stream.CanRead, ResourceStrings2.GetString(-923336539), string.Empty);
        return CreateData(ParseGlb(stream));
    }

    /// <summary>
    /// Read errors in the chunk layout do not escape. A truncated stream is recorded as a schema
    /// error and a SchemaException as a general error, and both return a result with no data.
    /// </summary>
    private GlbParseResult ParseGlb(Stream stream)
    {
        ArgumentGuard.NotNull(stream, ResourceStrings2.GetString(-923336539));
        IReadOnlyDictionary<uint, byte[]> chunks;
        try
        {
            chunks = StreamUtil.ReadChunks(stream);
        }
        catch (EndOfStreamException ex)
        {
            ValidationResult result = new ValidationResult(null, Validation, false);
            result.SetSchemaError(ex);
            return new GlbParseResult(null, result);
        }
        catch (SchemaException ex)
        {
            ValidationResult result = new ValidationResult(null, Validation, false);
            result.SetError(ex);
            return new GlbParseResult(null, result);
        }
        // When a binary chunk exists, parsing runs on a copy that holds it. This instance never
        // stores the chunk, so it can parse another file without an old chunk answering empty
        // URIs.
        ReadSettings2 settings = this;
        if (chunks.ContainsKey(BinChunkType))
        {
            byte[] binary = chunks[BinChunkType];
            settings = new ReadSettings2(settings);
            settings.binaryChunk = binary;
        }
        byte[] json = chunks[JsonChunkType];
        return settings.ParseJsonChunk(json);
    }

    /// <summary>
    /// Decodes the bytes as UTF-8 and passes the text through the optional JsonPreprocessor hook
    /// before it is returned.
    /// </summary>
    private string DecodeJson(byte[] data)
    {
        string text = Encoding.UTF8.GetString(data);
        if (JsonPreprocessor == null)
        {
            return text;
        }
        text = JsonPreprocessor(text);
        return text;
    }

    public static bool IsBinaryGlb(Stream stream)
    {
        ArgumentGuard.NotNull(stream, ResourceStrings2.GetString(-923336539));
        return StreamUtil.IsGlb(stream);
    }

    /// <summary>
    /// For GLB input it returns only the JSON chunk as text. For other input the StreamReader is
    /// disposed here, which also closes the caller's stream.
    /// </summary>
    public static string ReadAllText(Stream stream)
    {
        ArgumentGuard.NotNull(stream, ResourceStrings2.GetString(-923336539));
        if (IsBinaryGlb(stream))
        {
            IReadOnlyDictionary<uint, byte[]> chunks = StreamUtil.ReadChunks(stream);
            return Encoding.UTF8.GetString(chunks[JsonChunkType]);
        }
        using (StreamReader reader = new StreamReader(stream))
        {
            return reader.ReadToEnd();
        }
    }

    /// <summary>
    /// Returns the JSON chunk bytes for GLB input, or the whole stream's bytes for anything else.
    /// </summary>
    public static byte[] ReadPayload(Stream stream)
    {
        ArgumentGuard.NotNull(stream, ResourceStrings2.GetString(-923336539));
        if (IsBinaryGlb(stream))
        {
            return StreamUtil.ReadChunks(stream)[JsonChunkType];
        }
        return StreamUtil.ReadAllBytes(stream);
    }

    /// <summary>
    /// Delegate target used when no directory confinement applies. The path goes directly to
    /// File.ReadAllBytes.
    /// </summary>
    internal static ArraySegment<byte> ReadFileBytes(string path)
    {
        return new ArraySegment<byte>(File.ReadAllBytes(path));
    }

    /// <summary>
    /// Joins a relative path to a base, normalizes it and refuses any result outside the base. For
    /// example, base "/m" with "../x" becomes "/x", which does not start with "/m/" and so throws.
    /// A rooted relative replaces the base in Path.Combine and is caught by the same check.
    /// </summary>
    private static string CombineWithinDirectory(string baseDirectory, string relative)
    {
        // An empty or null base falls back to the current working directory.
        string basePath = Path.GetFullPath(string.IsNullOrEmpty(baseDirectory) ? "." : baseDirectory);
        string combined = Path.GetFullPath(Path.Combine(basePath, relative));
        // The trailing separator stops a sibling such as "/m2/a" from passing as inside "/m". It
        // also means "." resolves to the base itself, which fails the check.
        string prefix = basePath.EndsWith(Path.DirectorySeparatorChar.ToString(), StringComparison.Ordinal) ? basePath : basePath + Path.DirectorySeparatorChar;
        // The comparison ignores case, so on case-sensitive file systems a path that differs from
        // the base only in letter case is still accepted.
        if (!combined.StartsWith(prefix, StringComparison.OrdinalIgnoreCase))
        {
            throw new UnauthorizedAccessException("The resolved path lies outside the base directory.");
        }
        return combined;
    }

    /// <summary>
    /// Holds the stream so its delegate can be stored in ReadSettings2.
    /// </summary>
    private sealed class StreamResolver
    {
        public Stream stream;

        internal string ResolveRelativePath(string path)
        {
            // These casts are safe only because FromStream installs this resolver after checking
            // for a SharedStream over a FileStream.
            string directoryName = Path.GetDirectoryName(((stream as SharedStream).GetInnerStream() as FileStream).Name);
            return CombineWithinDirectory(directoryName, path);
        }
    }

    private sealed class DirectoryResolver
    {
        public DirectoryInfo directory;

        /// <summary>
        /// Percent-escapes in the URI are decoded before the path is joined and confined to the
        /// directory.
        /// </summary>
        internal string ResolveFilePath(string uri)
        {
            string relative = Uri.UnescapeDataString(uri);
            return CombineWithinDirectory(directory.FullName, relative);
        }

        /// <summary>
        /// Resolves the URI and loads the whole file, so a path outside the directory throws before
        /// any read happens.
        /// </summary>
        internal ArraySegment<byte> ReadFileFromDirectory(string uri)
        {
            return new ArraySegment<byte>(File.ReadAllBytes(ResolveFilePath(uri)));
        }
    }

    private sealed class EntryResolver
    {
        public IReadOnlyDictionary<string, ArraySegment<byte>> entries;

        /// <summary>
        /// Plain dictionary lookup by the exact URI string.
        /// </summary>
        internal ArraySegment<byte> ReadEntry(string key)
        {
            return entries[key];
        }
    }
}

/// <summary>
/// Base for array providers that can fill new slots through an optional item factory. The mode
/// decides which concrete provider is created.
/// </summary>
internal abstract class ArrayFactory3<T> : IArrayProvider<T>
{
    protected readonly ResultFactory2<T> itemFactory;

    public abstract T[] ReadArray(int size);

    public abstract void Release();

    protected ArrayFactory3(ResultFactory2<T> itemFactory)
    {
        this.itemFactory = itemFactory;
    }

    public static IArrayProvider<T> Create(ArraySizeMode mode)
    {
        return ArrayFactory3<T>.Create(mode, null);
    }

    /// <summary>
    /// ExactSize and ExactOrGreaterSize each map to one implementation, and any other mode throws
    /// NotSupportedException naming the mode.
    /// </summary>
    public static IArrayProvider<T> Create(ArraySizeMode mode, ResultFactory2<T> itemFactory)
    {
        if (mode == ArraySizeMode.ExactSize)
        {
            return new FixedArrayFactory<T>(itemFactory);
        }
        if (mode == ArraySizeMode.ExactOrGreaterSize)
        {
            return new ResizableBuffer<T>(itemFactory);
        }
        throw new NotSupportedException(ResourceStrings2.GetString(-923558307) + mode.ToString());
    }

    /// <summary>
    /// Allocates or grows the array to at least size and never shrinks it. Only slots added by this
    /// call are filled from itemFactory. For example, with length 4 and size 6, slots 4 and 5 are
    /// created, while size 3 changes nothing.
    /// </summary>
    protected void EnsureCapacity(ref T[] array, int size)
    {
        int oldLength = 0;
        if (array == null)
        {
            array = new T[size];
        }
        else
        {
            oldLength = array.Length;
            if (oldLength < size)
            {
                Array.Resize<T>(ref array, size);
            }
        }
        // A new array counts as old length 0, so every slot gets filled. Without a factory, new
        // slots keep the default value of T.
        if (itemFactory != null && oldLength < size)
        {
            for (int i = oldLength; i < size; i++)
            {
                array[i] = itemFactory();
            }
        }
    }
}
