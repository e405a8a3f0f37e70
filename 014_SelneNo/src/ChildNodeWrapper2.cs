/*
 * Parses one tag-and-value entry from a byte stream and holds several smaller helpers alongside
 * it. ChildNodeWrapper2 owns a fixed set of child parsers. As each child finishes, EmitNode stores
 * its result in the current ConditionEntry, either as the tag or as a typed value, and pushes
 * parsed numbers onto a stack. BracketedTextReader copies bytes until an end token appears at
 * bracket depth zero. SvgImageExporter writes SVG either straight to the caller's stream or
 * through a temporary file that is then gzip-compressed into it. RowDecoderBase sums per-channel
 * differences between packed pixel values.
 */
using System;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// Rule node whose children each recognise one kind of value; their results all land in the shared
/// writer entry through EmitNode.
/// </summary>
internal sealed class ChildNodeWrapper2 : ChainedRuleBase, IValueStack
{
    /// <summary>
    /// Entry currently being filled: the tag comes from the tag scanner and the value and its kind
    /// from whichever value parser matched. A new entry is created on every ResetState.
    /// </summary>
    private ConditionEntry writer;

    /// <summary>
    /// Every number parsed in this entry is pushed here in order, so the most recent one is on top.
    /// </summary>
    private Stack<double> stack;

    public ChildNodeWrapper2(DecodeContext context, ChainedRuleBase parent, bool collectMarkers, bool markerFlag) : base(context, parent)
    {
        StartTokens = new byte[][]
        {
            Encoding.ASCII.GetBytes(StringDecoder.DecodeString(312507021))
        };
        EndTokens = new byte[][]
        {
            Encoding.ASCII.GetBytes(StringDecoder.DecodeString(312697376)),
            Encoding.ASCII.GetBytes(StringDecoder.DecodeString(312480908)),
            Encoding.ASCII.GetBytes(StringDecoder.DecodeString(312480898)),
            Encoding.ASCII.GetBytes(StringDecoder.DecodeString(312480771)),
            Encoding.ASCII.GetBytes("Four"),
            Encoding.ASCII.GetBytes("One"),
            Encoding.ASCII.GetBytes("Zero"),
            Encoding.ASCII.GetBytes("Positive"),
            Encoding.ASCII.GetBytes("Negative")
        };

        // Children are registered in this order. ResetState depends on the AsciiTextScanner
        // staying at index 0, so inserting a child ahead of it breaks that cast.
        List<PatternNode> list = new List<PatternNode>();
        list.Add(new AsciiTextScanner(this, context.GetSymbolsList()));
        list.Add(new EncodedBlockFilter(context, this));
        list.Add(new BracedBlockParser(this, context.GetSymbolsList()));
        list.Add(new BracketedTextReader(this, context.GetSymbolsList()));
        list.Add(new BalancedTextScanner(this, context.GetSymbolsList()));
        list.Add(new PageListContainer(context, this));
        list.Add(new AsciiTextReader(this, context.GetSymbolsList()));
        list.Add(new NumberTokenizer(this, context.GetSymbolsList()));

        // The marker collector is added only on request and always ahead of TextScanner3, so
        // TextScanner3 is last in either case; markerFlag is used only by this child.
        if (collectMarkers)
        {
            list.Add(new MarkerCollector(context, this, markerFlag));
        }

        list.Add(new TextScanner3(this, context.GetSymbolsList()));

        SetChildren(list.ToArray());
    }

    public ConditionEntry GetWriter()
    {
        return writer;
    }

    public void SetWriter(ConditionEntry value)
    {
        writer = value;
    }

    public Stack<double> GetStack()
    {
        return stack;
    }

    public void SetStack(Stack<double> value)
    {
        stack = value;
    }

    /// <summary>
    /// Starts a fresh entry and stack before the base reset, and re-enables the tag scanner so the
    /// next entry can capture a tag again.
    /// </summary>
    public override void ResetState()
    {
        writer = new ConditionEntry();
        stack = new Stack<double>();
        ((AsciiTextScanner)GetChildren()[0]).SetEnabled(true);
        base.ResetState();
    }

    protected override void OnByteConsumed(int position)
    {
        base.OnByteConsumed(position);
    }

    /// <summary>
    /// Dispatches on the runtime type of the finished child. The tag scanner sets only the tag. The
    /// three text readers set a String value, the braced and bracketed readers a Block value, and
    /// the remaining parsers Double, List, Markers or Binary. Any other node leaves the writer
    /// untouched but is still passed to the base.
    /// </summary>
    public override void EmitNode(object node)
    {
        AsciiTextScanner tagScanner;
        AsciiTextReader textReader;
        BalancedTextScanner balancedScanner;
        TextScanner3 textScanner;
        BracedBlockParser blockParser;
        BracketedTextReader bracketedReader;
        NumberTokenizer numberTokenizer;
        PageListContainer pageList;
        MarkerCollector markerCollector;
        EncodedBlockFilter encodedBlock;

        // The tag is stored first so that the number branch below can compare against it.
        if ((tagScanner = node as AsciiTextScanner) != null)
        {
            writer.SetTag(tagScanner.GetResult());
        }
        else if ((textReader = node as AsciiTextReader) != null)
        {
            writer.SetValue(textReader.GetText());
            writer.SetValueKind(ConditionKind.String);
        }
        else if ((balancedScanner = node as BalancedTextScanner) != null)
        {
            writer.SetValue(balancedScanner.GetText());
            writer.SetValueKind(ConditionKind.String);
        }
        else if ((textScanner = node as TextScanner3) != null)
        {
            writer.SetValue(textScanner.GetResult());
            writer.SetValueKind(ConditionKind.String);
        }
        else if ((blockParser = node as BracedBlockParser) != null)
        {
            writer.SetValue(blockParser.GetBlockText());
            writer.SetValueKind(ConditionKind.Block);
        }
        else if ((bracketedReader = node as BracketedTextReader) != null)
        {
            writer.SetValue(bracketedReader.GetCaptured());
            writer.SetValueKind(ConditionKind.Block);
        }
        else if ((numberTokenizer = node as NumberTokenizer) != null)
        {
            writer.SetValue(numberTokenizer.GetParsedValue());
            writer.SetValueKind(ConditionKind.Double);
            // Numbers are kept both as the entry value and on the stack, which survives until the
            // next ResetState.
            GetStack().Push(numberTokenizer.GetParsedValue());
            // For one fixed tag the number is also cast to int as the owner's data offset, e.g.
            // 12.9 becomes 12. EncodedBlockFilter later skips that many leading bytes of its
            // buffer.
            if (writer.GetTag() == StringDecoder.DecodeString(312480824))
            {
                GetOwner().SetDataOffset((int)numberTokenizer.GetParsedValue());
            }
        }
        else if ((pageList = node as PageListContainer) != null)
        {
            writer.SetValue(pageList.GetItemList());
            writer.SetValueKind(ConditionKind.List);
        }
        else if ((markerCollector = node as MarkerCollector) != null)
        {
            writer.SetValue(markerCollector.GetItems());
            writer.SetValueKind(ConditionKind.Markers);
        }
        else if ((encodedBlock = node as EncodedBlockFilter) != null)
        {
            writer.SetValue(encodedBlock.GetOutput());
            writer.SetValueKind(ConditionKind.Binary);
        }

        base.EmitNode(node);
    }
}

/// <summary>
/// Captures raw text up to its end token and tracks '[' (91) and ']' (93) nesting, so an end token
/// inside a nested bracket does not end the capture.
/// </summary>
internal sealed class BracketedTextReader : PatternNode
{
    private string captured;

    private StringBuilder builder;

    private int depth;

    public BracketedTextReader(PatternNode parent, byte[] symbols) : base(parent, symbols)
    {
        SetMatched(true);
        StartTokens = new byte[][]
        {
            Encoding.ASCII.GetBytes("StartArrayToken")
        };
        EndTokens = new byte[][]
        {
            Encoding.ASCII.GetBytes("EndArrayToken")
        };
        builder = new StringBuilder();
    }

    public string GetCaptured()
    {
        return captured;
    }

    public void SetCaptured(string value)
    {
        captured = value;
    }

    public override void ResetState()
    {
        captured = null;
        builder = new StringBuilder();
        depth = 0;
        base.ResetState();
    }

    /// <summary>
    /// The end token is reported only at the current position and only while depth is zero;
    /// otherwise matchIndex stays -1 and null is returned.
    /// </summary>
    protected override byte[] FindPattern(int position, out int matchIndex)
    {
        matchIndex = -1;
        byte[] token = Encoding.ASCII.GetBytes("EndArrayToken");
        if (ByteStringHelper.MatchesAt(SymbolsList, position, token))
        {
            if (depth == 0)
            {
                matchIndex = position;
                return token;
            }
        }

        return null;
    }

    /// <summary>
    /// Depth is adjusted before the byte is appended. For "[a]", depth goes to 1 at '[' and back to
    /// 0 at ']', so a later end token is accepted.
    /// </summary>
    protected override void Advance(int position)
    {
        if (SymbolsList[position] == 91)
        {
            depth++;
        }
        else if (SymbolsList[position] == 93)
        {
            depth--;
        }

        // Each byte is converted on its own as ASCII and appended to the builder.
        builder.Append(Encoding.ASCII.GetString(new byte[]
        {
            SymbolsList[position]
        }));

        base.Advance(position);
    }

    /// <summary>
    /// The captured text is published only here, so it stays null from ResetState until the capture
    /// finishes.
    /// </summary>
    protected override void Finish()
    {
        captured = builder.ToString();
        base.Finish();
    }
}

internal sealed class SvgImageExporter : VectorRasterizingExporter
{
    private SelneNo.Image sourceImage;

    protected override string FormatName()
    {
        return "Svg";
    }

    /// <summary>
    /// A vector image that has pending operations is refused even when it is an SvgImage; any other
    /// image is accepted only if it is an SvgImage.
    /// </summary>
    protected override bool CanSave(SelneNo.Image image, SelneNo.ImageOptionsBase options)
    {
        SelneNo.VectorImage vector = image as SelneNo.VectorImage;
        if (vector != null)
        {
            if (vector.HasOperations())
            {
                return false;
            }
        }

        return image is SelneNo.FileFormats.Svg.SvgImage;
    }

    protected override bool SupportsSeeking()
    {
        return true;
    }

    /// <summary>
    /// When the options request compression, the SVG goes to a randomly named temp file, which is
    /// rewound and gzip-compressed into the caller's stream. Otherwise it is written to the
    /// caller's stream directly.
    /// </summary>
    protected override void SaveImage(SelneNo.Image image, System.IO.Stream stream, SelneNo.ImageOptionsBase options, SelneNo.Rectangle bounds)
    {
        TraceHub.TraceInfo(StringDecoder.DecodeString(312536165), LogLevel.Info);
        System.IO.Stream stream2 = stream;
        string text = string.Empty;
        SelneNo.ImageOptions.SvgOptions svgOptions;
        bool flag = false;
        if (((ICompressible)options).Compress)
        {
            text = System.IO.Path.Combine(System.IO.Path.GetTempPath(), System.IO.Path.GetRandomFileName());
            flag = true;
            stream2 = new System.IO.FileStream(text, System.IO.FileMode.Create);
        }

        try
        {
            TraceHub.TraceInfo(StringDecoder.DecodeString(312536165), LogLevel.Info);
            SelneNo.FileFormats.Svg.SvgImage svg = image as SelneNo.FileFormats.Svg.SvgImage;
            svgOptions = options as SelneNo.ImageOptions.SvgOptions;
            // XMP metadata is generated from the image and stored on the options before saving, so
            // SaveSvg receives it.
            svgOptions.XmpData = SelneNo.Metadata.ImageMetadata.WriteXmpData(image, svgOptions);
            SelneNo.FileFormats.Svg.SvgImage.SaveSvg(stream2, svg, svgOptions, bounds);
            if (flag)
            {
                // After writing, the temp stream sits at its end; rewinding lets the compressor
                // read the whole SVG.
                stream2.Position = 0L;
                StreamContainerHelper.WriteCompressed(stream2, stream, "GZipSave");
            }
        }
        finally
        {
            try
            {
                // Only a temp stream is disposed and its file deleted; the caller's stream stays
                // open. Errors during this cleanup are suppressed.
                if (stream2 != stream)
                {
                    stream2.Dispose();
                    System.IO.File.Delete(text);
                }
            }
            catch
            {
            }
        }
    }

    /// <summary>
    /// Keeps the image so SaveCore can build its XMP data, because SaveCore receives only the page
    /// document.
    /// </summary>
    protected override void PrepareSave(SelneNo.Image image, System.IO.Stream stream, SelneNo.ImageOptionsBase options, ExporterBase.PageContext page, SelneNo.Rectangle bounds, bool hasPages)
    {
        sourceImage = image;
    }

    /// <summary>
    /// Renders the page document to SVG with the same optional temp-file-and-gzip path as
    /// SaveImage.
    /// </summary>
    protected override void SaveCore(ExporterBase.PageContext page, PaperSettings document, System.IO.Stream stream, SelneNo.ImageOptionsBase options, SelneNo.Rectangle bounds)
    {
        System.IO.Stream stream2 = stream;
        string text = string.Empty;
        bool flag = false;
        SelneNo.ImageOptions.SvgOptions svgOptions = (SelneNo.ImageOptions.SvgOptions)options;
        if (svgOptions.Compress)
        {
            text = System.IO.Path.Combine(System.IO.Path.GetTempPath(), System.IO.Path.GetRandomFileName());
            flag = true;
            stream2 = new System.IO.FileStream(text, System.IO.FileMode.Create);
        }

        try
        {
            svgOptions.XmpData = SelneNo.Metadata.ImageMetadata.WriteXmpData(sourceImage, svgOptions);
            RenderOptions renderOptions = svgOptions.BuildRenderingSettings();
            // A callback supplied in the options takes priority; otherwise a ResourceNameCallback
            // around the output stream is adapted.
            renderOptions.SetSvgRenderingCallback(svgOptions.SvgCallback ?? SelneNo.FileFormats.Svg.SvgResourceKeeperCallback.CreateAdapter(new ResourceNameCallback(stream2)));
            SvgExporter.WriteDocument(document, false, stream2, renderOptions);
            if (flag)
            {
                stream2.Position = 0L;
                StreamContainerHelper.WriteCompressed(stream2, stream, "GZipSave");
            }
        }
        finally
        {
            try
            {
                if (stream2 != stream)
                {
                    stream2.Dispose();
                    System.IO.File.Delete(text);
                }
            }
            catch
            {
            }
        }
    }

    private sealed class ResourceNameCallback : SelneNo.FileFormats.Svg.SvgResourceKeeperCallback
    {
        private readonly System.IO.Stream stream;

        public ResourceNameCallback(System.IO.Stream stream)
        {
            this.stream = stream;
        }

        /// <summary>
        /// Every image resource is embedded, and its suggested file name is returned unchanged.
        /// </summary>
        public override string OnImageResourceReady(byte[] data, SelneNo.FileFormats.Svg.SvgImageType imageType, string fileName, ref bool embed)
        {
            embed = true;
            return fileName;
        }
    }
}

/// <summary>
/// Requires exactly 65536 entries, one per possible 16-bit value; any other length throws
/// ArgumentException naming "buffer".
/// </summary>
[Api]
internal static class ArrayChecker
{
    [Api]
    public static void ValidateSixteenBitArray(int[] buffer)
    {
        if (buffer.Length != 65536)
        {
            throw new ArgumentException(null, "buffer");
        }
    }
}

internal class RowDecoderBase
{
    /// <summary>
    /// Splits both packed ints into four 8-bit channels, high byte first, and adds each channel
    /// difference to deltas[index*4 .. index*4+3]. For example, previous 0x01020304 and current
    /// 0x01020506 add 0, 0, 2, 2; equal inputs add nothing.
    /// </summary>
    protected static void AccumulateChannelDeltas(int previous, int current, IList<int> deltas, int index)
    {
        if (current != previous)
        {
            deltas[index << 2] += (current >> 24 & 255) - (previous >> 24 & 255);
            deltas[1 + (index << 2)] += (current >> 16 & 255) - (previous >> 16 & 255);
            deltas[2 + (index << 2)] += (current >> 8 & 255) - (previous >> 8 & 255);
            deltas[3 + (index << 2)] += (current & 255) - (previous & 255);
        }
    }

    /// <summary>
    /// Same as the int overload but with four 16-bit channels taken from bits 48–63, 32–47, 16–31
    /// and 0–15.
    /// </summary>
    protected static void AccumulateChannelDeltas(long previous, long current, IList<long> deltas, int index)
    {
        if (current != previous)
        {
            deltas[index << 2] += (current >> 48 & 65535L) - (previous >> 48 & 65535L);
            deltas[1 + (index << 2)] += (current >> 32 & 65535L) - (previous >> 32 & 65535L);
            deltas[2 + (index << 2)] += (current >> 16 & 65535L) - (previous >> 16 & 65535L);
            deltas[3 + (index << 2)] += (current & 65535L) - (previous & 65535L);
        }
    }
}

[Tag("This class not in use. Remove this attribute when this class in use.")]
internal sealed class SuffixAppender
{
    public string AppendSuffix(string value)
    {
        // A null value yields just the suffix, because string concatenation treats null as empty.
        return value + "LzwEncoder";
    }
}

/// <summary>
/// Base for gradient descriptions: it holds the ShapeKind given at construction and requires
/// subclasses to supply ToString.
/// </summary>
internal abstract class GradientBase
{
    private ShapeKind context;

    public abstract override string ToString();

    protected GradientBase(ShapeKind context)
    {
        this.context = context;
    }

    public ShapeKind GetContext()
    {
        return context;
    }
}
