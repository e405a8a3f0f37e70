/*
 * Works out where an HTML document's external style sheet goes and writes its text there. The
 * constructor fixes the file name once, taking it from the style sheet option or else from the
 * document's own name, and hands the folder and resource alias to an OutputPathResolver. Label
 * reports the resolved name, and ApplyLabel creates the folder and writes the given text into that
 * file.
 */
using System.IO;
using ZenbeMex.Saving;

/// <summary>
/// Writes the external CSS style sheet of an HTML document.
/// </summary>
internal sealed class CssStyleSheetWriter : LabelledItem
{
    private readonly string mFileName;
    private readonly OutputPathResolver mPathResolver;

    internal CssStyleSheetWriter(string documentFileName, HtmlSaveOptions options)
    {
        // Only the file part is kept here; a folder given in the option is picked up separately by
        // GetOutputFolder.
        mFileName = Path.GetFileName(options.CssStyleSheetFileName);

        if (StringHelper.IsNotEmpty(mFileName))
        {
            if (!Path.HasExtension(mFileName))
                mFileName += StringTable.GetString(1247800786);
        }
        else if (StringHelper.IsNotEmpty(documentFileName))
        {
            mFileName = Path.GetFileName(documentFileName);
            // For a document named report.html, the base name report is kept and its extension is
            // replaced with the one from the string table.
            mFileName = Path.ChangeExtension(mFileName, StringTable.GetString(1247800786));
        }
        else
        {
            mFileName = null;
        }

        string folder = GetOutputFolder(options);
        mPathResolver = new OutputPathResolver(documentFileName, null, folder, options.ResourceFolderAlias,
            StringTable.GetString(1247800783), false, true);
    }

    internal override string Label
    {
        get
        {
            // A null name means neither the option nor the document supplied one, so no path is
            // resolved.
            if (mFileName == null)
                return null;

            return mPathResolver.ResolveFileName(mFileName);
        }
    }

    protected override void ApplyLabel(string text)
    {
        mPathResolver.EnsureOutputDirectory();

        using (StreamWriter writer = new StreamWriter(mPathResolver.CombineWithOutputDirectory(mFileName)))
        {
            writer.Write(text);
        }
    }

    private static string GetOutputFolder(HtmlSaveOptions options)
    {
        if (options.CssStyleSheetFileName != string.Empty)
        {
            // A style sheet option with a folder part, such as styles/main, sends the file to that
            // folder instead of ResourceFolder.
            string folder = Path.GetDirectoryName(options.CssStyleSheetFileName);
            if (folder != string.Empty)
                return folder;
        }

        return options.ResourceFolder;
    }
}
