using GalnoRas.Watermark.Options;
using System.IO;

/// <summary>
/// (Internal use only) Base class for all preview options.
/// </summary>
internal abstract class PreviewRenderer2
{
    #region Private fields

    private PreviewOptions _watermarkPreviewOptions;
    #endregion

    #region Internal Constructor

    /// <summary>
    /// Initializes a new instance of the <see cref="PreviewRenderer2"/> class.
    /// </summary>
    /// <param name="watermarkPreviewOptions">The watermark preview options.</param>
    protected PreviewRenderer2(PreviewOptions watermarkPreviewOptions)
    {
        SetWatermarkPreviewOptions(watermarkPreviewOptions);
    }
    #endregion

    #region Protected Properties

    /// <summary>
    /// Gets the watermark preview options.
    /// </summary>
    /// <value>
    /// The watermark preview options.
    /// </value>
    protected PreviewOptions GetOptions()
    {
        return _watermarkPreviewOptions;
    }

    /// <summary>
    /// Sets the watermark preview options.
    /// </summary>
    /// <param name="value">The value.</param>
    private void SetWatermarkPreviewOptions(PreviewOptions value)
    {
        _watermarkPreviewOptions = value;
    }
    #endregion

    /// <summary>
    /// Determines whether the preview width and height are both greater than zero.
    /// </summary>
    /// <returns>
    ///   <c>true</c> if the width and the height are greater than zero; otherwise, <c>false</c>.
    /// </returns>
    protected bool HasValidSize()
    {
        if (GetOptions().Width > 0 && GetOptions().Height > 0)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    #region Public Methods
    /// <summary>
    /// Generates the pages stream.
    /// </summary>
    public virtual void RenderPages()
    {
        // With an explicit list, pages are processed in list order, repeated numbers are processed
        // again, and numbers above the page count are skipped.
        if (GetOptions().PageNumbers != null)
        {
            foreach (int pageNumber in GetOptions().PageNumbers)
            {
                if (pageNumber <= GetPageCount())
                {
                    ProcessPreviewPage(pageNumber);
                }
            }
        }
        else // all pages
        {
            // Without a list, every page from 1 to GetPageCount() is rendered, and GetPageCount is
            // evaluated again on each pass.
            for (int pageNumber = 1; pageNumber <= GetPageCount(); pageNumber++)
            {
                ProcessPreviewPage(pageNumber);
            }
        }
    }

    /// <summary>
    /// Processes the preview page.
    /// </summary>
    /// <param name="pageNumber">The page number.</param>
    private void ProcessPreviewPage(int pageNumber)
    {
        Stream stream = null;
        // Read once, before the stream is created, so the same callback decides both the hand-off
        // and the cleanup in finally.
        var releasePageStream = GetOptions().ReleasePageStream;

        try
        {
            stream = GetOptions().CreatePageStream(pageNumber);
            SavePageStreamPreview(pageNumber, stream);
        }
        finally
        {
            // When a release callback is supplied, the stream is handed to it and closing it
            // becomes the callback's job.
            if (releasePageStream != null && stream != null)
            {
                releasePageStream(pageNumber, stream);
            }
            // Without a callback, the stream is closed here even when saving throws; the null
            // check covers CreatePageStream throwing before assignment.
            else if (releasePageStream == null && stream != null)
            {
                stream.Close();
            }
        }

    }

    #endregion

    #region Protected abstract Methods
    /// <summary>
    /// Gets the number of pages.
    /// </summary>
    /// <returns>number of pages</returns>
    protected abstract int GetPageCount();

    /// <summary>
    /// Saves the page stream preview.
    /// </summary>
    /// <param name="pageNumber">The page number.</param>
    /// <param name="stream">The stream.</param>
    protected abstract void SavePageStreamPreview(int pageNumber, Stream stream);
    #endregion
}
