using System;
using System.Drawing;
using System.Linq;

internal partial class FontStyleResolver : IFluentNode
{
    private readonly IFontFactory3 fontFactory;

    private readonly IDocumentOptions documentOptions;

    private readonly IOptionStore optionStore;

    private readonly MetadataEntry currentNode;

    private readonly FluentResult formatCache;

    private readonly IFontCatalog styleContext;

    public FontStyleResolver(MetadataEntry node, IDocumentOptions options, IOptionStore store, IFontFactory3 factory, IFontCatalog catalog)
    {
        documentOptions = options;
        optionStore = store;
        currentNode = node;
        fontFactory = factory;
        styleContext = catalog;
        formatCache = new FluentResult();
    }

    protected IDocumentOptions GetDocument()
    {
        return documentOptions;
    }

    protected IOptionStore GetFontResolver()
    {
        return optionStore;
    }

    protected MetadataEntry GetCurrentNode()
    {
        return currentNode;
    }

    protected FluentResult GetFormatCache()
    {
        return formatCache;
    }

    protected IFontCatalog GetStyleContext()
    {
        return styleContext;
    }

    public virtual IFluentNode ClearValue()
    {
        GetFormatCache().bmse(CharsetKind.Default);
        return this;
    }

    public virtual IFluentNode ResolveFontName()
    {
        string styleName = GetStyleName();
        // Falls back to the options' default font name when the style gives none or only
        // whitespace.
        GetFormatCache().bmse(string.IsNullOrWhiteSpace(styleName) ? GetDefaultFontName() : styleName);
        return this;
    }

    public virtual IFluentNode ResolveFontStyle()
    {
        GetFormatCache().bmse(GetFontStyle());
        return this;
    }

    public virtual IFluentNode ResolveInherited()
    {
        NamedItemCollection run;
        if (this.TryGetRun(out run))
        {
            GetFormatCache().bmse(this.BuildLayoutState(run));
        }
        return this;
    }

    public virtual IFluentNode ResolveFontInfo()
    {
        NamedItemCollection run;
        // Uses a layout already cached, if any; otherwise builds one from the run, or uses null
        // when there is no run.
        LayoutState2 layout = GetFormatCache().bmsi() ?? (this.TryGetRun(out run) ? this.BuildLayoutState(run) : null);
        IScaleSource scale = BuildShape(layout);
        IFloatSource span = BuildSpan(layout);
        GetFormatCache().bmse(new BindingContext(scale, span));
        return this;
    }

    public virtual IFluentNode ResolveParagraphFont()
    {
        // With no context there is nothing to resolve, so the encoding steps are skipped.
        if (GetCurrentNode().GetContext() == null)
        {
            return this;
        }
        ozl format;
        if (this.TryGetFormat(out format))
        {
            GetFormatCache().bmsf(format);
        }
        BitmapSourceBase source = GetCurrentNode().dipa();
        if (source != null)
        {
            GetFormatCache().bmse(this.CreateTransform(source));
        }
        else
        {
            // Keeps an existing cached value. Only when there is none does it store a None/Unicode
            // pair.
            GetFormatCache().bmse(GetFormatCache().bmsh() ?? new EncodingInfo(CodePageKind.None, CodePageKind.Unicode));
        }
        return this;
    }

    public FluentResult GetStyleHolder()
    {
        return GetFormatCache();
    }

    protected string GetFontName()
    {
        string text = GetStyleName();
        if (string.IsNullOrWhiteSpace(text))
        {
            // With no style name, the node's own text is resolved through the options.
            return GetFontResolver().GetOption(GetCurrentNode().GetText(), GetDocument());
        }
        string str;
        if (GetFontResolver().TryGetOption(text, out str))
        {
            return str;
        }
        return text;
    }

    protected FontStyle GetFontStyle()
    {
        FontStyle fontStyle = FontStyle.Regular;
        NamedItemCollection run;
        LayoutState2 layout = GetFormatCache().bmsi() ?? (this.TryGetRun(out run) ? this.BuildLayoutState(run) : null);
        FontMatch match = GetStyleContext().bpuv(layout?.ResolveFill());
        // With no catalog match, style comes from the defaults when the node has no text,
        // otherwise from keywords in the text.
        if (match == null)
        {
            if (GetCurrentNode().GetText() == null)
            {
                return GetDefaultFontStyle();
            }
            return GetFallbackFontStyle();
        }
        string text = match.adbt()?.ToLower() ?? string.Empty;
        // Bold or italic is set either by the match's flags or by a keyword in its lower-cased
        // name.
        if (match.adbz() || text.Contains(StringTable2.Lookup(-2076720487)))
        {
            fontStyle |= FontStyle.Bold;
        }
        if (match.adca() || text.Contains(StringTable2.Lookup(-2076720490)))
        {
            fontStyle |= FontStyle.Italic;
        }
        return fontStyle;
    }

    protected string GetStyleName()
    {
        NamedItemCollection run;
        LayoutState2 layout = GetFormatCache().bmsi() ?? (this.TryGetRun(out run) ? this.BuildLayoutState(run) : null);
        FontMatch match = GetStyleContext().bpuv(layout?.ResolveFill());
        // Needs a layout, a match and a non-blank value from the match; otherwise returns null.
        if (layout != null && match != null && !string.IsNullOrWhiteSpace(match.adbr()))
        {
            return match.adbt();
        }
        return null;
    }

    protected string GetDefaultFontName()
    {
        return nzs.dbvs(GetFontResolver().GetOptions());
    }

    protected FontStyle GetDefaultFontStyle()
    {
        return nzs.dbvt(GetFontResolver().GetOptions());
    }

    /// <summary>
    /// Only called when the node's text is non-null, so ToLower cannot hit null here.
    /// </summary>
    protected FontStyle GetFallbackFontStyle()
    {
        FontStyle fontStyle = FontStyle.Regular;
        string text = GetCurrentNode().GetText().ToLower();
        if (text.Contains(StringTable2.Lookup(-2076720487)))
        {
            fontStyle |= FontStyle.Bold;
        }
        if (text.Contains(StringTable2.Lookup(-2076720490)))
        {
            fontStyle |= FontStyle.Italic;
        }
        return fontStyle;
    }

    protected bool TryGetRun(out NamedItemCollection run)
    {
        return GetCurrentNode().diow(out run);
    }

    protected bool TryGetFormat(out ozl format)
    {
        TrimmingStream stream = GetCurrentNode().dipb();
        if (stream != null)
        {
            // The sink must be set before the trimmed copy is made, since the reader consumes the
            // copy.
            stream.SetSink(GetCurrentNode().GetContext());
            EncodingMapReader reader = new EncodingMapReader(stream.CreateTrimmedCopy(), GetFormatCache().bmsk());
            format = reader.GetEncoding();
            return true;
        }
        format = null;
        return false;
    }

    protected virtual IScaleSource BuildShape(LayoutState2 layout)
    {
        IFontDescriptor font = fontFactory?.GetFont(GetCurrentNode().GetText(), 1f, GetFormatCache().bmsf(), IFontOptions.Default);
        return CreateRunLayout(layout, font).cexa().bjbp().cexb().cexc();
    }

    protected virtual IFloatSource BuildSpan(LayoutState2 layout)
    {
        return CreateSpanBuilder(layout).cyqq().cyqr().cyqs().cyqt();
    }

    protected virtual jdq CreateRunLayout(LayoutState2 layout, IFontDescriptor font)
    {
        return new jdq(GetCurrentNode().GetDocument(), GetCurrentNode().GetContext(), layout, font);
    }

    protected virtual mte CreateSpanBuilder(LayoutState2 layout)
    {
        return new mte(GetCurrentNode().GetDocument(), GetCurrentNode().GetContext(), layout);
    }

    /// <summary>
    /// A stream that cannot be read as font data gives null instead of an exception.
    /// </summary>
    private static fqj ReadFontData(TrimmingStream stream)
    {
        try
        {
            return new fqj(new EndianBinaryReader(stream.CreateTrimmedCopy().etwz()));
        }
        catch (InvalidOperationException)
        {
            return null;
        }
    }

    private LayoutState2 BuildLayoutState(NamedItemCollection run)
    {
        PageLayoutBuilder2 builder = new PageLayoutBuilder2(run, GetCurrentNode().GetContext());
        return builder.WithWidth().WithHeight().WithMargin().WithPadding().WithBorder().WithAlignment().WithOrientation().Build();
    }

    /// <summary>
    /// Only Descriptor and NamedItemCollection sources are supported; any other type throws.
    /// </summary>
    private TextTransform CreateTransform(BitmapSourceBase source)
    {
        Descriptor descriptor = source as Descriptor;
        if (descriptor != null)
        {
            return EncodingFactory.CreateEncoding(descriptor, GetFormatCache().bmsk());
        }
        NamedItemCollection collection = source as NamedItemCollection;
        if (collection != null)
        {
            return EncodingFactory.CreateEncodingInfo(collection, GetCurrentNode().GetContext(), GetFormatCache().bmsk(), egpp());
        }
        throw new InvalidOperationException(StringTable2.Lookup(-2077084020));
    }
}
