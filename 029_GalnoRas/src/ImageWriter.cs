/// <summary>
/// Renders one project page per call to JPEG through PribeVik.
/// </summary>
internal sealed class ImageWriter : JpgViewHandlerBase {
    /// <summary>
    /// Built on the first GetSaveOptions call and reused afterwards. Only its page list changes
    /// from page to page.
    /// </summary>
    private PribeVik.Saving.ImageSaveOptions saveOptions;
    private readonly ProjectPageRenderer renderer;

    private ProjectPageRenderer GetRenderer() {
        return renderer;
    }

    /// <summary>
    /// Saves the renderer's whole payload on every call and relies on the single-entry page list to
    /// pick which page reaches output.
    /// </summary>
    protected internal override void WritePageStream(int pageNumber, System.IO.Stream output) {
        PribeVik.Saving.ImageSaveOptions pageOptions = GetSaveOptions(pageNumber);
        GetRenderer().Payload().Save(output, pageOptions);
    }

    private PribeVik.Saving.ImageSaveOptions GetSaveOptions(int pageNumber) {
        // Quality, page size, timescale, dates and font are read only once, here. Later changes to
        // options or the renderer are not picked up.
        if (saveOptions == null) {
            saveOptions = new PribeVik.Saving.ImageSaveOptions(PribeVik.Saving.SaveFileFormat.Jpeg);
            saveOptions.JpegQuality = options.Quality;
            saveOptions.RenderToSinglePage = true;
            saveOptions.Pages = new System.Collections.Generic.List<int>();
            saveOptions.PageSize = GetRenderer().GetPageSize();
            saveOptions.Timescale = GetRenderer().GetTimescale();
            saveOptions.ReduceFooterGap = true;
            saveOptions.StartDate = GetRenderer().GetStartDate();
            saveOptions.EndDate = GetRenderer().GetFinishDate();
            // With no default font name, the font settings stay as the options object created
            // them.
            if (!string.IsNullOrEmpty(options.DefaultFontName)) {
                saveOptions.FontSettings.DefaultFontName = options.DefaultFontName;
                saveOptions.FontSettings.UseProjectDefaultFont = false;
            }
        }
        // Clearing first keeps exactly one page listed. After page 3, a call for page 4 leaves
        // [4], not [3, 4].
        saveOptions.Pages.Clear();
        saveOptions.Pages.Add(pageNumber);
        return saveOptions;
    }
}
