/// <summary>
/// Code-page state, where -1 means unset. 1252 is the default.
/// </summary>
internal sealed class CodePageSettings
{
    private bool customized;

    internal int AnsiCodePage = -1;

    internal int OemCodePage = -1;

    internal int MacCodePage = -1;

    internal int SymbolCodePage = -1;

    private int documentCodePage = -1;

    private int fileCodePage = -1;

    private int lastCodePage = -1;

    private int resolvedCodePage = -1;

    private int runCodePage = -1;

    private int defaultCodePage = 1252;

    public CodePageSettings()
    {
    }

    internal int GetDocumentCodePage()
    {
        // Unset reads as 0 for the document page.
        if (documentCodePage == -1)
        {
            return 0;
        }
        return documentCodePage;
    }

    internal void SetDocumentCodePage(int value)
    {
        documentCodePage = value;
    }

    internal int GetFileCodePage()
    {
        // Falls back to the raw document value, which may still be -1.
        if (fileCodePage == -1)
        {
            return documentCodePage;
        }
        return fileCodePage;
    }

    internal void SetFileCodePage(int value)
    {
        fileCodePage = value;
    }

    internal int GetLastCodePage()
    {
        return lastCodePage;
    }

    internal void SetLastCodePage(int value)
    {
        lastCodePage = value;
        // Setting the last page also updates the resolved page when the value passes angu.
        if (PropertyHelper.angu(value))
        {
            resolvedCodePage = value;
        }
    }

    internal int GetResolvedCodePage()
    {
        return resolvedCodePage;
    }

    internal void SetResolvedCodePage(int value)
    {
        resolvedCodePage = value;
    }

    internal int GetCodePageOrDefault()
    {
        // Returns 1025 when the resolved page passes neither check, including while it is unset
        // (-1).
        if (!PropertyHelper.angu(resolvedCodePage) && !PropertyHelper.angv(resolvedCodePage))
        {
            return 1025;
        }
        return resolvedCodePage;
    }

    internal int GetRunCodePage()
    {
        return runCodePage;
    }

    internal void SetRunCodePage(int value)
    {
        runCodePage = value;
        // Same rule as SetLastCodePage: the value also becomes the resolved page when it passes
        // angu.
        if (PropertyHelper.angu(value))
        {
            resolvedCodePage = value;
        }
    }

    internal int GetDefaultCodePage()
    {
        return defaultCodePage;
    }

    internal void SetDefaultCodePage(int value)
    {
        defaultCodePage = value;
    }

    internal bool IsCustomized()
    {
        return customized;
    }

    internal void SetCustomized(bool value)
    {
        customized = value;
    }
}
