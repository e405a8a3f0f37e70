/*
 * Base for jobs that convert a source document into one output stream, or into one stream per
 * page. The constructor stores the converter options and the two settings read from them. Each
 * Convert path then asks the caller for a target stream and lets the subclass fill it through
 * WriteOutput or WriteOutputPage. It then reports the stream length to Metered, rewinds the stream
 * and passes it to the report callback. Page numbers come from PagedOptionsReader reading the
 * stored options.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using GalnoRas.Conversion;
using GalnoRas.Conversion.FileTypes;
using GalnoRas.Conversion.Options.Convert;

internal abstract class ConversionJob : ConverterBase
{
    #region Public methods
    /// <summary>
    /// Converts all pages
    /// </summary>
    /// <param name="documentInfo">Source document info</param>
    /// <param name="provideSaveStream">Target stream provider</param>
    public virtual void Convert(IConvertibleDocument documentInfo, Func<SaveContext, Stream> provideSaveStream, Action<ConvertedContext> report, CancellationToken cancellationToken = default(CancellationToken))
    {
        // Cancellation is checked only here, before the stream is requested; later checks depend
        // on WriteOutput, which receives the token.
        cancellationToken.ThrowIfCancellationRequested();

        // The stream is disposed when this block ends, so the report callback must finish reading
        // it before it returns.
        using (var target = provideSaveStream(new SaveContext(GetSource().GetSourceDocumentId(), GetSource().GetSourceType(), GetSource().GetTargetType())))
        {
            WriteOutput(documentInfo, target, cancellationToken);
            // Length is read after writing, so the provided stream must support Length and, for
            // the rewind below, Seek.
            Metered.ReportQuantity(target.Length);

            target.Seek(0, SeekOrigin.Begin);
            var doc = new ConvertedContext(GetSource().GetSourceDocumentId(),
                GetSource().GetSourceType(),
                GetSource().GetTargetType(), target);
            report(doc);
        }
    }

    /// <summary>
    /// Converts the requested pages one by one
    /// </summary>
    /// <param name="documentInfo">Source document info</param>
    /// <param name="provideSaveStream">Target stream provider</param>
    public void Convert(IConvertibleDocument documentInfo, Func<SavePageContext, Stream> provideSaveStream, Action<ConvertedPageContext> report, CancellationToken cancellationToken = default(CancellationToken))
    {
        // An explicit page range takes priority. WriteOutputPage gets the 1-based position in the
        // list, while the contexts get the listed number: a range of 5, 9 gives calls (1, 5) and
        // (2, 9).
        List<int> pages = PagedOptionsReader.GetPageRange(GetQuavaLioptions());
        if (pages.Count > 0)
        {
            for (var index = 1; index <= pages.Count; index++)
                ConvertPage(documentInfo, index, pages[index - 1], provideSaveStream, report, cancellationToken);
            return;
        }

        // With no range, every page is converted and labelled from the configured start page:
        // start 3 and a four-page document give positions 1 to 4 labelled 3, 4, 5 and 6.
        var startPage = PagedOptionsReader.GetPageNumber(GetQuavaLioptions());
        for (var index = 1; index <= documentInfo.PageCount(); index++)
            ConvertPage(documentInfo, index, startPage + index - 1, provideSaveStream, report, cancellationToken);
    }

    #endregion

    #region Protected methods
    protected abstract void WriteOutput(IConvertibleDocument documentInfo, Stream target, CancellationToken cancellationToken);

    protected abstract void WriteOutputPage(IConvertibleDocument documentInfo, Stream target, int pageNumber,
        CancellationToken cancellationToken);
    #endregion

    #region Protected properties
    private ConverterOptions source;

    protected ConverterOptions GetSource()
    {
        return this.source;
    }

    private void SetSource(ConverterOptions value)
    {
        this.source = value;
    }

    private QuavaLioptions options;

    protected QuavaLioptions GetQuavaLioptions()
    {
        return this.options;
    }

    private void SetQuavaLioptions(QuavaLioptions value)
    {
        this.options = value;
    }

    private LoadConverter document;

    protected LoadConverter GetOutputSettings()
    {
        return this.document;
    }

    private void SetOutputSettings(LoadConverter value)
    {
        this.document = value;
    }

    #endregion

    #region Constructors
    /// <summary>
    /// converterOptions must not be null, because its getters are called at once; the two settings
    /// are read here only once.
    /// </summary>
    protected ConversionJob(ConverterOptions converterOptions)
    {
        this.SetSource(converterOptions);
        this.SetQuavaLioptions(converterOptions.GetQuavaLioptions());
        this.SetOutputSettings(converterOptions.GetLoadConverter());
    }

    #endregion
    /// <summary>
    /// Yields every pairing lazily, source first: sources A, B and targets X, Y give (A,X), (A,Y),
    /// (B,X), (B,Y). Target is enumerated again for each source, and an empty side yields nothing.
    /// </summary>
    protected static IEnumerable<KeyValuePair<FileType, FileType>> PairFileTypes(IEnumerable<FileType> source, IEnumerable<FileType> target)
    {
        foreach (var src in source)
        {
            foreach(var trg in target)
                yield return new KeyValuePair<FileType, FileType>(src, trg);
        }
    }

    #region Protected nonpublic methods
    /// <summary>
    /// Clamps the configured page number to the page count, so page 7 of a 5-page document gives 5.
    /// </summary>
    protected int GetPageLimit(IConvertibleDocument documentInfo)
    {
        var docLength = documentInfo.PageCount();
        return Math.Min(PagedOptionsReader.GetPageNumber(GetQuavaLioptions()), docLength);
    }

    protected int GetPageCount(IConvertibleDocument documentInfo)
    {
        // Pages from the clamped start to the end, inclusive: 10 pages starting at 4 leave 7.
        var remaining = documentInfo.PageCount() - GetPageLimit(documentInfo) + 1;

        // Without a valid license the result is also capped at 3, so asking for 20 pages in that
        // example gives 3 rather than 7.
        if (!License.HasValidLicense)
            return Math.Min(3, Math.Min(PagedOptionsReader.GetPagesCount(GetQuavaLioptions()), remaining));

        return Math.Min(PagedOptionsReader.GetPagesCount(GetQuavaLioptions()), remaining);
    }

    protected byte[] ReadAllBytes(Stream input)
    {
        // Copies from the current position to the end in 16 KB chunks. The input is left open, and
        // an exhausted stream gives an empty array.
        var buffer = new byte[16384];
        using (var memory = new MemoryStream())
        {
            int read;
            while ((read = input.Read(buffer, 0, buffer.Length)) > 0)
                memory.Write(buffer, 0, read);

            return memory.ToArray();
        }
    }

    #endregion

    private void ConvertPage(IConvertibleDocument documentInfo, int index, int pageNumber, Func<SavePageContext, Stream> provideSaveStream, Action<ConvertedPageContext> report, CancellationToken cancellationToken)
    {
        // Checked before every page, so cancellation stops the run between pages.
        cancellationToken.ThrowIfCancellationRequested();

        using (var target = provideSaveStream(new SavePageContext(GetSource().GetSourceDocumentId(), GetSource().GetSourceType(), pageNumber, GetSource().GetTargetType())))
        {
            WriteOutputPage(documentInfo, target, index, cancellationToken);
            Metered.ReportQuantity(target.Length);

            target.Seek(0, SeekOrigin.Begin);
            var page = new ConvertedPageContext(GetSource().GetSourceDocumentId(),
                GetSource().GetSourceType(), pageNumber,
                GetSource().GetTargetType(), target);
            report(page);
        }
    }
}
