using GalnoRas.Signature.Domain.Extensions;
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace GalnoRas.Signature.Options;

/// <summary>
/// Specifies options that describes how to perform a preview of the document
/// </summary>
[ComVisible(false)]
public class PreviewOptions
{
    // preview options
    private int width;
    private int height;
    private int[] pageNumbers;
    private PreviewFormats previewFormat;
    private bool hideSignatures;
    /// <summary>
    /// Every constructor assigns Resolution again, so this initializer only matters for the field
    /// before that assignment.
    /// </summary>
    private int resolution = 96;
    private string fileName;
    private CreateDocPageStream createPageStream;
    private ReleaseDocPageStream releasePageStream;

    /// <summary>
    /// Constructs an instance of the PreviewOptions class.
    /// </summary>
    /// <param name="createPageStream">Required. A delegate of the method to get stream for saving a preview page.</param>
    /// <param name="resolution">Optional. The resolution of the preview image. Default is 96.</param>
    /// <param name="pageNumbers">Optional. Indicates pages for which the preview needs to be created.</param>
    public PreviewOptions(CreateDocPageStream createPageStream, int resolution = 96, params int[] pageNumbers)
    {
        // Page numbers are copied, so later changes to the caller's array do not change the
        // selection. A null or empty array leaves PageNumbers null, which selects every page.
        ConfigurePages(createPageStream, pageNumbers);
        Resolution = resolution;
        // The default release closes and disposes each stream returned by createPageStream. The
        // caller must not use the stream after the page is written.
        SetReleasePageStream((pageData, pageStream) =>
        {
            pageStream.Close();
            pageStream.Dispose();
        });
    }

    /// <summary>
    /// Constructs an instance of the PreviewOptions class.
    /// </summary>
    /// <param name="createPageStream">Required. A delegate of the method to get stream for saving a preview page.</param>
    /// <param name="releasePageStream">Required. A delegate of the method to release created stream.</param>
    /// <param name="resolution">Optional. The resolution of the preview image. Default is 96.</param>
    /// <param name="pageNumbers">Optional. Indicates pages for which the preview needs to be created.</param>
    public PreviewOptions(CreateDocPageStream createPageStream, ReleaseDocPageStream releasePageStream, int resolution = 96, params int[] pageNumbers)
    {
        ConfigurePages(createPageStream, pageNumbers);
        Resolution = resolution;
        // A null releasePageStream is allowed. ReleasePageStream then closes and disposes the
        // stream itself.
        SetReleasePageStream(releasePageStream);
    }

    #region Props

    /// <summary>
    /// Gets or sets the desired Width of the preview
    /// </summary>
    public int Width { get => width; set => width = value; }

    /// <summary>
    /// Gets or sets the desired Height of the preview
    /// </summary>
    public int Height { get => height; set => height = value; }

    /// <summary>
    /// Gets indexes of the pages included in the document preview (e.g. pageNumbers = { 0, 3, 5 })
    /// </summary>
    public int[] PageNumbers { get => pageNumbers; set => pageNumbers = value; }

    /// <summary>
    /// Gets or sets the format of the preview
    /// </summary>
    public PreviewFormats PreviewFormat { get => previewFormat; set => previewFormat = value; }

    /// <summary>
    /// Gets or sets value indicating whether signatures should be hided.
    /// </summary>
    public bool HideSignatures { get => hideSignatures; set => hideSignatures = value; }

    /// <summary>
    /// Gets or sets the resolution of the preview image. Default is 96.
    /// </summary>
    public int Resolution { get => resolution; set => resolution = value; }
    #endregion

    #region Methods

    internal string GetFileName()
    {
        return fileName;
    }

    internal void SetFileName(string value)
    {
        fileName = value;
    }

    internal CreateDocPageStream GetCreatePageStream()
    {
        return createPageStream;
    }

    internal void SetCreatePageStream(CreateDocPageStream value)
    {
        createPageStream = value;
    }

    internal ReleaseDocPageStream GetReleasePageStream()
    {
        return releasePageStream;
    }

    internal void SetReleasePageStream(ReleaseDocPageStream value)
    {
        releasePageStream = value;
    }

    /// <summary>
    /// Evaluates if a number was in input numbers
    /// </summary>
    /// <param name="pageNumber">Number of page to evaluate</param>
    /// <returns>Returns the Evaluation result</returns>
    internal bool IsPageIncluded(int pageNumber)
    {
        // Null PageNumbers selects every page. An empty array assigned later through the public
        // setter selects none.
        bool result = PageNumbers == null;
        if (!result)
        {
            // Numbers are matched exactly as stored, with no offset applied. For example, { 0, 3,
            // 5 } includes page 3 but not page 4.
            result = Array.IndexOf(pageNumbers, pageNumber) > -1;
        }

        return result;
    }

    /// <summary>
    /// Returns null when no create delegate is set, and also whenever the delegate itself returns
    /// null. Callers must handle both.
    /// </summary>
    internal Stream CreatePageStream(PreviewPageData pageData)
    {
        Stream pageStream = default;
        if (GetCreatePageStream() != null)
        {
            pageStream = GetCreatePageStream()(pageData);
        }

        return pageStream;
    }

    /// <summary>
    /// With no release delegate the stream is closed directly, so pageStream must not be null in
    /// that case.
    /// </summary>
    internal void ReleasePageStream(PreviewPageData pageData, Stream pageStream)
    {
        if (GetReleasePageStream() != null)
        {
            GetReleasePageStream()(pageData, pageStream);
        }
        else
        {
            pageStream.Close();
            pageStream.Dispose();
        }
    }

    internal void ConfigurePages(CreateDocPageStream createPageStream, int[] pageNumbers)
    {
        SetCreatePageStream(createPageStream);
        // Clearing first means a call with a null or empty array drops any earlier selection
        // instead of keeping it.
        PageNumbers = null;
        if (pageNumbers != null)
        {
            if (pageNumbers.Length > 0)
            {
                PageNumbers = new int[pageNumbers.Length];
                pageNumbers.CopyTo(PageNumbers, 0);
            }
        }
    }

    /// <summary>
    /// Specify preview formats
    /// </summary>
    public enum PreviewFormats
    {
        /// <summary>
        /// Portable Network Graphics
        /// </summary>
        PNG = 0,

        /// <summary>
        /// JPEG (Joint Photographic Experts Group)
        /// </summary>
        JPEG = 1,

        /// <summary>
        /// Bitmap file format
        /// </summary>
        BMP = 2
    }

    /// <summary>
    /// A delegate to get stream for saving a preview page.
    /// </summary>
    /// <param name="pageData">Information about a page.</param>
    public delegate Stream CreateDocPageStream(PreviewPageData pageData);

    /// <summary>
    /// Represents the method that will release created stream.
    /// </summary>
    /// <param name="pageData">Information about a page.</param>
    /// <param name="pageStream">Created stream.</param>
    public delegate void ReleaseDocPageStream(PreviewPageData pageData, Stream pageStream);

    #endregion Methods
}
