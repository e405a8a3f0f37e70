/*
 * Holds the naming settings for preview output files, namely a base directory, a file name
 * template and a suffix. The constructor sets defaults, and giving a source path re-derives these
 * settings through ApplySourceName. BuildFileName passes all three, with the page index and
 * subfolder, to FileNameTemplates.ApplyNameTemplate.
 */
using System;

internal sealed class PreviewNameOptions
{
    private string sourceName;
    private string baseName;
    private string fileNameTemplate;
    private string suffix;

    public PreviewNameOptions()
    {
        // Defaults: the directory from PathHelper.GetDefaultDirectory(), a template of prefix,
        // page number and extension, and the suffix "preview".
        SetBaseName(PathHelper.GetDefaultDirectory());
        SetFileNameTemplate("{FileNamePrefix}{PageNumber}{Extension}");
        SetSuffix("preview");
    }

    public PreviewNameOptions(string filePath) : this()
    {
        ApplySourceName(filePath);
    }

    internal string GetBaseName()
    {
        return baseName;
    }

    internal void SetBaseName(string value)
    {
        baseName = value;
    }

    internal string GetFileNameTemplate()
    {
        return fileNameTemplate;
    }

    internal void SetFileNameTemplate(string value)
    {
        fileNameTemplate = value;
    }

    internal string GetSuffix()
    {
        return suffix;
    }

    internal void SetSuffix(string value)
    {
        suffix = value;
    }

    public string GetSourceName()
    {
        return sourceName;
    }

    public void SetSourceName(string value)
    {
        // The path is re-applied when no source is set yet or when the value differs; setting the
        // same non-empty path again changes nothing.
        if (string.IsNullOrEmpty(sourceName) || (sourceName != value))
        {
            ApplySourceName(value);
        }
    }

    private void ApplySourceName(string filePath)
    {
        sourceName = filePath;
        string fileName = PathHelper.GetDirectoryOfFile(filePath);
        // An empty directory leaves the previous base name in place, and an empty pattern below
        // leaves the template and suffix unchanged.
        if (!string.IsNullOrEmpty(fileName))
        {
            SetBaseName(fileName);
        }
        string fileNamePattern = FileNameTemplates.GetPageTemplate(filePath);
        if (!string.IsNullOrEmpty(fileNamePattern))
        {
            SetFileNameTemplate(fileNamePattern);
            // The suffix is the text before "Index" minus one more character. For example,
            // "page_{Index}" finds Index at 6 and keeps Substring(0, 5), "page_". When Index is at
            // position 0 or absent, the suffix becomes empty.
            int indexToken = fileNamePattern.IndexOf("Index");
            if (indexToken > 0)
            {
                SetSuffix(fileNamePattern.Substring(0, indexToken - 1));
            }
            else
            {
                SetSuffix(string.Empty);
            }
        }
    }

    public string BuildFileName(int pageIndex, string subFolder)
    {
        return FileNameTemplates.ApplyNameTemplate(GetBaseName(), GetFileNameTemplate(), pageIndex, GetSuffix(), subFolder);
    }
}
