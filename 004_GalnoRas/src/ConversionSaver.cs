/*
 * Runs conversions through hook-supplied stream providers and, when compression options are
 * present, also writes each converted result into a writable store that is created on first use.
 * GetOutputStore builds that store once from the compression format and caches it in outputStore,
 * so later callers share one instance. The OnConverted and OnConvertedPage callbacks write a
 * result into the store under a name from SaveFile, then forward it to the matching hook handler.
 * Convert then runs a conversion of the store itself and passes the resulting stream to the stream
 * handler.
 */
using GalnoRas.Conversion;
using GalnoRas.Conversion.FileTypes;
using GalnoRas.Conversion.Options.Convert;
using System;
using System.IO;
using System.Threading;

internal sealed partial class ConversionSaver
{
    /// <summary>
    /// Supplies every option, provider and handler; the saver asks it again on each call instead of
    /// keeping its own copies.
    /// </summary>
    private readonly ConversionHooks hooks;
    /// <summary>
    /// Null until GetOutputStore first succeeds; once set it is never cleared here.
    /// </summary>
    private IWritableConversion outputStore;

    public ConversionSaver(ConversionHooks conversionHooks)
    {
        hooks = conversionHooks;
    }

    public IWritableConversion GetOutputStore()
    {
        // Without compression options there is nothing to write into, so null is returned, the
        // cache is not consulted, and callers skip saving.
        if (hooks.GetCompressionOptions() == null)
        {
            return null;
        }
        if (outputStore != null)
        {
            return outputStore;
        }
        // The registry is keyed by the compression format; the created object is cast explicitly,
        // so a product that does not implement IWritableConversion throws InvalidCastException
        // here.
        ConverterRegistry4 context = new ConverterRegistry4(hooks.GetCompressionOptions().Format);
        outputStore = (IWritableConversion)context.Create().__nbf8632d06183a673f8397682();
        return outputStore;
    }

    public void StartConversion(IConversionSession request, CancellationToken cancellationToken)
    {
        // SaveState carries this saver and the request into the callbacks handed to ConvertAsync.
        SaveState state = new SaveState();
        state.Saver = this;
        state.Request = request;
        // Both providers may be set, in which case two conversions start: one yields
        // whole-document results and the other yields per-page results.
        if (hooks.GetSaveStreamProvider() != null)
        {
            ((IConvertTask)state.Request.Session()).ConvertAsync(hooks.GetSaveStreamProvider(), new Action<ConvertedContext>(state.OnConverted), state.Request.Options(), cancellationToken);
        }
        if (hooks.GetSavePageStreamProvider() != null)
        {
            ((IConvertTask)state.Request.Session()).ConvertAsync(hooks.GetSavePageStreamProvider(), new Action<ConvertedPageContext>(state.OnConverted), state.Request.Options(), cancellationToken);
        }
    }

    private void OnConverted(ConvertedContext convertResult)
    {
        if (this.GetOutputStore() != null)
        {
            string path = SaveFile(convertResult.SourceFileName, convertResult.ConvertedFormat);
            this.GetOutputStore().__nee020182782deca2b363d184(path, StreamExtensions.ToMemoryStream(convertResult.ConvertedStream));
        }
        // The handler runs whether or not a store exists, and only after saving, so anything it
        // does sees the result already stored.
        hooks.GetConvertedHandler()(convertResult);
    }

    private void OnConvertedPage(ConvertedPageContext convertResult)
    {
        if (this.GetOutputStore() != null)
        {
            string path = SaveFile(convertResult.SourceFileName, convertResult.ConvertedFormat, convertResult.Page);
            this.GetOutputStore().__nee020182782deca2b363d184(path, StreamExtensions.ToMemoryStream(convertResult.ConvertedStream));
        }
        hooks.GetConvertedPageHandler()(convertResult);
    }

    public void Convert(CancellationToken cancellationToken)
    {
        // No store means no compression options, so there is nothing to convert.
        if (this.GetOutputStore() == null)
        {
            return;
        }
        // A custom save stream provider takes priority; the early return keeps the default factory
        // from being used as well.
        if (hooks.GetSaveStreamProvider() != null)
        {
            ((IConvertTask)this.GetOutputStore()).ConvertAsync(hooks.GetSaveStreamProvider(), new Action<ConvertedContext>(OnProviderStreamConverted), (QuavaLioptions)hooks.GetCompressionOptions(), cancellationToken);
            return;
        }
        IWritableConversion store = this.GetOutputStore();
        // The default factory delegate is built on first use and cached in a static field, so
        // later calls reuse the same delegate.
        Func<SaveContext, Stream> streamFactory = DefaultStreamFactory.CachedFactory;
        if (streamFactory == null)
        {
            streamFactory = new Func<SaveContext, Stream>(DefaultStreamFactory.Instance.CreateStream);
            DefaultStreamFactory.CachedFactory = streamFactory;
        }
        ((IConvertTask)store).ConvertAsync(streamFactory, new Action<ConvertedContext>(OnDefaultStreamConverted), (QuavaLioptions)hooks.GetCompressionOptions(), cancellationToken);
    }

    /// <summary>
    /// Example: source "report.docx" with a type whose Extension is "pdf" gives "report.docx.pdf";
    /// FileType.Unknown returns the source name unchanged.
    /// </summary>
    private static string SaveFile(string sourceFileName, FileType convertedFileType)
    {
        if (convertedFileType == FileType.Unknown)
        {
            return sourceFileName;
        }
        return sourceFileName + "." + convertedFileType.Extension;
    }

    /// <summary>
    /// Example: "report.docx", page 3 and extension "pdf" give "report.docx-page3.pdf";
    /// FileType.Unknown returns the source name unchanged.
    /// </summary>
    private static string SaveFile(string sourceFileName, FileType convertedFileType, int pageNumber)
    {
        if (convertedFileType == FileType.Unknown)
        {
            return sourceFileName;
        }
        return string.Format("{0}-page{1}.{2}", sourceFileName, pageNumber, convertedFileType.Extension);
    }

    /// <summary>
    /// Both completion callbacks pass only the converted stream to the stream handler.
    /// </summary>
    private void OnProviderStreamConverted(ConvertedContext convertResult)
    {
        hooks.GetStreamHandler()(convertResult.ConvertedStream);
    }

    private void OnDefaultStreamConverted(ConvertedContext convertResult)
    {
        hooks.GetStreamHandler()(convertResult.ConvertedStream);
    }

    [Serializable]
    private sealed partial class DefaultStreamFactory
    {
        public static Func<SaveContext, Stream> CachedFactory;
        public static readonly DefaultStreamFactory Instance = new DefaultStreamFactory();
    }

    private sealed partial class SaveState
    {
        public ConversionSaver Saver;
        public IConversionSession Request;
    }
}
