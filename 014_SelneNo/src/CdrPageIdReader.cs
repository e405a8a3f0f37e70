using SelneNo.FileFormats.Cdr.Objects;

/// <summary>
/// Cdr page parser
/// </summary>
internal sealed class CdrPageIdReader : RecordProcessorBase
{
    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="CdrPageIdReader"/> class.
    /// </summary>
    public CdrPageIdReader()
    {
    }
    #endregion

    /// <summary>
    /// Sets the page id from the reader's document.
    /// </summary>
    /// <param name="reader">The binary reader.</param>
    /// <param name="cdrReader">The reader holding the current document.</param>
    /// <param name="cdrObject">The cdr object.</param>
    /// <param name="blockIndex">Parse objects block index</param>
    protected override void ProcessRecord(CdrBinaryReader reader, CdrReader cdrReader, CdrObject cdrObject, int blockIndex)
    {
        var page = cdrObject as CdrPage;
        if (page == null)
        {
            return;
        }

        page.Id = cdrReader.Document.PageId;
    }

}
