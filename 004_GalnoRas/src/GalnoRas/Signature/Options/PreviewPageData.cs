using System;
using System.Runtime.InteropServices;

namespace GalnoRas.Signature.Options;

/// <summary>
/// Information about the preview page.
/// </summary>
[ComVisible(false)]
public sealed class PreviewPageData
{
    private string fileName;
    private int pageNumber;
    private PreviewOptions.PreviewFormats previewFormat;

    /// <summary>
    /// The pass value becomes PageNumber unchanged.
    /// </summary>
    internal PreviewPageData(PreviewProcessor processor, int pass)
    {
        SetPageNumber(pass);
        // A file name set on the preview options takes priority. Otherwise the input's name is
        // used without its directory. With no input or an empty name, "fromstream" is used.
        if (string.IsNullOrEmpty(processor.GetPreviewOptions().GetFileName()))
        {
            SetFileName(string.IsNullOrEmpty(processor.GetProcessInput()?.GetName()) ? "fromstream" : System.IO.Path.GetFileName(processor.GetProcessInput()?.GetName()));
        }
        else
        {
            SetFileName(processor.GetPreviewOptions().GetFileName());
        }

        SetPreviewFormat(processor.GetPreviewOptions().PreviewFormat);
    }
    /// <summary>
    /// Gets the name of the file related to the preview.
    /// </summary>
    public string FileName => fileName;

    private void SetFileName(string value)
    {
        fileName = value;
    }
    /// <summary>
    /// Gets the page number for which preview is being generated.
    /// </summary>
    public int PageNumber => pageNumber;

    private void SetPageNumber(int value)
    {
        pageNumber = value;
    }
    /// <summary>
    /// Gets the format of the preview.
    /// </summary>
    public PreviewOptions.PreviewFormats PreviewFormat => previewFormat;

    private void SetPreviewFormat(PreviewOptions.PreviewFormats value)
    {
        previewFormat = value;
    }

    /// <summary>
    /// Returns the string that represents the object value.
    /// </summary>
    /// <returns>The string represents the object.</returns>
    public override string ToString()
    {
        // For example, FileName "a.pdf", page 2 and PNG give "a.pdf_2.png". An empty FileName
        // gives "2.png".
        string fileNamePart = string.IsNullOrEmpty(FileName) ? "" : FileName + "_";
        return string.Format("{0}{1}.{2}", fileNamePart, PageNumber, PreviewFormat.ToString().ToLower());
    }
}
