/*
 * Views plain-text documents through a PlainTextPaginator. Load copies the comment and responsive
 * flags from HTML or view-info options and takes the text options. It then applies freshly built
 * render options to the current paginator before handing over to the base Load. LoadDocument
 * builds the paginator. Under a restricted license it is built from an empty stream with default
 * render options and no encoding; otherwise it is built from the source stream with a detected
 * encoding. The page count comes from the paginator. View info renders once to PNG to measure a
 * page size that every page then shares.
 */
using GalnoRas.Viewer.Exceptions;
using GalnoRas.Viewer.Logging;
using GalnoRas.Viewer.Options;
using GalnoRas.Viewer.Results;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;

/// <summary>
/// Provides document processing routines.
/// </summary>
internal sealed class TextViewRenderer : DocumentViewerBase<PlainTextPaginator>
{
    private bool renderComments;
    private bool renderResponsive;
    private TextOptions textOptions;

    public TextViewRenderer(ILogger logger) : base(logger)
    {
    }

    private bool RenderComments { get { return this.renderComments; } set { this.renderComments = value; } }
    private bool RenderResponsive { get { return this.renderResponsive; } set { this.renderResponsive = value; } }
    private TextOptions CurrentTextOptions { get { return this.textOptions; } set { this.textOptions = value; } }

    protected override ViewInfo CreateViewInfo(CancellationToken cancellationToken)
    {
        // Cancellation is checked once, before the render and the page list are built.
        CancellationTokenExtensions.TraceAndThrowIfCancelled(cancellationToken, this.Logger());

        List<Page> resultPages = this.ConstructPages();
        return new ViewInfo(this.PageCount(), resultPages);
    }

    public QuavaLioptions CreateRenderOptions()
    {
        var renderOptions = new QuavaLioptions();
        renderOptions.SetRenderComments(this.RenderComments);
        renderOptions.SetRenderResponsive(this.RenderResponsive);
        renderOptions.SetTextOptions(this.CurrentTextOptions);
        return renderOptions;
    }

    private Dimensions2 GetPageSize()
    {
        // Render to a temporary stream to calculate page size
        using (MemoryStream tempStream = new MemoryStream())
        {
            // The first render is done only to read its PNG dimensions; the same width and height
            // are then given to every page.
            this.Payload().RenderAsPng(tempStream, this.CreateRenderOptions());
            return ImageSizeReader.ReadSize(tempStream);
        }
    }

    private List<Page> ConstructPages()
    {
        Dimensions2 pageSize = this.GetPageSize();
        List<Page> result = new List<Page>();
        // Pages are numbered from 1 up to PageCount inclusive.
        for (int i = 1; i <= this.PageCount(); i++)
        {
            result.Add(new Page(i, true, (int)pageSize.Width(), (int)pageSize.Height()));
        }

        return result;
    }

    protected override int CountPages()
    {
        var renderOptions = this.CreateRenderOptions();
        return this.Payload().CountPages(renderOptions);
    }

    protected override void LoadDocument(LoadOptions loadOptions, BaseViewOptions viewOptions, CancellationToken cancellationToken)
    {
        this.CurrentTextOptions = viewOptions.TextOptions;

        if (LicenseCheck.Instance.IsRestricted())
        {
            // The restricted path reads nothing from the source: an empty stream, new default
            // render options and a null encoding.
            this.Payload(new PlainTextPaginator(Stream.Null, this.DocumentName(), this.PageCount(), new QuavaLioptions(), null));
        }
        else
        {
            // Any failure while detecting the encoding or building the paginator surfaces as a
            // GalnoRasViewerException.
            try
            {
                var renderOptions = this.CreateRenderOptions();

                // Encoding detection reads the same source stream that is then handed to the
                // paginator.
                Encoding encoding = EncodingDetector.DetectEncoding(this.SourceStream(), loadOptions, this.Logger());

                this.Payload(new PlainTextPaginator(this.SourceStream(), this.DocumentName(), this.PageCount(), renderOptions, encoding));
            }
            catch
            {
                throw new GalnoRasViewerException("Unable to open the provided document. Please check that document is not corrupted and supported by the API.");
            }
        }
    }

    public override void Load(BaseViewOptions viewOptions)
    {
        if (viewOptions is HtmlViewOptions)
        {
            this.RenderComments = (viewOptions as HtmlViewOptions).GetRenderComments();
            this.RenderResponsive = (viewOptions as HtmlViewOptions).RenderResponsive;
        }
        else if (viewOptions is ViewInfoOptions)
        {
            // View-info options set only the comment flag and leave RenderResponsive as it was;
            // any other option type clears RenderResponsive but keeps RenderComments.
            this.RenderComments = (viewOptions as ViewInfoOptions).GetRenderComments();
        }
        else
        {
            this.RenderResponsive = false;
        }

        this.CurrentTextOptions = viewOptions.TextOptions;
        // The options are applied to whatever paginator is current before base.Load runs, so one
        // must already be set.
        this.Payload().ApplyOptions(this.CreateRenderOptions());
        base.Load(viewOptions);
    }
}
