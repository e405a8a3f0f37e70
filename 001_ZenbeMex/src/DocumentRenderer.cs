/*
 * Writes a document to a caller's stream in stages. The constructor builds a shared ExportContext6
 * around this renderer, then the writer, adapter, canvas and page store, plus an image cache and
 * encryptor when theme and options call for them, and it writes the theme at once. Callers then
 * pair StartPage and EndPage for each page, with at most one page open at a time. Render, called
 * at the end, writes metadata, stores, style sheet, content and page labels in that order. The key
 * bundle is created lazily and shared by the cipher and the content pipeline.
 */
using System;
using System.Drawing;
using System.IO;

internal sealed class DocumentRenderer
{
    // Fields
    private CipherBase3 cipher;
    private IChainLink metadata;
    private NodeList2<VisitableNode2> fonts;
    /// <summary>
    /// Set at the end of Render; any later Render call does nothing, so the output is written at
    /// most once.
    /// </summary>
    private bool isRendered;
    private ElementWriter2 writer;
    private LayoutAdapter adapter;
    private bool closeStream;
    private LayoutContext3 options = new LayoutContext3();
    /// <summary>
    /// Created on first use by GetKeyBundle and reused after that.
    /// </summary>
    private KeyBundle keyBundle;
    /// <summary>
    /// Stays null when the theme's device kind is TextOnly; Render then skips it, and
    /// RenderPipeline receives null.
    /// </summary>
    private ImageCache imageCache;
    private PageStore pageStore;
    /// <summary>
    /// Non-null only between StartPage and EndPage; both methods check it so pages cannot nest or
    /// be closed twice.
    /// </summary>
    private ChartCanvas currentPage;
    private ExportContext6 context;
    private CanvasSurface canvas;
    private StyleSheet3 styleSheet;
    /// <summary>
    /// Set only when export options report HasBorder; otherwise null is passed on to
    /// RenderPipeline.
    /// </summary>
    private Encryptor2 encryptor;
    private GraphicsRenderer outlineBuilder;
    /// <summary>
    /// Created by SetupPageNumbering on the first page when the layout has a style; Render writes
    /// page labels only if it exists.
    /// </summary>
    private PageNumbering pageNumbering;

    // Methods
    public DocumentRenderer(Stream stream, ShapeProperties properties)
    {
        this.Initialize(stream, properties, false);
    }

    public void Render()
    {
        if (!this.isRendered)
        {
            // Runs before pageStore.WriteTo, so a title set from metadata in compact mode is
            // already on the page store when the store is written.
            this.WriteMetadata();
            this.canvas.Attach(this.adapter);
            if (this.imageCache != null)
            {
                this.imageCache.WriteTo(this.adapter);
            }
            this.pageStore.WriteTo(this.adapter);
            this.styleSheet.WriteTo(this.adapter);
            // Content follows the image cache, page store and style sheet; page labels come after
            // the content and go straight to the writer's stream.
            this.WriteContent();
            if (this.pageNumbering != null)
            {
                ResourceWriter.WritePageLabels(this.writer.GetStream(), this.pageNumbering.GetLabels(), this.context.GetExportOptions().GetLayout().GetStyle(), this.context.GetExportOptions().GetLayout().GetPrefix(), this.context.GetExportOptions().GetLayout().GetStartNumber());
            }
            if (this.closeStream)
            {
                this.writer.GetStream().Close();
            }
            this.isRendered = true;
            this.context.GetMapper().Release(this.GetMetadata());
        }
    }

    private void WriteMetadata()
    {
        if (this.context.IsCompactMode())
        {
            MetadataWriter metadataWriter = new MetadataWriter(this.context);
            this.pageStore.SetTitle(metadataWriter.Write(this.GetMetadata()));
            metadataWriter.Write(this.canvas, this.context.GetSourceCells(), this.GetFonts());
        }
    }

    public void StartPage(float width, float height)
    {
        if (this.currentPage != null)
        {
            // Raised when StartPage is called again before EndPage has closed the previous page.
            throw new InvalidOperationException(StringTable.GetString(1247088117));
        }
        this.currentPage = new ChartCanvas(this.context, width, height);
        // The id is added before SetupPageNumbering, which uses the list count to recognise the
        // first page.
        this.pageStore.GetPages().AddItem(this.currentPage.GetId());
        this.SetupPageNumbering();
        // float.MinValue marks a scale not yet set. The first page started while it holds that
        // value stores its height, e.g. StartPage(100, 200) sets 200, and later pages leave it
        // alone.
        if (this.context.GetCurrentScale() == float.MinValue)
        {
            this.context.SetCurrentScale(height);
        }
    }

    public void StartPage(SizeF size)
    {
        this.StartPage(size.Width, size.Height);
    }

    public void EndPage()
    {
        if (this.currentPage == null)
        {
            throw new InvalidOperationException(StringTable.GetString(1247088043));
        }
        // Refresh runs before the page is written to the adapter; clearing currentPage afterwards
        // allows the next StartPage.
        this.currentPage.Refresh();
        this.currentPage.WriteTo(this.adapter);
        this.currentPage = null;
    }

    internal void AddStyle(StyleWriterBase style)
    {
        this.pageStore.GetStyles().Add(style);
    }

    private void SetupPageNumbering()
    {
        DocumentOptions j = this.context.GetExportOptions().GetLayout();
        // Acts only when the layout exists, has a style and the page list holds exactly one entry,
        // which is the case on the first StartPage.
        if (((j != null) && (j.GetStyle() != null)) && (this.pageStore.GetPages().ItemCount() == 1))
        {
            this.pageNumbering = new PageNumbering(this.GetContext(), j);
            // The numbering object is tied to the first page, then the canvas, then the resource
            // store.
            this.currentPage.TrackLink(this.pageNumbering);
            this.GetCanvas().Attach(this.pageNumbering);
            this.GetResources().Register(this.pageNumbering);
        }
    }

    private void Initialize(Stream stream, ShapeProperties properties, bool closeStream)
    {
        if (stream == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1247088029));
        }
        if (properties == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1247088010));
        }
        // Properties are validated before any member is built.
        properties.ValidateState();
        this.closeStream = closeStream;
        // The context comes first because the style sheet, page store, image cache and cipher all
        // take it; it also receives this renderer.
        this.context = new ExportContext6(this, properties);
        this.styleSheet = new StyleSheet3(this.context);
        this.writer = new DimensionFormatter(stream);
        this.adapter = new LayoutAdapter(this.writer, this.context.GetSharedState());
        this.canvas = new CanvasSurface();
        if (this.GetContext().GetTheme().GetDeviceKind() != DeviceKind.TextOnly)
        {
            this.imageCache = new ImageCache(this.context);
        }
        this.pageStore = new PageStore(this.context);
        // The theme is the first entry written to the stream, before any page or content.
        this.writer.WriteEntry(this.context.GetTheme());
        if (this.context.GetExportOptions().GetIsInline())
        {
            this.GetDeviceOptions().SetEnabled(true);
        }
        if (this.context.GetExportOptions().HasBorder())
        {
            // The cipher is created and its encryptor written through the adapter during
            // construction, ahead of all pages.
            this.SetCipher(CipherBase3.Create(this.GetContext(), this.GetKeyBundle()));
            this.encryptor = this.GetCipher().CreateEncryptor(this.context);
            this.encryptor.WriteTo(this.adapter);
        }
    }

    private void WriteContent()
    {
        RenderPipeline a = new RenderPipeline(this.imageCache, this.pageStore, this.encryptor, this.GetKeyBundle(), this.GetContext().GetSharedState());
        // Writer position where the content section begins; each branch passes it on, to
        // WriteTrailer or to the pipeline's Write.
        int num = (int) this.writer.Position;
        // With object streams the content goes through ContentRenderer and the adapter. Otherwise
        // the shared state is written as an entry and the pipeline writes the rest directly to the
        // writer.
        if (this.context.GetTheme().UsesObjectStreams())
        {
            new ContentRenderer(this.context, this.GetContext().GetSharedState(), a).WriteTo(this.adapter);
            this.writer.WriteTrailer(num);
        }
        else
        {
            this.writer.WriteEntry(this.GetContext().GetSharedState());
            a.Write(this.writer, num);
        }
    }

    /// <summary>
    /// Lazily creates one KeyBundle, so the cipher built in Initialize and the pipeline built in
    /// WriteContent share the same instance.
    /// </summary>
    private KeyBundle GetKeyBundle()
    {
        if (this.keyBundle != null)
        {
            return this.keyBundle;
        }
        this.keyBundle = new KeyBundle();
        return this.keyBundle;
    }

    public LayoutContext3 GetOptions()
    {
        return this.options;
    }

    public void SetOptions(LayoutContext3 value)
    {
        this.options = value;
    }

    internal CipherBase3 GetCipher()
    {
        return this.cipher;
    }

    private void SetCipher(CipherBase3 value)
    {
        this.cipher = value;
    }

    public ExportContext6 GetContext()
    {
        return this.context;
    }

    public string GetTitle()
    {
        return this.pageStore.GetTitle();
    }

    public void SetTitle(string value)
    {
        this.pageStore.SetTitle(value);
    }

    public IChainLink GetMetadata()
    {
        return this.metadata;
    }

    public void SetMetadata(IChainLink value)
    {
        this.metadata = value;
    }

    public NodeList2<VisitableNode2> GetFonts()
    {
        return this.fonts;
    }

    public void SetFonts(NodeList2<VisitableNode2> value)
    {
        this.fonts = value;
    }

    internal ResourceStore GetResources()
    {
        return this.pageStore.GetResources();
    }

    public ChartCanvas GetCurrentPage()
    {
        return this.currentPage;
    }

    internal CanvasSurface GetCanvas()
    {
        return this.canvas;
    }

    internal RevisionTracker GetImages()
    {
        return this.pageStore.GetTracker();
    }

    public AttributeListElement GetLayoutManager()
    {
        return this.pageStore.GetPages();
    }

    public DeviceOptions GetDeviceOptions()
    {
        return this.pageStore.GetDeviceOptions();
    }

    internal StyleSheet3 GetStyleSheet()
    {
        return this.styleSheet;
    }

    internal GraphicsRenderer GetOutlineBuilder()
    {
        return this.outlineBuilder;
    }

    internal void SetOutlineBuilder(GraphicsRenderer value)
    {
        this.outlineBuilder = value;
    }
}
