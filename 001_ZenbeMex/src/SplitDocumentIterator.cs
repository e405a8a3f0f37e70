using System;
using System.Text.RegularExpressions;

/// <summary>
/// Implements a convenient enumerator over document parts based on the specified Html split criteria.
/// </summary>
internal sealed class SplitDocumentIterator
{
    /// <summary>
    /// Initializes a new instance of the enumerator.
    /// </summary>
    /// <param name="doc">Document to traverse.</param>
    /// <param name="fileName">File name or path of the original file name of the document where the content should be saved.</param>
    /// <param name="options">HtmlSaveOptions settings.</param>
    /// <param name="schemeWriter">Current writer of the scheme.</param>
    /// <param name="savedToStream">Flag defines is result saved to stream.</param>
    internal SplitDocumentIterator(ZenbeMex.Document doc, string fileName, ZenbeMex.Saving.HtmlSaveOptions options, lcx schemeWriter, bool savedToStream)
    {
        // Set the initial title from the document if it was provided.
        string title = doc.BuiltInDocumentProperties.Title.Trim();
        // An empty title falls back to a fixed default name.
        if (StringHelper.dwlf(title) == false)
            title = StringTable.cgza(1247800838);

        string defaultPartExtension = null;

        string defaultBaseFilename;
        // A known file name supplies both the base name and the extension. The title is used only
        // when there is no file name.
        if (StringHelper.dwlf(fileName))
        {
            defaultBaseFilename = System.IO.Path.GetFileNameWithoutExtension(fileName);
            defaultPartExtension = System.IO.Path.GetExtension(fileName);
        }
        else
        {
            // The title is acceptable only if we don't know file name.
            Regex rx = new Regex(StringTable.cgza(1247622624), RegexOptions.Singleline);
            // If the regex removes everything, the fixed default name is used instead.
            defaultBaseFilename = rx.Replace(title, string.Empty); // Make a safe file name.

            if (!StringHelper.dwlf(defaultBaseFilename))
                defaultBaseFilename = StringTable.cgza(1247800838);
        }

        // Applies the default extension when the file name has none or there is no file name.
        if (StringHelper.dwlf(defaultPartExtension) == false)
            defaultPartExtension = StringTable.cgza(1247605121);

        mHtmlParts = new prr(options.DocumentSplitCriteria, options.DocumentSplitHeadingLevel, savedToStream, schemeWriter);
        // Parts must be collected by visiting the document before dljq assigns their names.
        doc.Accept(mHtmlParts);

        mHtmlParts.dljq(defaultBaseFilename, defaultPartExtension, title);
        // Starting at -1 makes the first Next return part 0.
        mPartIndex = -1;
    }

    /// <summary>
    /// True if there is another Html split document part available.
    /// </summary>
    internal bool HasNext()
    {
        return mHtmlParts.dljq(mPartIndex + 1);
    }

    /// <summary>
    /// Returns the next document part.
    /// </summary>
    internal NodeRangeInfo Next()
    {
        // Past the last part, Next returns null rather than throwing.
        if (HasNext())
        {
            mPartIndex++;
            return mHtmlParts.dljr(mPartIndex);
        }

        return null;
    }

    internal NodeRangeInfo GetByName(string name)
    {
        return mHtmlParts.dljq(name);
    }

    private readonly prr mHtmlParts;
    private int mPartIndex;
}
