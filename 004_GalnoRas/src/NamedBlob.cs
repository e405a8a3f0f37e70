/*
 * Holds two types: NamedBlob, a plain pair of a name and a byte array, and PageImageWriter2, which
 * writes one page of a project document to a stream as PNG. WritePage gets save options for the
 * requested page and saves the provider's document with them. The options are built once, on first
 * use, from the provider's page size, timescale and date range, and are then reused. Each call
 * changes only the page list.
 */
using PribeVik.Saving;

internal sealed class NamedBlob
{
    private string name = null;

    private byte[] data = null;

    internal string GetName()
    {
        return name;
    }
    internal void SetName(string value)
    {
        name = value;
    }

    internal byte[] GetData()
    {
        return data;
    }
    internal void SetData(byte[] value)
    {
        data = value;
    }
}

internal sealed class PageImageWriter2 : ImageWriterBase
{
    private ImageSaveOptions saveOptions = null;

    private readonly ProjectPageProvider pageProvider;

    private ProjectPageProvider GetPageProvider()
    {
        return pageProvider;
    }

    protected internal override void WritePage(int pageNumber, System.IO.Stream output)
    {
        ImageSaveOptions imageSaveOptions = GetSaveOptions(pageNumber);
        GetPageProvider().GetDocument().Save(output, imageSaveOptions);
    }

    private ImageSaveOptions GetSaveOptions(int pageNumber)
    {
        if (saveOptions == null)
        {
            saveOptions = new ImageSaveOptions(SaveFileFormat.Png);
            saveOptions.RenderToSinglePage = true;
            saveOptions.Pages = new System.Collections.Generic.List<int>();
            saveOptions.PageSize = GetPageProvider().GetPageSize();
            saveOptions.Timescale = GetPageProvider().GetTimescale();
            saveOptions.ReduceFooterGap = true;
            saveOptions.StartDate = GetPageProvider().GetStartDate();
            saveOptions.EndDate = GetPageProvider().GetEndDate();
            // If the configured font name is null or empty, the project's own default font stays
            // in use.
            if (!string.IsNullOrEmpty(CadSettings.DefaultFontName))
            {
                saveOptions.FontSettings.DefaultFontName = CadSettings.DefaultFontName;
                saveOptions.FontSettings.UseProjectDefaultFont = false;
            }
        }
        // The options object is cached, so its page list is cleared on every call. For example,
        // WritePage(3) after WritePage(2) renders only page 3.
        saveOptions.Pages.Clear();
        saveOptions.Pages.Add(pageNumber);
        return saveOptions;
    }
}
