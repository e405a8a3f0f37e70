using System.IO;
using GalnoRas.Parser.Data;
using GalnoRas.Parser.Options;

/// <summary>
/// Represents methods and operations to process document pages.
/// </summary>
internal abstract class PageRenderer
{
    private PreviewSettings options;

    protected PageRenderer(PreviewSettings options)
    {
        this.SetOptions(options);
    }

    /// <summary>
    /// Gets the number of document pages.
    /// </summary>
    /// <returns>The page count.</returns>
    protected abstract int GetPageCount();

    /// <summary>
    /// Writes the page to the stream.
    /// </summary>
    /// <param name="pageNumber">The page number.</param>
    /// <param name="stream">The output stream.</param>
    protected abstract void WritePage(int pageNumber, Stream stream);

    /// <summary>
    /// Gets the page count.
    /// </summary>
    /// <returns>The page count.</returns>
    public int PageCount()
    {
        return this.GetPageCount();
    }

    /// <summary>
    /// Gets the options.
    /// </summary>
    /// <returns>The options.</returns>
    protected PreviewSettings GetOptions()
    {
        return this.options;
    }

    /// <summary>
    /// Sets the options.
    /// </summary>
    /// <param name="value">The options value.</param>
    protected void SetOptions(PreviewSettings value)
    {
        options = value;
    }

    /// <summary>
    /// Processes already loaded document pages.
    /// </summary>
    public virtual void RenderAllPages()
    {
        int pageNumber;
        int pageCount = GetPageCount();
        // When explicit page numbers are given, only those that are no greater than the page count
        // are rendered, in the order given, and duplicates are rendered again. The numbers are
        // 1-based. When no list is given, every page from 1 to the count is rendered.
        if (GetOptions().GetPageNumbers() != null)
        {
            foreach (int number in GetOptions().GetPageNumbers())
            {
                if (number <= pageCount)
                {
                    this.RenderPage(number);
                }
            }
        }
        else
        {
            for (pageNumber = 1; pageNumber <= pageCount; ++pageNumber)
            {
                this.RenderPage(pageNumber);
            }
        }
    }

    private void RenderPage(int pageNumber)
    {
        PageRenderInfo renderInfo = null;
        Stream stream = null;
        try
        {
            if (GetOptions().GetRenderer() != null)
            {
                // The render callback, when set, is invoked before the output stream is requested.
                renderInfo = new PageRenderInfo(pageNumber, 1, 1);
                GetOptions().GetRenderer().Invoke(renderInfo);
            }
            // A create-stream callback is required; without one this call throws, and the finally
            // block has nothing to close.
            stream = GetOptions().GetCreateStream().Invoke(pageNumber);
            this.WritePage(pageNumber, stream);
        }
        finally
        {
            // When a release callback exists, the caller owns the stream and must close it.
            // Otherwise this class closes it. Either happens even when writing fails.
            if (stream != null)
            {
                if (GetOptions().GetReleaseStream() != null)
                    GetOptions().GetReleaseStream().Invoke(pageNumber, stream);
                else
                    stream.Close();
            }
        }
    }
}
