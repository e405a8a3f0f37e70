/*
 * Saves a fixed-page document one page at a time, letting an IPageSavingCallback choose a file
 * name or a stream for each page. For every page, a new CCF is built with the page set narrowed to
 * that page and handed to writer.uUZiFd. The original PageSet is restored in a finally block, even
 * when a page fails.
 */
using ZenbeMex.Saving;
using System.IO;

internal static class nCb
{
    internal static SaveOutputParameters d(IPageSavingCallback callback, CCF context, uUZ writer)
    {
        SaveOutputParameters result = null;
        PageSet originalPageSet = ((FixedPageSaveOptions)context.t).PageSet;
        try
        {
        foreach (int page in ((FixedPageSaveOptions)context.t).PageSet.v().BCbiFc(context.d.PageCount))
        {
            PageSavingArgs args = new PageSavingArgs();
            args.n(page);
            args.PageFileName = GetPageFileName(context.Q(), page);
            callback.PageSaving(args);

            // Throws InvalidOperationException unless MN.t accepts the page file name or args.b()
            // is true.
            if (!MN.t(args.PageFileName) && !args.b())
            {
                throw new System.InvalidOperationException(YFP.O(-746177599));
            }

            CCF pageSaveOptions = new CCF(context.d, context.v, args.PageFileName, context.t);
            ((FixedPageSaveOptions)pageSaveOptions.t).PageSet = new PageSet(page);

            // A stream from the callback's holder is released through streamHolder.t() after
            // writing. Otherwise the file is opened with FileMode.Create, which overwrites any
            // existing file, and is disposed afterwards.
            if (args.b())
            {
                ICb streamHolder = args.B();
                Stream pageStream = streamHolder.c();
                pageSaveOptions.v = pageStream;
                try
                {
                    result = writer.uUZiFd(pageSaveOptions);
                }
                finally
                {
                    streamHolder.t();
                }
            }
            else
            {
                Stream fileStream = File.Open(args.PageFileName, FileMode.Create);
                try
                {
                    pageSaveOptions.v = fileStream;
                    result = writer.uUZiFd(pageSaveOptions);
                }
                finally
                {
                    if (fileStream != null) fileStream.Dispose();
                }
            }
        }
        }
        finally
        {
            ((FixedPageSaveOptions)context.t).PageSet = originalPageSet;
        }

        // Only the result of the last page written is returned, or null when the page set yields
        // no pages.
        return result;
    }

    /// <summary>
    /// Returns the callback only for FixedPageSaveOptions, and null for any other options.
    /// </summary>
    internal static IPageSavingCallback v(SaveOptions options)
    {
        FixedPageSaveOptions fixedOptions = options as FixedPageSaveOptions;
        if (fixedOptions != null)
        {
            return fixedOptions.O();
        }

        return null;
    }

    /// <summary>
    /// Returns an empty string when MN.t rejects the name. Otherwise the base name, page number and
    /// extension are formatted into a file name in the same directory.
    /// </summary>
    private static string GetPageFileName(string fileName, int page)
    {
        if (!MN.t(fileName))
        {
            return string.Empty;
        }

        string directory = Path.GetDirectoryName(fileName);
        string pageFileName = string.Format(YFP.O(-746546140), Path.GetFileNameWithoutExtension(fileName), page, Path.GetExtension(fileName));
        return Path.Combine(directory, pageFileName);
    }
}
