/*
 * Holds the settings of a preview request: a page range, explicit page numbers, output formats,
 * callbacks that create and release page streams, a resolution and a page-render callback. Every
 * value is set once in the constructor through private setters and is only read afterwards. The
 * page number array is stored by reference, so later changes by the caller show through
 * GetPageNumbers.
 */
using GalnoRas.Parser.Options;

internal sealed class PreviewSettings
{
    private int firstPage;

    private int lastPage;

    private int[] pageNumbers;

    private PreviewOptions.PreviewFormats formats;

    private CreatePageStream createStream;

    private ReleasePageStream releaseStream;

    private int resolution;

    private PreviewPageRender renderer;

    /// <summary>
    /// Arguments map in order to first page, last page, page numbers, formats, create callback,
    /// release callback, resolution and renderer.
    /// </summary>
    public PreviewSettings(int a, int s, int[] x, PreviewOptions.PreviewFormats y, CreatePageStream @as, ReleasePageStream by, int @do, PreviewPageRender @if)
    {
        SetFirstPage(a);
        SetLastPage(s);
        SetPageNumbers(x);
        SetFormats(y);
        SetCreateStream(@as);
        SetReleaseStream(by);
        SetResolution(@do);
        SetRenderer(@if);
    }

    public int GetFirstPage()
    {
        return firstPage;
    }

    private void SetFirstPage(int a)
    {
        firstPage = a;
    }

    public int GetLastPage()
    {
        return lastPage;
    }

    private void SetLastPage(int a)
    {
        lastPage = a;
    }

    public int[] GetPageNumbers()
    {
        return pageNumbers;
    }

    private void SetPageNumbers(int[] a)
    {
        pageNumbers = a;
    }

    public PreviewOptions.PreviewFormats GetFormats()
    {
        return formats;
    }

    private void SetFormats(PreviewOptions.PreviewFormats a)
    {
        formats = a;
    }

    public CreatePageStream GetCreateStream()
    {
        return createStream;
    }

    private void SetCreateStream(CreatePageStream a)
    {
        createStream = a;
    }

    public ReleasePageStream GetReleaseStream()
    {
        return releaseStream;
    }

    private void SetReleaseStream(ReleasePageStream a)
    {
        releaseStream = a;
    }

    public int GetResolution()
    {
        return resolution;
    }

    private void SetResolution(int a)
    {
        resolution = a;
    }

    public PreviewPageRender GetRenderer()
    {
        return renderer;
    }

    private void SetRenderer(PreviewPageRender a)
    {
        renderer = a;
    }

    /// <summary>
    /// True only when both first and last page are positive; for example (1, 0) gives false.
    /// Explicit page numbers are not considered, and a first page greater than the last still
    /// returns true.
    /// </summary>
    internal bool HasPagesToRender()
    {
        var flag = GetFirstPage() > 0;
        return flag && GetLastPage() > 0;
    }
}
