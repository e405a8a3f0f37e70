/*
 * Supplies parts of a document viewer's rendering path: a TIFF page source, PDF renderers for
 * presentations and mail, and a factory that picks a PNG, JPEG or HTML renderer from the runtime
 * type of the view options and wraps it in transform decorators. A PDF writer renders into memory,
 * lets a page processor edit the result, then saves it to a stream taken from a factory and always
 * releases that stream. Alongside sit CSS parsing helpers, a box-keyword value, a margin value
 * type, option holders with defaults, an archive encryption probe and a key deriver that falls
 * back from Rfc2898DeriveBytes after a failure.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using SelneNo.FileFormats.Tiff;
using Aspose.Slides;
using Aspose.Slides.Export;
using GalnoRas.Viewer.Exceptions;
using GalnoRas.Viewer.Fonts;
using GalnoRas.Viewer.Interfaces;
using GalnoRas.Viewer.Logging;
using GalnoRas.Viewer.Options;

/// <summary>
/// Counts items by asking the slice-backed base for its target and returning that target's length.
/// </summary>
internal sealed class ItemCounter : ContentComponentBase
{
    public ItemCounter( StringSlice slice ) : base( slice )
    {
    }

    public int CountItems()
    {
        return GetTarget().GetLength();
    }
}

[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto, CharSet = System.Runtime.InteropServices.CharSet.Auto)]
internal static class StringBuilderHelper
{
    /// <summary>
    /// Appends the tail of s that starts at startIndex, so "margin" with startIndex 3 appends
    /// "gin". A startIndex equal to s.Length appends nothing, and a larger one makes the count
    /// negative, which StringBuilder.Append rejects with an exception.
    /// </summary>
    internal static StringBuilder AppendSuffix(StringBuilder sb, String s, Int32 startIndex)
    {
        return sb.Append(s, startIndex, s.Length - startIndex);
    }
}

/// <summary>
/// Page source for TIFF images, where each TIFF frame is one viewer page.
/// </summary>
internal sealed class TiffPageSource : ImageHandlerBase<TiffImage>
{
    public TiffPageSource( ILogger logger ) : base( logger )
    {
    }

    protected override int GetPageCount()
    {
        // A payload whose Frames array is null counts as zero pages rather than throwing.
        return Payload().Frames == null ? 0 : Payload().Frames.Length;
    }

    protected override TiffImage LoadImage( BaseViewOptions viewOptions )
    {
        // The loader detects the real format from the content, so the check below can reject a
        // stream that decodes as a different image type.
        SelneNo.Image bitmap = ImageLoader3.Load( SourceStream(), ResourceLoader.ReadFlagOne(), ContentTypeInfo.GetInstance().GetCopyrightNotice() );

        if ( bitmap.FileFormat != SelneNo.FileFormat.Tiff )
        {
            String actualFormatText = bitmap.FileFormat.ToString( StringTable.Lookup( 678511472 ) ).ToUpper();
            // The decoded image is disposed before throwing, because it is never returned to the
            // caller and would otherwise stay open.
            bitmap.Dispose();
            throw new GalnoRasViewerException( String.Format( "File content type '{0}' does not match the expected file format.", actualFormatText ) );
        }

        return bitmap as TiffImage;
    }

    /// <summary>
    /// Page numbers are 1-based: page 1 reads Frames[0], and page 0 or a number above the frame
    /// count throws from the array index.
    /// </summary>
    protected override GridDimensions GetPageSize( Int32 pageNumber )
    {
        TiffFrame sourcePage = Payload().Frames[ pageNumber - 1 ];

        return new GridDimensions( sourcePage.Width, sourcePage.Height );
    }
}

/// <summary>
/// Renders a presentation to PDF, first turning viewer page numbers into the 1-based slide numbers
/// that the presentation's Save method takes.
/// </summary>
internal sealed class PresentationPdfExporter : PdfViewRenderer
{
    private readonly PresentationPageSource _viewInfoService;

    private PresentationPageSource ViewInfoService => this._viewInfoService;

    protected internal override void RenderPages( Int32[] pageNumbers, Stream outputStream )
    {
        Int32[] userPageNumbers = GetUserPageNumbers( pageNumbers );
        SavePageToPdf( userPageNumbers, outputStream );
    }

    /// <summary>
    /// Each viewer page number is mapped through the page source; GetSlideIndex is used as
    /// zero-based here, so a page whose slide index is 2 becomes slide 3 in the output array.
    /// </summary>
    private Int32[] GetUserPageNumbers( Int32[] pageNumbers )
    {
        Int32[] userPageNumbers = new Int32[ pageNumbers.Length ];

        for ( Int32 i = 0; i < pageNumbers.Length; i++ )
        {
            userPageNumbers[ i ] = ViewInfoService.GetSlideIndex( pageNumbers[ i ] ) + 1;
        }

        return userPageNumbers;
    }

    private void SavePageToPdf( Int32[] pageNumbers, Stream outputStream )
    {
        // Looks up, by reflection, the Save overload that takes save options, so comments, notes,
        // fonts and resolution can be applied; if the payload type has no such overload, the else
        // branch saves with defaults.
        MethodInfo saveMethod = ViewInfoService.Payload().GetType().GetMethod( "Save", new[]
        {
            typeof( Stream ),
            typeof( Int32[] ),
            typeof( SaveFormat ),
            typeof( ISaveOptions )
        } );

        // Check if the "Save" method with the expected signature is available.
        if ( saveMethod != null )
        {
            Boolean showComments = false;

            // Check for comments if the viewer should render them.
            if ( this.pdfOptions.RenderComments )
            {
                // The scan stops at the first slide that has comments, because one such slide is
                // enough to reserve the comments area for the whole export.
                foreach ( ISlide slide in ViewInfoService.Payload().Slides )
                {
                    if ( !EnumerableExtensions.IsEmptySequence( slide.GetSlideComments( null ) ) )
                    {
                        showComments = true;
                        break;
                    }
                }
            }

            // Configure the PDF options.
            PdfOptions pdfOptions = GetPdfOptions( showComments );

            // Convert the presentation to the PDF document.
            saveMethod.Invoke( ViewInfoService.Payload(), new Object[] { outputStream, pageNumbers, SaveFormat.Pdf, pdfOptions } );
        }
        else
        {
            // Without the options overload, comment, note, hidden-slide, font and resolution
            // settings are not applied.
            ViewInfoService.Payload().Save( outputStream, pageNumbers, SaveFormat.Pdf );
        }
    }

    /// <summary>
    /// Turns the viewer's PDF options into the presentation library's PdfOptions; the showComments
    /// flag comes from the slide scan in SavePageToPdf.
    /// </summary>
    private PdfOptions GetPdfOptions( Boolean showComments )
    {
        var pdfOptions = new PdfOptions();

        pdfOptions.ShowHiddenSlides = this.pdfOptions.RenderHiddenPages;
        // When no default font name is configured, a fixed font name from the string table is used
        // instead.
        pdfOptions.DefaultRegularFont = this.pdfOptions.DefaultFontName ?? StringTable.Lookup( 678674210 );

        // A resolution of zero or less leaves the library's own SufficientResolution in place.
        if ( this.pdfOptions.PresentationOptions.Resolution.Value > 0 )
        {
            pdfOptions.SufficientResolution = this.pdfOptions.PresentationOptions.Resolution.Value;
        }

        // Configure the layout options for comments and notes.
        if ( showComments || this.pdfOptions.RenderNotes )
        {
            var layoutOptions = new NotesCommentsLayoutingOptions();

            if ( showComments )
            {
                layoutOptions.CommentsPosition = CommentsPositions.Right;
                // Shows comments even when they have no author.
                layoutOptions.ShowCommentsByNoAuthor = true;
            }

            if ( this.pdfOptions.RenderNotes )
            {
                layoutOptions.NotesPosition = NotesPositions.BottomFull;
            }

            pdfOptions.SlidesLayoutOptions = layoutOptions;
        }

        return pdfOptions;
    }
}

/// <summary>
/// Chooses a page renderer from the runtime type of the view options, and wraps it in a
/// post-processing decorator only when some transform is requested.
/// </summary>
internal sealed class ViewOptionsPipelineFactory : IRendererFactory
{
    public ViewOptionsPipelineFactory()
    {
    }

    public IPageRenderer CreateRenderer(IViewerDocument document, ViewOptions viewOptions)
    {
        IPageRenderer pipeline;

        // Each case calls the GetImageProcessPipeline overload for its own options type; an
        // options type matching none of the cases gets the shared NullPageHandler.Instance.
        switch (viewOptions)
        {
            case PngViewOptions options:
                pipeline = GetImageProcessPipeline(document, options);
                break;

            case JpgViewOptions options:
                pipeline = GetImageProcessPipeline(document, options);
                break;

            case HtmlViewOptions options:
                pipeline = GetImageProcessPipeline(document, options);
                break;

            default:
                pipeline = NullPageHandler.Instance;
                break;
        }

        return pipeline;
    }

    private IPageRenderer GetImageProcessPipeline(IViewerDocument document, HtmlViewOptions viewOptions)
    {
        IPageRenderer pipeline = HtmlViewFactory.CreateView(document, viewOptions);

        // The null handler is compared by reference and returned as is, so no decorator is built
        // around a renderer that does nothing.
        if (pipeline != NullPageHandler.Instance)
        {
            var converterOptions = GetConverterOptions(viewOptions);

            // With no rotations, watermark or minification the base HTML renderer is returned
            // unwrapped.
            if (converterOptions.Count > 0)
            {
                var convertingAtomDefinition = new StringTransformChain(converterOptions);
                pipeline = new TextResourceWriter(pipeline, convertingAtomDefinition);
            }
        }

        return pipeline;
    }

    private IPageRenderer GetImageProcessPipeline(IViewerDocument document, PngViewOptions viewOptions)
    {
        IPageRenderer pipeline = PngConverter.Build(document, viewOptions);

        if (pipeline != NullPageHandler.Instance)
        {
            // Width and height are passed in separately so the shared helper can build the crop
            // step from them together with the max-size limits.
            var converterOptions = GetConverterOptions(viewOptions, viewOptions.Width, viewOptions.Height);

            if (converterOptions.Count > 0)
            {
                var convertingAtomDefinition = new ImageConvertingAtomDefinition(converterOptions);
                pipeline = new TransformStreamProcessor(pipeline, convertingAtomDefinition);
            }
        }

        return pipeline;
    }

    private IPageRenderer GetImageProcessPipeline(IViewerDocument document, JpgViewOptions viewOptions)
    {
        IPageRenderer pipeline = JpgConverter.Build(document, viewOptions);

        if (pipeline != NullPageHandler.Instance)
        {
            var converterOptions = GetConverterOptions(viewOptions, viewOptions.Width, viewOptions.Height);

            if (converterOptions.Count > 0)
            {
                var convertingAtomDefinition = new ImageConvertingAtomDefinition(converterOptions);
                // The JPEG decorator also takes the quality setting, which the PNG path in the
                // method above has no use for.
                pipeline = new JpgConvertingAtom(pipeline, convertingAtomDefinition, viewOptions.Quality);
            }
        }

        return pipeline;
    }

    /// <summary>
    /// Builds the ordered image transforms: crop or resize first, then page rotations, then the
    /// watermark. Crop is added when any of width, height, max width or max height is positive, so
    /// with width 800 and the rest 0 a crop of (800, 0, 0, 0) is added.
    /// </summary>
    private List<INodeReplacer> GetConverterOptions(ViewOptions viewOptions, int optionsWidth, int optionsHeight)
    {
        var converterOptions = new List<INodeReplacer>();

        var maxSizeOptions = viewOptions as IMaxSizeOptions;
        if (optionsWidth > 0 || optionsHeight > 0 || maxSizeOptions.MaxWidth > 0 || maxSizeOptions.MaxHeight > 0)
        {
            converterOptions.Add(new CropOperation(optionsWidth, optionsHeight, maxSizeOptions.MaxWidth, maxSizeOptions.MaxHeight));
        }

        if (viewOptions.PageRotations.Count > 0)
        {
            converterOptions.Add(new RotationLookup(viewOptions.PageRotations));
        }

        if (viewOptions.Watermark != null)
        {
            // The watermark transform gets the font sources configured on the shared
            // FontConfigurator, so the watermark text can use the same custom fonts as the rest of
            // rendering.
            IEnumerable<IFontSource> fontSources = FontConfigurator.Instance.FontSources;
            converterOptions.Add(new WatermarkTransform(viewOptions.Watermark, fontSources));
        }

        return converterOptions;
    }

    /// <summary>
    /// Builds the HTML transforms in order: rotation rewriting, then a watermark that also receives
    /// the rotations, then minification last.
    /// </summary>
    private List<IMessageFormatter> GetConverterOptions(HtmlViewOptions viewOptions)
    {
        var converterOptions = new List<IMessageFormatter>();

        if (viewOptions.PageRotations.Count > 0)
        {
            converterOptions.Add(new RotationHtmlRewriter(viewOptions.PageRotations));
        }

        if (viewOptions.Watermark != null)
        {
            converterOptions.Add(new WatermarkRenderer(viewOptions.Watermark, viewOptions.PageRotations));
        }

        if (viewOptions.Minify)
        {
            converterOptions.Add(new MinfyQuavaLioptions());
        }

        return converterOptions;
    }
}

internal sealed class ProcessorList : List<ConversionContext>
{
    public ProcessorList()
    {
    }
}

/// <summary>
/// Reports file info for archives of a fixed file type, with the Encrypted flag read from the
/// archive itself.
/// </summary>
internal sealed class ArchiveFileInfoFactory : IFileInfoProvider
{
    private readonly GalnoRas.Viewer.FileType fileType;

    public ArchiveFileInfoFactory(GalnoRas.Viewer.FileType fileType)
    {
        this.fileType = fileType;
    }

    public GalnoRas.Viewer.Results.FileInfo GetFileInfo(Func<Stream> streamFactory, Action<IDisposable> resourceUsed)
    {
        var fileInfo = new GalnoRas.Viewer.Results.FileInfo(fileType);

        fileInfo.Encrypted = IsEncrypted(streamFactory);

        return fileInfo;
    }

    /// <summary>
    /// The stream is rewound before reading and again in finally, so the archive probe starts at
    /// the beginning and later readers of the same stream also start there, even when the probe
    /// throws.
    /// </summary>
    private Boolean IsEncrypted(Func<Stream> streamFactory)
    {
        Stream stream = streamFactory();

        StreamExtensions.RewindIfSeekable( stream );

        try
        {
            Aspose.Zip.ArchiveInfo.ArchiveInstanceInfo archiveInfo = Aspose.Zip.ArchiveInfo.ArchiveInstanceInfo.GetArchiveInstanceInfo( stream );
            // An archive counts as encrypted when either its content or its file names are
            // encrypted.
            return archiveInfo.IsContentEncrypted || archiveInfo.AreFileNamesEncrypted;
        }
        finally
        {
            StreamExtensions.RewindIfSeekable( stream );
        }
    }
}

internal static class CssLengthParser
{
    /// <summary>
    /// Checks what follows a parsed value: end of input or a semicolon accepts the result, and any
    /// other token records an error and returns null.
    /// </summary>
    private static TItem EnsureEndSignColonIfNeeded<TItem>(CssTokenStream reader, ComponentValueItem foundComponentValue, TItem result, RuleCollection errorBuilder)
        where TItem : class, ITextNode
    {
        reader.ConsumeWhitespace();

        if (reader.IsAtEnd())
        {
            return result;
        }

        ComponentValueItem nextComponentValue = reader.Read();

        if (nextComponentValue.GetValueType() == GalnoRas.HtmlCss.Css.Parsing.ComponentValueType.PreservedToken && nextComponentValue.GetPreservedToken().GetTokenType() == CssTokenType.SemicolonToken)
        {
            // The semicolon is pushed back so the caller, not this helper, consumes the
            // declaration terminator.
            reader.Rewind(1);
            return result;
        }

        errorBuilder.Add(new FileLocation(nextComponentValue.GetTarget(), $"Unexpected token found: '{foundComponentValue.GetValueType()}' `{foundComponentValue}`; Next token found: '{nextComponentValue.GetValueType()}' `{nextComponentValue}`"));
        return default;
    }

    /// <summary>
    /// Parses the alpha part of an rgb() value from the next non-whitespace component and returns
    /// null after logging an error for anything it cannot accept.
    /// </summary>
    private static NonFullWidth? TryParseAlphaChannelValue(CssTokenStream reader, RuleCollection errorBuilder)
    {
        if ( reader == null )
        {
            throw new System.ArgumentNullException(nameof(reader));
        }

        if ( errorBuilder == null )
        {
            throw new System.ArgumentNullException(nameof(errorBuilder));
        }

        reader.ConsumeWhitespace();

        // Returns only when component is non-null and is neither a function block nor a simple
        // block; every other case records an error and returns null.
        ComponentValueItem component = reader.Read();

        if (component == null)
        {
            errorBuilder.Add(new FileLocation(reader.GetTarget(), "Unexpected error. 'component' can't be null"));
            return default;
        }

        // case for <function-block> = `calc( )`
        if (component.GetValueType() == GalnoRas.HtmlCss.Css.Parsing.ComponentValueType.FunctionBlock)
        {
            errorBuilder.Add(new FileLocation(component.GetTarget(), $"Not supported type of component--Function Block: '{component.GetFunctionBlock()}'"));
            return default;
        }

        // case for <simple-block> = `{ }` or ` [ ]` or `( )`
        if (component.GetValueType() == GalnoRas.HtmlCss.Css.Parsing.ComponentValueType.SimpleBlock)
        {
            errorBuilder.Add(new FileLocation(component.GetTarget(), $"Not supported type of component--Simple block: '{component.GetSimpleBlock()}'"));
            return default;
        }

        // case for <token> = indent or number or percentage or dimension or whitespace or string or url or unicode-range or `<'...'>` or `( )` or comma
        IStyleToken defaultValue = component.GetPreservedToken();
        if (defaultValue.GetTokenType() == CssTokenType.PercentageToken)
        {
            // A percentage token becomes a percent length built from the token's value.
            return NonFullWidth.FromLength(CssLength2.Create(((PercentageTokenNode)defaultValue).GetOwner(), CssLength2.Unit.Percent));
        }

        if (defaultValue.GetTokenType() == CssTokenType.DimensionToken)
        {
            var dimensionToken = (NamedDimensionToken)defaultValue;

            CssLength2.Unit dimensionUnit = CssLength2.ParseUnit(dimensionToken.GetDimensionName());

            // A dimension whose unit text is not recognised is reported rather than guessed, so a
            // value such as "5zz" gives an error instead of a length.
            if (dimensionUnit == CssLength2.Unit.Undefined)
            {
                errorBuilder.Add(new FileLocation(dimensionToken.GetTarget(), $"Unable to recognize a dimension unit: '{dimensionToken.GetDimensionName()}'; Dimension Token: {dimensionToken.ToString()}"));
                return default;
            }

            return NonFullWidth.FromLength(CssLength2.Create(dimensionToken.GetOwner(), dimensionUnit));
        }

        if (defaultValue.GetTokenType() == CssTokenType.NumberToken)
        {
            var numberToken = (NumberToken)defaultValue;

            // Only numbers inside the unit interval pass; for example 1.5 records an error and
            // returns null.
            if (!numberToken.GetOwner().IsUnitInterval())
            {
                errorBuilder.Add(new FileLocation(numberToken.GetTarget(), $"Value is not alpha channel, should be in range [0.0 -1.0] or `none` value; Number token: {numberToken.ToString()}"));
                return default;
            }

            return NonFullWidth.FromLength(CssLength2.Zero);
        }

        if (defaultValue.GetTokenType() == CssTokenType.IdentifierToken)
        {
            var identifierToken = (IdentifierNode)defaultValue;

            // The comparison is ordinal and case-sensitive, so only lowercase "none" maps to
            // FullWidth.
            if (string.Equals("none", identifierToken.GetName()))
            {
                return NonFullWidth.FullWidth;
            }

            errorBuilder.Add(new FileLocation(identifierToken.GetTarget(), $"Unexpected value: '{identifierToken.GetName()}' for Alpha channel of rgb() function"));
            return default;
        }

        // Any other token type, such as a string or comma, records an error and returns null.
        errorBuilder.Add(new FileLocation(defaultValue.GetTarget(), $"Unexpected token found: '{defaultValue.GetTokenType().ToString()}' for Alpha channel of rgb() function; Token: {defaultValue.ToString()}"));

        return default;
    }
}

internal sealed class DefaultViewOptions : BaseViewOptions
{
    public DefaultViewOptions() {}

    /// <summary>
    /// Factory that returns a new instance with the base defaults.
    /// </summary>
    public static DefaultViewOptions Create()
    {
        return new DefaultViewOptions();
    }
}

/// <summary>
/// Box keyword stored as a byte 0 to 3 in the order content-box, padding-box, border-box,
/// margin-box; default(PositionKind) has byte 0 and so equals First.
/// </summary>
internal struct PositionKind : IOwned, IEquatable<IOwned>, IEquatable<PositionKind>
{
    private readonly Byte _value;

    private PositionKind(Byte value)
    {
        this._value = value;
    }

    public static readonly PositionKind First = new PositionKind(0);
    public static readonly PositionKind Second = new PositionKind(1);
    public static readonly PositionKind Third = new PositionKind(2);
    public static readonly PositionKind Fourth = new PositionKind(3);

    /// <summary>
    /// Maps the stored byte back to its CSS keyword; the only way to reach the throw is a byte
    /// outside 0 to 3.
    /// </summary>
    public String GetName()
    {
        switch (this._value)
        {
            case 0:
                return "content-box";
            case 1:
                return "padding-box";
            case 2:
                return "border-box";
            case 3:
                return "margin-box";
            default:
                throw new InvalidOperationException($"Unknown StyleValue: -{this._value}");
        }
    }

    public Boolean Equals(PositionKind other)
    {
        return this._value == other._value;
    }

    public override String ToString()
    {
        return "ScrollBoxType=" + this.GetName();
    }

    /// <summary>
    /// Equality with any IOwned is delegated to NodeComparer, while the typed overload above
    /// compares only the stored byte.
    /// </summary>
    public Boolean Equals(IOwned other)
    {
        return new NodeComparer().Equals(this, other);
    }

    public CssNumber GetOwner()
    {
        return CssNumber.BoxPosition;
    }

    /// <summary>
    /// Parses a box keyword and returns null for null, empty or unknown text.
    /// </summary>
    public static PositionKind? TryParse(String value)
    {
        if (TextFlow.IsNullOrEmpty(value))
        {
            return null;
        }

        // Surrounding whitespace and leading colons are removed first, so " ::Border-Box" matches
        // border-box, since the comparisons below ignore case.
        String trimmedValue = value.Trim().TrimStart(new [] { ':' });

        if ("content-box".Equals(trimmedValue, StringComparison.OrdinalIgnoreCase))
        {
            return PositionKind.First;
        }

        if ("padding-box".Equals(trimmedValue, StringComparison.OrdinalIgnoreCase))
        {
            return PositionKind.Second;
        }

        if ("border-box".Equals(trimmedValue, StringComparison.OrdinalIgnoreCase))
        {
            return PositionKind.Third;
        }

        if ("margin-box".Equals(trimmedValue, StringComparison.OrdinalIgnoreCase))
        {
            return PositionKind.Fourth;
        }

        return null;
    }
}

internal sealed class ValueWrapper<T> : NonEmptyList<T>
{
    public ValueWrapper(T value) : base(value)
    {
    }
}

/// <summary>
/// Holds a layout node together with the document it belongs to; the node can be replaced, but only
/// by one from the same document.
/// </summary>
internal sealed class ElementBinding
{
    private readonly HtmlExportDocument _owner;
    private LayoutNode _current;

    /// <summary>
    /// Both arguments are required, so GetCurrent and Owner never return null for a constructed
    /// binding.
    /// </summary>
    internal ElementBinding(HtmlExportDocument owner, LayoutNode current)
    {
        if (owner == null)
        {
            throw new ArgumentNullException(StringTable.Lookup(678595002));
        }

        if (current == null)
        {
            throw new ArgumentNullException(StringTable.Lookup(678594999));
        }

        this._owner = owner;
        this.SetCurrent(current);
    }

    public LayoutNode GetCurrent()
    {
        return this._current;
    }

    private void SetCurrent(LayoutNode node)
    {
        this._current = node;
    }

    public HtmlExportDocument Owner()
    {
        return this._owner;
    }

    /// <summary>
    /// Tries to replace the current node with its element form. It returns false and keeps the node
    /// when the node's exact type is UnsupportedNode, since a subclass passes the check, or when
    /// the conversion yields null.
    /// </summary>
    public Boolean TryUpgrade()
    {
        if (this.GetCurrent().GetType() == typeof(UnsupportedNode))
        {
            return false;
        }

        ElementNode2 element = this.GetCurrent().As();

        if (element == null)
        {
            return false;
        }

        this.SetCurrent(element);
        return true;
    }

    /// <summary>
    /// Accepts the new node only when the document it converts to is the same one this binding
    /// owns, so a binding never points into another document.
    /// </summary>
    public void Replace(LayoutNode node)
    {
        if (node == null)
        {
            throw new ArgumentNullException(StringTable.Lookup(678594956));
        }

        HtmlExportDocument document = node.As();

        if (this._owner != document)
        {
            throw new ArgumentException(StringTable.Lookup(678594969), StringTable.Lookup(678594859));
        }

        this.SetCurrent(node);
    }
}

/// <summary>
/// Value type for margin-bottom, built either from a small byte code or from a length or auto
/// value.
/// </summary>
internal sealed class MarginBottomProperty : ValueDescriptorBase, IEquatable<MarginBottomProperty>
{
    public const String Name = "margin-bottom";

    public MarginBottomProperty() {}

    private MarginBottomProperty(Byte value) : base(value) { }

    private MarginBottomProperty(NonFullWidth value) : base(value) { }

    /// <summary>
    /// Shared instances for the byte codes 0 to 3, plus an auto instance built from
    /// NonFullWidth.FullWidth.
    /// </summary>
    public static readonly MarginBottomProperty ZeroValue = new MarginBottomProperty((Byte)0);
    public static readonly MarginBottomProperty AutoValue = new MarginBottomProperty(NonFullWidth.FullWidth);
    public static readonly MarginBottomProperty OneValue = new MarginBottomProperty((Byte)1);
    public static readonly MarginBottomProperty TwoValue = new MarginBottomProperty((Byte)2);
    public static readonly MarginBottomProperty ThreeValue = new MarginBottomProperty((Byte)3);

    public override String GetTypeCode()
    {
        return "margin";
    }

    /// <summary>
    /// Equality and both operators all go through ValueDescriptorBase.AreEqual, so they agree with
    /// each other and with Equals(Object).
    /// </summary>
    public Boolean Equals(MarginBottomProperty other)
    {
        return ValueDescriptorBase.AreEqual(this, other);
    }

    public override Boolean Equals(Object obj)
    {
        return ValueDescriptorBase.AreEqual(this, obj);
    }

    public override Int32 GetHashCode()
    {
        // Multiplies the base hash by 555, so values the base hashes alike still hash alike here.
        return base.GetHashCode() * 555;
    }

    public static Boolean operator ==(MarginBottomProperty p1, MarginBottomProperty p2)
    {
        return ValueDescriptorBase.AreEqual(p1, p2);
    }

    public static Boolean operator !=(MarginBottomProperty p1, MarginBottomProperty p2)
    {
        return !ValueDescriptorBase.AreEqual(p1, p2);
    }

    /// <summary>
    /// Wraps a CSS length; FromValue takes a value already wrapped.
    /// </summary>
    public static MarginBottomProperty FromLength(CssLength2 cl)
    {
        return new MarginBottomProperty(NonFullWidth.FromLength(cl));
    }

    public static MarginBottomProperty FromValue(NonFullWidth value)
    {
        return new MarginBottomProperty(value);
    }
}

internal sealed class PageWriter2 : HtmlResourceViewBase
{
    private readonly TextPageLoader _pageLoader;
    private TextPageLoader pageLoader => this._pageLoader;

    /// <summary>
    /// The page loader's payload gets the current resource context, resources and their URLs before
    /// each page is rendered, so rendering uses the resource mode and the responsive flag from the
    /// HTML options.
    /// </summary>
    protected internal override void WritePageStream(Int32 pageNumber, Stream pageStream)
    {
        this.pageLoader.Payload().SetResources(this.GetResourceContext(), resources, resourceUrls);
        this.pageLoader.Payload().RenderPage(pageNumber, pageStream, htmlOptions.GetResourceMode(), htmlOptions.RenderResponsive);
    }
}

/// <summary>
/// Plain holder of rendering settings with getters and setters; CreateDefault gives the standard
/// starting set.
/// </summary>
internal sealed class RenderOptions
{
    private IDescriber _leftBorder;
    private StyleFlag _fillStyle;
    private IDescriber _rightBorder;
    private LetterCase _resolution;
    private Boolean _renderNotes;
    private String _fontName;
    private IDescriber _topBorder;
    private RenderSettings _layout;
    private LayoutState _commentStyle;

    public RenderOptions()
    {
    }

    public IDescriber GetLeftBorder()
    {
        return this._leftBorder;
    }

    public void SetLeftBorder(IDescriber value)
    {
        this._leftBorder = value;
    }

    public StyleFlag GetFillStyle()
    {
        return this._fillStyle;
    }

    public void SetFillStyle(StyleFlag value)
    {
        this._fillStyle = value;
    }

    public IDescriber GetRightBorder()
    {
        return this._rightBorder;
    }

    public void SetRightBorder(IDescriber value)
    {
        this._rightBorder = value;
    }

    public LetterCase GetResolution()
    {
        return this._resolution;
    }

    public void SetResolution(LetterCase value)
    {
        this._resolution = value;
    }

    public Boolean GetRenderNotes()
    {
        return this._renderNotes;
    }

    public void SetRenderNotes(Boolean value)
    {
        this._renderNotes = value;
    }

    public String GetFontName()
    {
        return this._fontName;
    }

    public void SetFontName(String value)
    {
        this._fontName = value;
    }

    public IDescriber GetTopBorder()
    {
        return this._topBorder;
    }

    public void SetTopBorder(IDescriber value)
    {
        this._topBorder = value;
    }

    public RenderSettings GetLayout()
    {
        return this._layout;
    }

    public void SetLayout(RenderSettings value)
    {
        this._layout = value;
    }

    public LayoutState GetCommentStyle()
    {
        return this._commentStyle;
    }

    public void SetCommentStyle(LayoutState value)
    {
        this._commentStyle = value;
    }

    /// <summary>
    /// Builds the defaults: left and right borders get DefaultResourceUrl, notes are on, no font
    /// name, lower-case resolution, solid fill, a layout that is off and not precise, and a compact
    /// comment style. The top border is not set and stays null.
    /// </summary>
    internal static RenderOptions CreateDefault()
    {
        RenderOptions options = new RenderOptions();
        options.SetLeftBorder(new DefaultResourceUrl());
        options.SetRightBorder(new DefaultResourceUrl());
        options.SetRenderNotes(true);
        options.SetFontName(null);
        options.SetResolution(LetterCase.Lower);
        options.SetFillStyle(StyleFlag.Solid);

        RenderSettings layout = new RenderSettings();
        layout.SetPageFilter(QuoteStyle.DoubleQuote);
        layout.SetIsPrecise(false);
        layout.SetIsEnabled(false);
        options.SetLayout(layout);

        LayoutState commentStyle = new LayoutState();
        commentStyle.SetHeaderLayout(new DefaultResourceUrl());
        commentStyle.SetFooterLayout(new DefaultResourceUrl());
        commentStyle.SetCachedFormat(QuoteStyle.SingleQuote);
        commentStyle.SetIsCompact(true);
        options.SetCommentStyle(commentStyle);

        return options;
    }
}

internal sealed class FallbackDeriveBytes : DeriveBytes
{
    /// <summary>
    /// This flag is static and volatile, so a single Rfc2898DeriveBytes failure in any instance
    /// sends every later construction in the process to IterativeKeyDeriver.
    /// </summary>
    private static volatile Boolean _rfc2898Failed;
    private DeriveBytes _deriveBytes;
    private readonly Byte[] _password;
    private readonly Byte[] _salt;
    private readonly Int32 _iterations;

    /// <summary>
    /// Stores password, salt and iterations so a replacement deriver can be built later from the
    /// same inputs.
    /// </summary>
    public FallbackDeriveBytes(Byte[] password, Byte[] salt, Int32 iterations)
    {
        this._password = password;
        this._salt = salt;
        this._iterations = iterations;

        // Once any instance has failed, later instances skip Rfc2898DeriveBytes and go straight to
        // IterativeKeyDeriver.
        if (!_rfc2898Failed)
        {
            try
            {
                this._deriveBytes = new Rfc2898DeriveBytes(password, salt, iterations);
            }
            catch
            {
                _rfc2898Failed = true;
            }
        }

        if (this._deriveBytes == null)
        {
            this._deriveBytes = new IterativeKeyDeriver(password, salt, iterations);
        }
    }

    /// <summary>
    /// Returns cb derived bytes from whichever deriver is active, switching to IterativeKeyDeriver
    /// when Rfc2898DeriveBytes throws.
    /// </summary>
    public override Byte[] GetBytes(Int32 cb)
    {
        Byte[] result = null;

        if (this._deriveBytes is Rfc2898DeriveBytes)
        {
            try
            {
                result = this._deriveBytes.GetBytes(cb);
            }
            catch
            {
                _rfc2898Failed = true;
                // The replacement deriver starts from the original inputs, so its output begins at
                // the start of its own stream, not where the failed deriver stopped.
                this._deriveBytes = new IterativeKeyDeriver(this._password, this._salt, this._iterations);
            }
        }

        // Reached when Rfc2898 has failed or IterativeKeyDeriver is in use. IterativeKeyDeriver is
        // built from the stored password, salt and iterations only once, so later calls continue
        // its stream.
        if (result == null)
        {
            result = this._deriveBytes.GetBytes(cb);
        }

        return result;
    }

    /// <summary>
    /// Reset is not offered, so a caller cannot restart the byte stream of this deriver.
    /// </summary>
    public override void Reset()
    {
        throw new NotSupportedException();
    }
}

/// <summary>
/// Writes PDF output in two passes: the wrapped converter renders the pages, then a page processor
/// edits the resulting document before it goes to the target stream.
/// </summary>
internal sealed class PdfModifyingStreamFactory : IFileWriter
{
    private readonly IFileWriter _converter;
    private readonly IPdfPageProcessor _pageProcessor;
    private IFileWriter converter => this._converter;
    private IPdfPageProcessor pageProcessor => this._pageProcessor;

    public PdfModifyingStreamFactory(IFileWriter converter, IPdfPageProcessor pageProcessor)
    {
        this._converter = converter;
        this._pageProcessor = pageProcessor;
    }

    public void WriteFiles(Int32[] pageNumbers, IFileStreamFactory streamFactory)
    {
        // Only renderers derived from PdfViewRenderer can render into a plain stream, so any other
        // converter is rejected before anything is written.
        PdfViewRenderer engine = this.converter as PdfViewRenderer;

        if (engine == null)
        {
            throw new InvalidOperationException($"Converter {this.converter.GetType().Name} should be derived from IHtmlConvertEngine.");
        }

        using  (var stream = new MemoryStream())
        {
            try
            {
                // Cancellation and viewer exceptions pass through unchanged; any other exception
                // is rethrown as GalnoRasViewerException with the same message.
                engine.RenderPages(pageNumbers, stream);
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (GalnoRasViewerException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw new GalnoRasViewerException(e.Message);
            }

            // The buffer is rewound so the PDF reader in With starts at the first byte of the
            // rendered file.
            stream.Position = 0;

            Stream targetStream = null;

            try
            {
                targetStream = streamFactory.CreateFileStream();

                // A seekable target is returned to where it was when handed over, so a caller
                // reading it back starts at the new content; a non-seekable target is left as is.
                var startOffset = targetStream.CanSeek ? targetStream.Position : 0;

                this.With(pageNumbers, stream, targetStream);

                if (targetStream.CanSeek && targetStream.Position != startOffset)
                {
                    targetStream.Position = startOffset;
                }
            }
            finally
            {
                // The factory gets the stream back in every case, including when creating it
                // failed and targetStream is still null.
                streamFactory.ReleaseFileStream(targetStream);
            }
        }
    }

    /// <summary>
    /// Opens the buffered PDF, lets the page processor change the requested pages, and saves the
    /// changed document to the target.
    /// </summary>
    private void With(Int32[] pageNumbers, Stream source, Stream target)
    {
        using (DraneZo.Document document = PdfViewHandler.OpenDocument(source))
        {
            this.pageProcessor.ApplyPages(pageNumbers, document);

            document.Save(target);
        }
    }
}

/// <summary>
/// Renders mail content to PDF by saving the handler's mail session with the requested page
/// numbers.
/// </summary>
internal sealed class PdfPageWriter : PdfViewRenderer
{
    private readonly MailViewHandler _mailHandler;
    private MailViewHandler mailHandler => this._mailHandler;

    protected internal override void RenderPages(Int32[] pageNumbers, Stream outputStream)
    {
        // A fresh query is created on each call, so page numbers set here do not carry over to
        // later renders.
        RenderOptions2 options = this.mailHandler.CreateMailQuery();
        options.SetPageNumbers(pageNumbers);
        this.mailHandler.GetMailSession().Save(outputStream, options);
    }
}
