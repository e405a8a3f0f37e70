/*
 * Holds a set of small internal types that share no calls with one another: an abstract
 * keyed-value style base, a loader that turns a text source into image bytes, a three-way
 * enum/string converter, a style-name registry descriptor, hash-based GUID helpers, a tree-walking
 * reader that skips nested blocks and builds error locations, an EMF+ custom line cap reader and
 * writer, LZW options for TIFF strips, and a few fixed-value holders. Each type plugs into the
 * base class or interface it derives from, and only a few hold state beyond their constructor
 * arguments.
 */
using System;
using System.IO;
using System.Net;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using SelneNo;
using SelneNo.FileFormats.Emf.EmfPlus.Consts;
using SelneNo.FileFormats.Emf.EmfPlus.Objects;
using SelneNo.ImageOptions;
using Newtonsoft.Json;

/// <summary>
/// Abstract value that carries a short code alongside typed get/set accessors keyed by short;
/// derived classes decide what each key means, while this base only stores the code and always
/// passes 1 to ValueBase.
/// </summary>
internal abstract class LineStyleBase : ValueBase
{
    private short code;

    public abstract void SetFloatValue(short key, float value);
    public abstract float GetFloatValue(short key);
    public abstract void SetIntValue(short key, int value);
    public abstract int GetIntValue(short key);
    public abstract void SetStringValue(short key, string value);
    public abstract string GetStringValue();
    public abstract LocalizedText GetDescriptor();
    public abstract QuadBundle GetMapping();
    public abstract BoundsValue GetOptions();
    public abstract KilPair2 GetPair();

    protected LineStyleBase(short id) : base(1)
    {
        code = id;
    }

    public short GetCode2()
    {
        return code;
    }
}

/// <summary>
/// Turns the text carried by an event into image bytes, which are taken from Base64 embedded in the
/// text, from a local or relative file, or from a network download.
/// </summary>
internal sealed class ImageDataLoader : LoaderBase, Document2
{
    /// <summary>
    /// Tries the embedded form first: the text must contain the first marker and, at or after it,
    /// the second marker, and only then is it stripped by one pattern and matched by a
    /// case-insensitive one whose named group is Base64-decoded. When either marker is missing or
    /// the match fails, the text is treated as a URI instead.
    /// </summary>
    private static byte[] LoadData(string source)
    {
        int startIndex = source.IndexOf(StringDecoder.DecodeString(312813849));
        Match match;
        if (startIndex >= 0)
        {
            if (source.IndexOf(StringDecoder.DecodeString(312813869), startIndex) >= 0)
            {
                source = Regex.Replace(source, StringDecoder.DecodeString(312813886), string.Empty);
                Regex regex = new Regex(StringDecoder.DecodeString(312813873), RegexOptions.IgnoreCase);
                match = regex.Match(source);
                if (match.Success)
                {
                    return Convert.FromBase64String(match.Groups[StringDecoder.DecodeString(312690315)].Value);
                }
            }
        }

        // RelativeOrAbsolute lets bare paths through; absolute file URIs are read by LocalPath,
        // while relative ones keep their text as written because LocalPath is only valid on
        // absolute URIs.
        Uri uri = new Uri(source, UriKind.RelativeOrAbsolute);
        if (uri.IsFile || !uri.IsAbsoluteUri)
        {
            return DataHelper.ReadFile(uri.IsAbsoluteUri ? uri.LocalPath : uri.OriginalString);
        }

        return DownloadData(uri).ToArray();
    }

    /// <summary>
    /// Sends a request with the default credentials to learn the response URI, which after any
    /// redirect is the final address, then downloads that address in full with a WebClient that
    /// also uses default credentials and wraps the bytes in a MemoryStream.
    /// </summary>
    private static MemoryStream DownloadData(Uri uri)
    {
        WebRequest webRequest = WebRequest.Create(uri);
        webRequest.Credentials = CredentialCache.DefaultCredentials;
        using (WebResponse httpWebResponse = webRequest.GetResponse())
        {
            using (Stream responseStream = httpWebResponse.GetResponseStream())
            {
                Uri responseUri = httpWebResponse.ResponseUri;
                using (WebClient webClient = new WebClient())
                {
                    webClient.UseDefaultCredentials = true;
                    return new MemoryStream(webClient.DownloadData(responseUri));
                }
            }
        }
    }

    /// <summary>
    /// Null or empty text gives a payload with null bytes instead of reaching LoadData, where the
    /// Uri constructor would throw on such input.
    /// </summary>
    public TextPayload CreateImageFromSource(object sender, TextEventArgs args)
    {
        if (args.GetText() == null || args.GetText().Length == 0)
        {
            return new TextPayload((byte[])null);
        }

        return new TextPayload(LoadData(args.GetText()));
    }
}

/// <summary>
/// Maps the three pen alignment members of DataFormat to fixed strings and back.
/// </summary>
internal sealed class EnumStringConverter3 : ValueConverter<DataFormat>
{
    public override string Encode(DataFormat value)
    {
        switch (value)
        {
            case DataFormat.PenAlignmentCenter:
                return StringDecoder.DecodeString(312694298);
            case DataFormat.PenAlignmentInset:
                return StringDecoder.DecodeString(312699297);
            case DataFormat.PenAlignmentOutset:
                return StringDecoder.DecodeString(312699313);
            default:
                throw new ArgumentException(StringDecoder.DecodeString(312690325));
        }
    }

    public override bool TryParse(string value, out DataFormat enumValue)
    {
        // Matching ignores case by lowering the input first; a null value throws
        // NullReferenceException here, and any unmatched string throws ArgumentException instead
        // of returning false.
        string str = value.ToLower();
        if (str == StringDecoder.DecodeString(312694298))
        {
            enumValue = DataFormat.PenAlignmentCenter;
            return true;
        }

        if (str == StringDecoder.DecodeString(312699297))
        {
            enumValue = DataFormat.PenAlignmentInset;
            return true;
        }

        if (str == StringDecoder.DecodeString(312699313))
        {
            enumValue = DataFormat.PenAlignmentOutset;
            return true;
        }

        throw new ArgumentException(StringDecoder.DecodeString(312690325));
    }
}

internal sealed class DoublePoint4 : DrawingObject
{
    private double horizontal;
    private double vertical;

    public DoublePoint4(double x, double y)
    {
        horizontal = x;
        vertical = y;
    }

    public double GetHorizontal()
    {
        return horizontal;
    }

    public double GetVertical()
    {
        return vertical;
    }
}

/// <summary>
/// Describes a non-empty property whose accepted names map through a shared static registry to
/// three standard style values, with the primary style as the value created by default.
/// </summary>
internal sealed class MarqueeStyleDescriptor : NamedValueReader
{
    private static Registry<ValueBase> lookup;

    /// <summary>
    /// Built once per AppDomain before first use, so every instance hands out the same registry
    /// from GetLookup.
    /// </summary>
    static MarqueeStyleDescriptor()
    {
        lookup = new Registry<ValueBase>();
        lookup.Add(StringDecoder.DecodeString(312695036), ValueCatalog.StandardProperties.PrimaryStyle);
        lookup.Add(StringDecoder.DecodeString(312698380), ValueCatalog.StandardProperties.SecondaryStyle);
        lookup.Add(StringDecoder.DecodeString(312695156), ValueCatalog.StandardProperties.TertiaryStyle);
    }

    [SpecialName]
    public override string GetName()
    {
        return StringDecoder.DecodeString(312676250);
    }

    [SpecialName]
    public override CssProperty GetKind()
    {
        return CssProperty.MarqueeStyle;
    }

    [SpecialName]
    public override bool IsEmptyAllowed()
    {
        return false;
    }

    public override ValueBase CreateRoot()
    {
        return ValueCatalog.StandardProperties.PrimaryStyle;
    }

    public override Registry<ValueBase> GetLookup()
    {
        return lookup;
    }
}

internal static class GuidHelper
{
    /// <summary>
    /// Builds a GUID from a hash of the whole array; the Guid constructor throws unless the hash is
    /// exactly 16 bytes long.
    /// </summary>
    public static Guid ParseGuid(byte[] data)
    {
        return ParseGuid(data, 0, data.Length);
    }

    public static Guid ParseGuid(Stream stream)
    {
        // Hashes the stream from offset 0 for its whole length, cast to int.
        return ParseGuid(stream, 0, (int)stream.Length);
    }

    public static Guid ParseGuid(byte[] data, int offset, int count)
    {
        HashComputer hasher = new HashComputer();
        return new Guid(hasher.ComputeHash(data, offset, count));
    }

    public static Guid ParseGuid(Stream stream, int offset, int count)
    {
        HashComputer hasher = new HashComputer();
        return new Guid(hasher.ComputeHash(stream, offset, count));
    }
}

[Tag]
internal sealed partial class NotSupportedImageExporter : IImageExporter
{
    /// <summary>
    /// Forwards with Rectangle.Empty as the bounds argument of the four-argument overload.
    /// </summary>
    public void Export(Image image, Stream stream, ImageOptionsBase options)
    {
        Export(image, stream, options, Rectangle.Empty);
    }
}

[Tag]
internal sealed class Defaults4
{
    /// <summary>
    /// PrimaryName and SecondaryName read the same string id, so the two values are always equal.
    /// </summary>
    public static readonly string PrimaryName = StringDecoder.DecodeString(312607342);
    public static readonly string SecondaryName = StringDecoder.DecodeString(312607342);
    public static readonly string TertiaryName = StringDecoder.DecodeString(312607308);
    public static readonly int FirstLimit = 26;
    public static readonly int SecondLimit = 11;
}

/// <summary>
/// Reader that takes its tokens from an IAttributeStore, where the node at index 1 is the current
/// one, and maps tree positions into error messages and locations.
/// </summary>
internal sealed class ScannerState : ReaderBase
{
    protected internal IAttributeStore InnerSource;

    public ScannerState(IAttributeStore source)
    {
        SetInnerSource(source);
    }

    public ScannerState(IAttributeStore source, ParserState3 state) : base(state)
    {
        SetInnerSource(source);
    }

    private IAttributeStore GetInnerSource()
    {
        return InnerSource;
    }

    private void SetInnerSource(IAttributeStore source)
    {
        InnerSource = source;
    }

    [SpecialName]
    public override string GetSourceName()
    {
        return InnerSource.GetSourceName();
    }

    protected override object GetCurrentToken(ICounterState state)
    {
        return ((IAttributeStore)state).GetValueAt(1);
    }

    protected override object CreateIndexError(ICounterState state, ReaderException error, int index, Diagnostics2 diagnostics)
    {
        // The message is the token's name from GetTokenNames, at the failing index, set between a
        // fixed prefix and suffix.
        string message = StringDecoder.DecodeString(312693079) + GetTokenNames()[index] + StringDecoder.DecodeString(312691303);
        return new ErrorResult(new TokenSpan(index, message));
    }

    public override void ResetScanner()
    {
        // After the base state is reset the source is rewound to 0; a null source is skipped so a
        // reader built without one can still be reset.
        base.ResetScanner();
        if (InnerSource != null)
        {
            InnerSource.Rewind(0);
        }
    }

    public override void SkipBlock(ICounterState state)
    {
        // Clears the match and lookahead flags before moving, since those flags describe a token
        // this method is about to pass.
        ScanFlags.HasMatched = false;
        ScanFlags.HasLookahead = false;
        object node = InnerSource.GetValueAt(1);
        // A node with no children is passed with a single Reset call.
        if (InnerSource.GetAccessor().GetChildCount(node) == 0)
        {
            InnerSource.Reset();
            return;
        }

        // Each pass calls Reset and reads the node at index 1 again; position 2 raises depth and 3
        // lowers it, and the loop ends on NoValue or when a 3 brings depth back to 0. For
        // positions 2, 2, 3, 3 read after the first node, depth runs 1, 2, 1, 0 and the loop stops
        // at the second 3, which the closing Reset then passes.
        int depth = 0;
        int position = InnerSource.GetAccessor().GetPosition(node);
        while (position != Defaults3.NoValue && (position != 3 || depth != 0))
        {
            InnerSource.Reset();
            node = InnerSource.GetValueAt(1);
            position = InnerSource.GetAccessor().GetPosition(node);
            if (position == 2)
            {
                depth++;
            }
            else if (position == 3)
            {
                depth--;
            }
        }

        InnerSource.Reset();
    }

    [SpecialName]
    public override ICounterState GetInput()
    {
        return InnerSource;
    }

    protected internal override void RaiseError(ICounterState state, int index, Diagnostics2 diagnostics)
    {
        // The state must be an IAttributeStore, or the cast throws InvalidCastException before
        // TaggedEntry is raised.
        throw new TaggedEntry(index, (IAttributeStore)state);
    }

    public override string BuildLocationString(ReaderException error)
    {
        // Joins file name, separator, an optional fallback marker, row and column in that order;
        // the marker part is empty unless the error is a fallback.
        string[] parts = new string[7];
        parts[0] = GetSourceFileName();
        parts[1] = StringDecoder.DecodeString(312693408);
        parts[2] = error.IsFallback ? StringDecoder.DecodeString(312693327) : string.Empty;
        parts[3] = StringDecoder.DecodeString(312691279);
        parts[4] = error.GetRow().ToString();
        parts[5] = StringDecoder.DecodeString(312691267);
        parts[6] = error.GetColumn().ToString();
        return string.Concat(parts);
    }

    public override string ResolveLocation(ReaderException error, string[] names)
    {
        // Prefers the accessor's query for the failing node; when that gives null, falls back to a
        // TokenSpan made from the node's position and name before the base class formats the
        // location.
        IObjectAccessor accessor = ((IAttributeStore)error.GetSource()).GetAccessor();
        error.SetInfo(accessor.ToQuery(error.GetData()));
        if (error.GetInfo() == null)
        {
            error.SetInfo(new TokenSpan(accessor.GetPosition(error.GetData()), accessor.GetNodeName(error.GetData())));
        }

        return base.ResolveLocation(error, names);
    }

    /// <summary>
    /// Both writers tag the text with the current node at index 1, so they label whatever the
    /// reader is on at the time of the call.
    /// </summary>
    public void WriteLabel(string text, int index)
    {
        base.WriteLabel(text, index, InnerSource.GetValueAt(1));
    }

    public void WriteAnnotation(string text, int index)
    {
        base.WriteAnnotation(text, index, InnerSource.GetValueAt(1));
    }
}

internal static class CustomLineCapSerializer2
{
    /// <summary>
    /// Reads the graphics version, then an int type that picks the data reader; a type matching
    /// neither case leaves CustomLineCapData null.
    /// </summary>
    public static EmfPlusCustomLineCap ReadCustomLineCap(BinaryReader reader)
    {
        EmfPlusCustomLineCap lineCap = new EmfPlusCustomLineCap();
        lineCap.Version = EmfPlusVersionCodec.ReadGraphicsVersion(reader);
        lineCap.Type = (EmfPlusCustomLineCapDataType)reader.ReadInt32();
        EmfPlusCustomBaseLineCap data = null;
        switch (lineCap.Type)
        {
            case EmfPlusCustomLineCapDataType.CustomLineCapDataTypeDefault:
                data = EmfPlusCustomLineCapSerializer.ReadCustomLineCapData(reader);
                break;
            case EmfPlusCustomLineCapDataType.CustomLineCapDataTypeAdjustableArrow:
                data = EmfPlusCustomLineCapArrowIO.ReadCustomLineCapArrow(reader);
                break;
        }

        lineCap.CustomLineCapData = data;
        return lineCap;
    }

    /// <summary>
    /// Writes fields in the order the reader expects: version, type as int, then the data for that
    /// type, which is passed on after an as cast to the type-specific data class.
    /// </summary>
    public static void WriteCustomLineCap(EmfPlusCustomLineCap lineCap, BinaryWriter writer)
    {
        EmfPlusVersionCodec.WriteGraphicsVersion(lineCap.Version, writer);
        writer.Write((int)lineCap.Type);
        switch (lineCap.Type)
        {
            case EmfPlusCustomLineCapDataType.CustomLineCapDataTypeDefault:
                EmfPlusCustomLineCapSerializer.WriteCustomLineCapData(lineCap.CustomLineCapData as EmfPlusCustomLineCapData, writer);
                break;
            case EmfPlusCustomLineCapDataType.CustomLineCapDataTypeAdjustableArrow:
                EmfPlusCustomLineCapArrowIO.WriteCustomLineCapArrow(lineCap.CustomLineCapData as EmfPlusCustomLineCapArrowData, writer);
                break;
        }
    }
}

/// <summary>
/// Opt-in JSON serialization stores only CodeLength, so the loader's other state is rebuilt through
/// the constructor and ProcessHeader, not restored.
/// </summary>
[JsonObject(MemberSerialization.OptIn)]
internal sealed class LzwCompressionOptions : TiffRasterLoader2
{
    /// <summary>
    /// Starts at 8 and is handed to each new LzwDecoder that ProcessHeader creates.
    /// </summary>
    private int codeLength = 8;

    public LzwCompressionOptions(TiffOptions options, int width, int height, LoadOptions loadOptions) : base(options, width, height, loadOptions)
    {
    }

    [JsonConstructor]
    private protected LzwCompressionOptions()
    {
    }

    [JsonProperty]
    public int CodeLength
    {
        get
        {
            return codeLength;
        }
        set
        {
            codeLength = value;
        }
    }

    /// <summary>
    /// Must run before DecodeBlock, because it creates and initializes the decoder that DecodeBlock
    /// calls; a second call replaces the decoder.
    /// </summary>
    public override void ProcessHeader(TiffStripDecoder header)
    {
        decoder = new LzwDecoder(header, CodeLength);
        decoder.Initialize();
    }

    public override ResultInfo DecodeBlock(byte[] data, int count)
    {
        return decoder.Decode(data, count);
    }
}

[Tag]
internal sealed class FactoryProvider : IHasTransformer
{
    /// <summary>
    /// Returns a new CadPointEntity on every call, so callers never share one instance.
    /// </summary>
    public StyledElement GetTransformer()
    {
        return new CadPointEntity();
    }
}
