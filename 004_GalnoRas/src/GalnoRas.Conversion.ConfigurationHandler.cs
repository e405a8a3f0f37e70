using GalnoRas.Conversion;
using GalnoRas.Conversion.Contracts;
using GalnoRas.Conversion.FileTypes;
using GalnoRas.Conversion.Options.Convert;
using GalnoRas.Conversion.Options.Load;
using System;
using System.IO;

/// <summary>
/// GalnoRas.Conversion-specific configuration handler.
/// </summary>
internal sealed class ConversionHooks
{
    /// <summary>
    /// The constructor fills the three handlers and the settings provider. Every other field stays
    /// null until its setter is called, so callers of those getters must allow for null.
    /// </summary>
    private string[] _fileNames;
    private Func<Stream[]> _streamsProvider;
    private Func<ConverterSettings> _settingsProvider;
    private Func<ConversionLoader, LoadOptions> _loadOptionsProvider;
    private Func<ConvertContext, QuavaLioptions> _quavaLioptionsProvider;
    private Func<SaveContext, Stream> _saveStreamProvider;
    private Func<SavePageContext, Stream> _savePageStreamProvider;
    private Action<ConvertedContext> _convertedHandler;
    private Action<ConvertedPageContext> _convertedPageHandler;
    private CompressionQuavaLioptions _compressionOptions;
    private Action<Stream> _streamHandler;

    internal ConversionHooks()
    {
        // Each overload is picked by the lambda's parameter type. These three lines install
        // do-nothing handlers for the document, page and stream callbacks.
        SetConvertedHandler((ConvertedContext context) => { });
        SetConvertedHandler((ConvertedPageContext context) => { });
        SetConvertedHandler((Stream stream) => { });
        // A parameterless lambda returning ConverterSettings binds to the Func<ConverterSettings>
        // overload, so this sets the settings provider, not the streams provider. Each call yields
        // fresh default settings.
        SetQuavaLioptionsProvider(() => new ConverterSettings());
    }

    /// <summary>
    /// A list of the input document's source parts.
    /// Normally we are going to have only one element in this list, e.g.
    /// the IDML package file itself or the source document.
    /// However, when for example loading SVG package documents as single SVGs,
    /// then this list will have a substantial number of entries.
    /// </summary>
    public string[] GetFileNames()
    {
        // The array is returned as is, not copied, so changes made through it are seen by every
        // caller.
        return _fileNames;
    }

    internal void SetFileNames(string[] value)
    {
        _fileNames = value;
    }

    /// <summary>
    /// A provider that fetches the streams of the individual parts.
    /// </summary>
    public Func<Stream[]> GetStreamsProvider()
    {
        return _streamsProvider;
    }

    /// <summary>
    /// The SetQuavaLioptionsProvider overloads each set a different field, chosen only by the
    /// argument's delegate type. A lambda that fits more than one type, such as one returning null,
    /// needs an explicit cast.
    /// </summary>
    internal void SetQuavaLioptionsProvider(Func<Stream[]> value)
    {
        _streamsProvider = value;
    }

    /// <summary>
    /// Converter configuration settings - keys.
    /// </summary>
    public Func<ConverterSettings> GetSettingsProvider()
    {
        return _settingsProvider;
    }

    internal void SetQuavaLioptionsProvider(Func<ConverterSettings> value)
    {
        _settingsProvider = value;
    }

    /// <summary>
    /// A factory for creating the load options.
    /// </summary>
    public Func<ConversionLoader, LoadOptions> GetLoadOptionsProvider()
    {
        return _loadOptionsProvider;
    }

    internal void SetQuavaLioptionsProvider(Func<ConversionLoader, LoadOptions> value)
    {
        _loadOptionsProvider = value;
    }

    /// <summary>
    /// A factory for creating the convert options.
    /// </summary>
    public Func<ConvertContext, QuavaLioptions> GetQuavaLioptionsProvider()
    {
        return _quavaLioptionsProvider;
    }

    internal void SetQuavaLioptionsProvider(Func<ConvertContext, QuavaLioptions> value)
    {
        _quavaLioptionsProvider = value;
    }

    /// <summary>
    /// Returns the result data stream for an entire document.
    /// </summary>
    public Func<SaveContext, Stream> GetSaveStreamProvider()
    {
        return _saveStreamProvider;
    }

    internal void SetQuavaLioptionsProvider(Func<SaveContext, Stream> value)
    {
        _saveStreamProvider = value;
    }

    /// <summary>
    /// Returns the result data stream for one page in a converted document result.
    /// </summary>
    public Func<SavePageContext, Stream> GetSavePageStreamProvider()
    {
        return _savePageStreamProvider;
    }

    internal void SetQuavaLioptionsProvider(Func<SavePageContext, Stream> value)
    {
        _savePageStreamProvider = value;
    }

    /// <summary>
    /// Called after a document was converted, providing that same document as <see cref="Stream"/>.
    /// </summary>
    public Action<ConvertedContext> GetConvertedHandler()
    {
        return _convertedHandler;
    }

    internal void SetConvertedHandler(Action<ConvertedContext> value)
    {
        _convertedHandler = value;
    }

    /// <summary>
    /// Called after a document page was converted, providing that same document page as <see cref="Stream"/>.
    /// </summary>
    public Action<ConvertedPageContext> GetConvertedPageHandler()
    {
        return _convertedPageHandler;
    }

    internal void SetConvertedHandler(Action<ConvertedPageContext> value)
    {
        _convertedPageHandler = value;
    }

    /// <summary>
    /// Optional compression settings, only used for the PDF output.
    /// </summary>
    public CompressionQuavaLioptions GetCompressionOptions()
    {
        return _compressionOptions;
    }

    internal void SetCompressionOptions(CompressionQuavaLioptions value)
    {
        _compressionOptions = value;
    }

    /// <summary>
    /// Called for a stream once it is no longer needed.
    /// </summary>
    public Action<Stream> GetStreamHandler()
    {
        return _streamHandler;
    }

    /// <summary>
    /// This sets the stream handler, even though it shares its name with the two converted-handler
    /// setters.
    /// </summary>
    internal void SetConvertedHandler(Action<Stream> value)
    {
        _streamHandler = value;
    }
}
