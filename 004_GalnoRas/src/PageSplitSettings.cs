/*
 * Describes how a document is split into pages. It passes the file type, an output template (empty
 * unless given) and either a page list or a start/end range to ShardLayout, and it records a split
 * mode. Page-list constructors use Sequential unless a strategy argument is supplied. Range
 * constructors always use UserDefined and pass loa.All unless another value is given. Every
 * constructor then rejects file types whose underlying value is between 11 and 13.
 */
using System;
using GalnoRas.Merger.Exceptions;

internal sealed class PageSplitSettings : ShardLayout
{
    private bmz _splitMode;
    public PageSplitSettings(DocumentFormat fileType) : base(fileType, string.Empty, Array.Empty<int>())
    {
       Initialize(fileType, bmz.Sequential);
    }

    public PageSplitSettings(DocumentFormat fileType, int[] pageNumbersToExtract) : base(fileType, string.Empty, pageNumbersToExtract)
    {
        Initialize(fileType, bmz.Sequential);
    }

    public PageSplitSettings(DocumentFormat fileType, int startPageIndex, int endPageIndex) : base(fileType, string.Empty, startPageIndex, endPageIndex, loa.All)
    {
        Initialize(fileType, bmz.UserDefined);
    }

    public PageSplitSettings(DocumentFormat fileType, int startPageIndex, int endPageIndex, loa createMissingArtifacts) : base(fileType, string.Empty, startPageIndex, endPageIndex, createMissingArtifacts)
    {
        Initialize(fileType, bmz.UserDefined);
    }

    public PageSplitSettings(DocumentFormat fileType, bmz extractStrategy, int[] pageNumbersToExtract) : base(fileType, string.Empty, pageNumbersToExtract)
    {
        Initialize(fileType, extractStrategy);
    }

    public PageSplitSettings(DocumentFormat fileType, string outputTemplate, int[] pageNumbersToExtract) : base(fileType, outputTemplate, pageNumbersToExtract)
    {
        Initialize(fileType, bmz.Sequential);
    }

    public PageSplitSettings(DocumentFormat fileType, string outputTemplate, int startPageIndex, int endPageIndex) : base(fileType, outputTemplate, startPageIndex, endPageIndex, loa.All)
    {
        Initialize(fileType, bmz.UserDefined);
    }

    public PageSplitSettings(DocumentFormat fileType, string outputTemplate, int startPageIndex, int endPageIndex, loa createMissingArtifacts) : base(fileType, outputTemplate, startPageIndex, endPageIndex, createMissingArtifacts)
    {
        Initialize(fileType, bmz.UserDefined);
    }

    public PageSplitSettings(DocumentFormat fileType, string outputTemplate, bmz extractStrategy, int[] pageNumbersToExtract) : base(fileType, outputTemplate, pageNumbersToExtract)
    {
        Initialize(fileType, extractStrategy);
    }

    public bmz GetSplitMode()
    {
        return _splitMode;
    }

    private void SetSplitMode(bmz splitMode) { _splitMode = splitMode; }

    /// <summary>
    /// The mode is stored before validation. A rejected type still throws out of the constructor,
    /// so no instance reaches the caller.
    /// </summary>
    private void Initialize(DocumentFormat fileType, bmz splitMode)
    {
        SetSplitMode(splitMode);
        ValidateFileType(fileType);
    }

    private void ValidateFileType(DocumentFormat fileType)
    {
        // The check uses the enum's underlying integer. For example, a DocumentFormat with value
        // 12 throws, while 10 or 14 passes.
        int value = (int)fileType;
        if (value >= 11 && value <= 13)
        {
            throw new FileTypeNotSupportedException(string.Format("PageSplitOptions for '{0}' document type is not supported", fileType));
        }
    }
}
