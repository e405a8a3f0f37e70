/*
 * Renders a single page of the provider's document as JPEG into a caller-supplied stream. One
 * options object is built on first use from quality and font settings and from the context's page
 * size, timescale and date range. It is then reused for every later page, with its page list reset
 * to just the requested page.
 */
using PribeVik.Saving;
using System.Collections.Generic;
using System.IO;

internal sealed class ImagePageWriter : JpgViewBase
{
    private ImageSaveOptions imageSaveOptions;
    private readonly ProjectPageProvider context;

    private ProjectPageProvider Context()
    {
        return this.context;
    }

    protected internal override void WritePage(int pageNumber, Stream pdfStream)
    {
        var imageSaveOptions = this.GetImgSaveOptions(pageNumber);
        this.Context().GetDocument().Save(pdfStream, imageSaveOptions);
    }

    private ImageSaveOptions GetImgSaveOptions(int pageNumber)
    {
        // Built only once, so values read from the context on the first call are not refreshed on
        // later calls.
        if (this.imageSaveOptions == null)
        {
            this.imageSaveOptions = new ImageSaveOptions(SaveFileFormat.Jpeg);
            this.imageSaveOptions.JpegQuality = (int)RenderSettings3.Quality;
            this.imageSaveOptions.RenderToSinglePage = true;
            this.imageSaveOptions.Pages = new List<int>();
            this.imageSaveOptions.PageSize = this.Context().GetPageSize();
            this.imageSaveOptions.Timescale = this.Context().GetTimescale();
            this.imageSaveOptions.ReduceFooterGap = true;
            this.imageSaveOptions.StartDate = this.Context().GetStartDate();
            this.imageSaveOptions.EndDate = this.Context().GetEndDate();

            // A null or empty default font name leaves the font settings untouched.
            if (!string.IsNullOrEmpty(RenderSettings3.DefaultFontName))
            {
                this.imageSaveOptions.FontSettings.DefaultFontName = RenderSettings3.DefaultFontName;
                this.imageSaveOptions.FontSettings.UseProjectDefaultFont = false;
            }
        }

        // Clearing before adding keeps exactly one page in the list, so writing page 3 after page
        // 2 renders page 3 alone.
        this.imageSaveOptions.Pages.Clear();
        this.imageSaveOptions.Pages.Add(pageNumber);
        return this.imageSaveOptions;
    }
}
