/*
 * Loads a CDR or CMX vector document through the base loader and rejects every other format. It
 * reports the page count and page sizes, and builds view info with one entry per page. It saves
 * the whole document or a single page, and for Corel documents it first sets rasterization options
 * sized to the document. Page numbers passed in are 1-based and turned into array indices by
 * subtracting one.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using GalnoRas.Viewer.Exceptions;
using GalnoRas.Viewer.Options;
using GalnoRas.Viewer.Results;

#region Type

internal sealed class CorelImageViewer : ImageLoader5<SelneNo.VectorMultipageImage>
{
    #region Methods
    
    private bool IsCdr()
    {
        return this.GetDocument() is SelneNo.FileFormats.Cdr.CdrImage;
    }

    private bool IsCmx()
    {
        return this.GetDocument() is SelneNo.FileFormats.Cmx.CmxImage;
    }

    /// <summary>
    /// Determines whether this instance is CDR or CMX.
    /// </summary>
    public bool IsCorelFormat()
    {
        return this.IsCdr() || this.IsCmx();
    }

    /// <summary>
    /// For Corel documents the caller's VectorRasterizationOptions are overwritten, not merged.
    /// </summary>
    public void SaveImage(System.IO.Stream stream, SelneNo.ImageOptionsBase options)
    {
        if (this.IsCorelFormat())
        {
            options.VectorRasterizationOptions = this.CreateRasterizationOptions();
        }
        this.GetDocument().Save(stream, options);
    }

    public void SavePage(int pageNumber, System.IO.Stream stream, SelneNo.ImageOptionsBase options)
    {
        if (this.IsCorelFormat())
        {
            options.VectorRasterizationOptions = this.CreateRasterizationOptions();
        }
        // Page 1 maps to Pages[0]. A page number of 0, or one above the page count, throws.
        SelneNo.Image page = this.GetDocument().Pages[pageNumber - 1];
        page.Save(stream, options);
    }

    public SelneNo.ImageOptions.VectorRasterizationOptions CreateRasterizationOptions()
    {
        SelneNo.ImageOptions.VectorRasterizationOptions options;
        if (this.IsCdr())
        {
            options = new SelneNo.ImageOptions.CdrRasterizationOptions();
        }
        else if (this.IsCmx())
        {
            options = new SelneNo.ImageOptions.CmxRasterizationOptions();
        }
        else
        {
            throw new System.InvalidOperationException("For CorelDraw only.");
        }
        // The size is taken from the whole document, so every page saved with these options gets
        // the same page size.
        options.PageSize = (SelneNo.SizeF)this.GetDocument().Size;
        return options;
    }

    protected override int __na2a5b52421fcb46f0bbadd58()
    {
        return this.GetDocument().Pages.Length;
    }

    /// <summary>
    /// The index is 1-based, as in SavePage.
    /// </summary>
    protected override IntPair3 GetPageSize(int index)
    {
        SelneNo.Image page = this.GetDocument().Pages[index - 1];
        return new IntPair3(page.Width, page.Height);
    }
    
    protected override SelneNo.VectorMultipageImage LoadImage(GalnoRas.Viewer.Options.BaseViewOptions viewOptions)
    {
        SelneNo.Image image = ImageLoader.LoadImage(this.GetDocumentStream(), LicenseLoader2.HasBaseLicense(), ProductInfo5.GetInstance4().GetEvaluationNotice());
        // The image is disposed before throwing, so a rejected file is not left open. The message
        // names the format in upper case.
        if (image.FileFormat != SelneNo.FileFormat.Cdr)
        {
            if (image.FileFormat != SelneNo.FileFormat.Cmx)
            {
                string format = image.FileFormat.ToString("G").ToUpper();
                image.Dispose();
                throw new GalnoRasViewerException(string.Format("Failed to load Image! Format is not Cdr/Cmx. Actual file format is: {0}. Please change file extension and try one more time.", format));
            }
        }
        // The `as` cast gives null if the loaded image is not a VectorMultipageImage.
        return image as SelneNo.VectorMultipageImage;
    }

    protected override ViewInfo GetViewInfo(System.Threading.CancellationToken cancellationToken)
    {
        System.Collections.Generic.List<Page> pages = this.CreatePages(cancellationToken);
        return new ViewInfo(this.FileType(), pages);
    }

    private List<Page> CreatePages(CancellationToken cancellationToken)
    {
        List<Page> pages = new List<Page>();
        int n = 1;
        SelneNo.Image[] imagePages = this.GetDocument().Pages;
        foreach (SelneNo.Image page in imagePages)
        {
            // A cancellation check runs before each page is added. Page numbers start at 1.
            CancellationHelper.cadh(cancellationToken, this.GetLogger());
            pages.Add(new Page(n, true, page.Width, page.Height));
            n++;
        }
        return pages;
    }
    #endregion
}

#endregion
