/*
 * Writes a paged document to a stream through a PdfWriter. The constructor builds one shared
 * ElementContext and the part writers around it: counters, an optional settings serializer, the
 * body, a drawing cache and an optional engine header. Callers then pair BeginPage and EndPage for
 * each page. EndPage writes the page at once, while shapes and page registrations build up in the
 * body. Finish writes the remaining parts in a fixed order (host metadata, counters, settings,
 * body, drawings, trailer), then an optional attachment, and after that it does nothing when
 * called again.
 */
using System;
using System.Drawing;
using System.IO;

internal sealed class DocumentRenderer
{
    private ContentFactory engine;

    private IDeepCopyable outputTarget;

    private IndexedList<CompositeNode5> fonts;

    /// <summary>
    /// Set only at the end of Finish, so a second Finish call cannot write the parts and trailer
    /// twice.
    /// </summary>
    private bool finished;

    private IBinaryWriter writer;

    private ContentWriterAdapter contentWriter;

    private SaveArgs settings = new SaveArgs();

    /// <summary>
    /// The public constructor passes false here, so Finish leaves a stream opened by the caller
    /// open.
    /// </summary>
    private bool closeOnFinish;

    private IBinaryValue binaryValue;

    private SettingsSerializer settingsSerializer;

    private BodyPart body;

    /// <summary>
    /// Non-null only between BeginPage and EndPage. Both methods test it, so pages must be strictly
    /// paired and cannot nest.
    /// </summary>
    private ShapeRenderer4 currentPage;

    private ElementContext context;

    private CounterSet counters;

    private DrawingCache drawingCache;

    private ImageHeaderWriter imageHeaderWriter;

    private Options fieldRange;

    /// <summary>
    /// Created by InitializeAttachment at most once per matching page, and written to the raw
    /// output after the trailer in Finish.
    /// </summary>
    private bbx attachment;

    public DocumentRenderer(Stream stream, Host host)
    {
        Initialize(stream, host, false);
    }

    /// <summary>
    /// Order matters: the trailer must come after every part, because WriteTrailer takes the
    /// writer's current position (fkat) as its offset. The element handler is told about the output
    /// target only after the stream may have been closed.
    /// </summary>
    public void Finish()
    {
        if (finished)
        {
            return;
        }
        // Runs before body.WriteTo because it can replace the body title through dqip.
        ApplyHostMetadata();
        counters.asgm(contentWriter);
        if (settingsSerializer != null)
        {
            settingsSerializer.WriteTo(contentWriter);
        }
        body.WriteTo(contentWriter);
        drawingCache.RenderAll(contentWriter);
        WriteTrailer();
        if (attachment != null)
        {
            // The three trailing arguments come from the host's azgz source, the same object whose
            // ehfy gated creation of the attachment.
            icm.bxpl(writer.Output(), attachment.aicb(), context.GetHost().azgz().ehfy(), context.GetHost().azgz().ehgc(), context.GetHost().azgz().ehgd());
        }
        if (closeOnFinish)
        {
            writer.Output().Close();
        }
        // Set before the handler callback, so a Finish reached from inside the handler returns at
        // the first check.
        finished = true;
        context.GetElementHandler().auto(GetOutputTarget());
    }

    /// <summary>
    /// Does nothing unless the host is enabled. Otherwise the azx result for the output target
    /// overwrites any title set with SetTitle, and counters, sections and fonts are handed to azx.
    /// </summary>
    private void ApplyHostMetadata()
    {
        if (!context.IsHostEnabled())
        {
            return;
        }
        azx metadata = new azx(context);
        body.dqip(metadata.ahpt(GetOutputTarget()));
        metadata.ahpt(counters, context.GetSectionSet(), GetFonts());
    }

    /// <summary>
    /// Throws if a page is still open. The new page's DisplayName is registered in the body's page
    /// list before InitializeAttachment runs, which that method's count check relies on.
    /// </summary>
    public void BeginPage(float width, float height)
    {
        if (currentPage != null)
        {
            throw new InvalidOperationException(StringTable2.Lookup(-2076955311));
        }
        currentPage = new ShapeRenderer4(context, width, height);
        body.dqiq().AddValue(currentPage.DisplayName());
        InitializeAttachment();
        // float.MinValue is the unset marker. For example, if the first page is 612 by 792, the
        // threshold becomes 792, and later pages leave it alone as long as it stays set.
        if (context.GetThreshold() == float.MinValue)
        {
            context.SetThreshold(height);
        }
    }

    public void BeginPageSized(SizeF size)
    {
        BeginPage(size.Width, size.Height);
    }

    public void EndPage()
    {
        if (currentPage == null)
        {
            throw new InvalidOperationException(StringTable2.Lookup(-2076955241));
        }
        // The layout is refreshed before writing so the page content is final. Clearing
        // currentPage afterwards is what allows the next BeginPage.
        currentPage.RefreshLayout();
        currentPage.WriteTo(contentWriter);
        currentPage = null;
    }

    /// <summary>
    /// Shapes go to the body's dqix list and are written with the body in Finish, not with the
    /// current page.
    /// </summary>
    internal void AddShape(ElementWriter4 shape)
    {
        body.dqix().Add(shape);
    }

    /// <summary>
    /// Runs on every BeginPage. It creates the attachment only when the host source and its ehfy
    /// are non-null and dqiq().coca() returns 1. The attachment is then registered with the open
    /// page, the counters and the document sink.
    /// </summary>
    private void InitializeAttachment()
    {
        garvira source = context.GetHost().azgz();
        if (source != null && source.ehfy() != null && body.dqiq().coca() == 1)
        {
            attachment = new bbx(GetContext(), source);
            currentPage.RecordItem(attachment);
            GetShapes().asgm(attachment);
            GetDocumentSink().dtfc(attachment);
        }
    }

    /// <summary>
    /// Both arguments are checked before the host is touched. The context must exist first, because
    /// the drawing cache, the content writer and the body all take it.
    /// </summary>
    private void Initialize(Stream stream, Host host, bool closeStream)
    {
        if (stream == null)
        {
            throw new ArgumentNullException(StringTable2.Lookup(-2076955207));
        }
        if (host == null)
        {
            throw new ArgumentNullException(StringTable2.Lookup(-2076955210));
        }
        host.azgq();
        closeOnFinish = closeStream;
        context = new ElementContext(this, host);
        drawingCache = new DrawingCache(context);
        writer = new PdfWriter(stream);
        contentWriter = new ContentWriterAdapter(writer, context.GetLinkTable());
        counters = new CounterSet();
        // When cgna() returns 1 there is no serializer, and Finish then skips the settings step.
        if (GetContext().GetHostInfo().cgna() != (gto)1)
        {
            settingsSerializer = new SettingsSerializer(context);
        }
        body = new BodyPart(context);
        writer.cnqf(context.GetHostInfo());
        if (context.GetHost().azho())
        {
            GetLayoutOptions().Hidden(true);
        }
        if (context.GetHost().azgy())
        {
            SetEngine(ContentFactory.Create(GetContext(), GetBinaryValue()));
            imageHeaderWriter = GetEngine().GetLayout(context);
            // The image header is written right away, ahead of any page content.
            imageHeaderWriter.WriteTo(contentWriter);
        }
    }

    /// <summary>
    /// When cglu() is true, an lld trailer goes through the content writer and cnqi gets the
    /// offset. Otherwise the link table is passed to the writer and the entries are written
    /// straight to it at the offset.
    /// </summary>
    private void WriteTrailer()
    {
        EntryWriter entries = new EntryWriter(settingsSerializer, body, imageHeaderWriter, GetBinaryValue(), GetContext().GetLinkTable());
        int offset = (int)writer.fkat;
        if (context.GetHostInfo().cglu())
        {
            lld trailerWriter = new lld(context, GetContext().GetLinkTable(), entries);
            trailerWriter.WriteTo(contentWriter);
            writer.cnqi(offset);
        }
        else
        {
            writer.cnqf(GetContext().GetLinkTable());
            entries.WriteTo(writer, offset);
        }
    }

    /// <summary>
    /// Created on first use and then reused, so the engine from Initialize and the trailer entries
    /// share one instance.
    /// </summary>
    private IBinaryValue GetBinaryValue()
    {
        if (binaryValue != null)
        {
            return binaryValue;
        }
        binaryValue = new IBinaryValue();
        return binaryValue;
    }

    public SaveArgs GetSettings()
    {
        return settings;
    }

    public void SetSettings(SaveArgs value)
    {
        settings = value;
    }

    internal ContentFactory GetEngine()
    {
        return engine;
    }

    private void SetEngine(ContentFactory value)
    {
        engine = value;
    }

    public ElementContext GetContext()
    {
        return context;
    }

    public string GetTitle()
    {
        return body.dqiv();
    }

    /// <summary>
    /// Backed by the same body dqip call as ApplyHostMetadata. With the host enabled, Finish
    /// therefore replaces this value.
    /// </summary>
    public void SetTitle(string value)
    {
        body.dqip(value);
    }

    public IDeepCopyable GetOutputTarget()
    {
        return outputTarget;
    }

    public void SetOutputTarget(IDeepCopyable value)
    {
        outputTarget = value;
    }

    /// <summary>
    /// Null unless SetFonts has been called; ApplyHostMetadata passes this value on as it is.
    /// </summary>
    public IndexedList<CompositeNode5> GetFonts()
    {
        return fonts;
    }

    public void SetFonts(IndexedList<CompositeNode5> value)
    {
        fonts = value;
    }

    internal RangeSet GetDocumentSink()
    {
        return body.dqis();
    }

    /// <summary>
    /// Null whenever no page is open.
    /// </summary>
    public ShapeRenderer4 GetCurrentPage()
    {
        return currentPage;
    }

    internal CounterSet GetShapes()
    {
        return counters;
    }

    internal SectionSet GetRunSource()
    {
        return body.dqir();
    }

    public StringAttributeNode GetPageCounter()
    {
        return body.dqiq();
    }

    public SectionStyle GetLayoutOptions()
    {
        return body.dqiu();
    }

    internal DrawingCache GetPainter()
    {
        return drawingCache;
    }

    internal Options GetFieldRange()
    {
        return fieldRange;
    }

    internal void SetFieldRange(Options value)
    {
        fieldRange = value;
    }
}
