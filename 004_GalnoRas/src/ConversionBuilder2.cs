/*
 * Collects each step of a conversion setup (settings, source paths or streams, load options,
 * target, convert options, completion callbacks and compression) on one private builder, then its
 * terminal methods build a context from it and hand it to a new DocumentConverter6. Every
 * configuration method records one delegate or value and returns this same instance, typed as a
 * narrower interface, so the return type decides which call may come next. Source and target
 * delegates are stored, not run, and run only when the converter uses the context. Configuration
 * calls must therefore come before Convert, GetPossibleConversions, GetDocumentInfo or
 * IsDocumentPasswordProtected.
 */
using GalnoRas.Conversion;
using GalnoRas.Conversion.Contracts;
using GalnoRas.Conversion.FileTypes;
using GalnoRas.Conversion.Fluent;
using GalnoRas.Conversion.Options.Convert;
using GalnoRas.Conversion.Options.Load;
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;

internal sealed class ConversionBuilder2 : IConversionSettingsOrConversionFrom, IConversionSettings, IConversionFrom, IConversionLoadOptionsOrSourceDocumentLoaded, IConversionLoadOptions, IConversionSourceDocumentLoaded, IConversionTo, IConversionGetPossibleConversions, IConversionGetDocumentInfo, IConversionIsPasswordProtected, IConversionQuavaLioptionOrCompletedOrConvert, IConversionQuavaLioptions, IConversionCompleted, IConversionConvert, IConversionCompressResult, IConversionQuavaLioptionOrPageCompletedOrConvert, IConversionConvertByPageOptions, IConversionByPageCompleted, IConversionByPageCompletedOrConvert, IConversionCompletedOrConvert, IConversionQuavaLiorCompress, IConversionCompressResultCompletedOrConvert, IConversionCompressResultCompleted
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly IConversionBuilder builder = new ConverterSettingsBuilder();

    public IConversionFrom WithSettings(Func<ConverterSettings> settingsFactory)
    {
        builder.FromStreamFactory(settingsFactory);
        return this;
    }

    public IConversionLoadOptionsOrSourceDocumentLoaded Load(string path)
    {
        // Wraps the single path in a one-element array so one path and many paths take the same
        // FromPaths route.
        return Load(new string[1] { path });
    }

    public IConversionLoadOptionsOrSourceDocumentLoaded Load(string[] paths)
    {
        builder.FromPaths(paths);
        return this;
    }

    public IConversionLoadOptionsOrSourceDocumentLoaded Load(Func<Stream> streamFactory)
    {
        // Adapts the factory to the array overload; streamFactory itself is invoked only when the
        // wrapping delegate runs, not during this call.
        Load(() => new Stream[1] { streamFactory() });
        return this;
    }

    public IConversionLoadOptionsOrSourceDocumentLoaded Load(Func<Stream[]> streamsFactory)
    {
        builder.FromStreamFactory(streamsFactory);
        return this;
    }

    public IConversionSourceDocumentLoaded WithOptions(LoadOptions loadOptions)
    {
        // The loader argument is ignored, so the same LoadOptions object is returned for every
        // source.
        builder.FromStreamFactory(_ => loadOptions);
        return this;
    }

    public IConversionSourceDocumentLoaded WithOptions(Func<LoadOptions> loadOptionsFactory)
    {
        // A null factory yields null load options instead of throwing.
        builder.FromStreamFactory(_ => loadOptionsFactory?.Invoke());
        return this;
    }

    public IConversionSourceDocumentLoaded WithOptions(Func<FileType, LoadOptions> loadOptionsFactory)
    {
        builder.FromStreamFactory(delegate (ConversionLoader conversionContext)
        {
            // The file type is read from the loader context each time the delegate runs, so each
            // source can get its own options.
            return loadOptionsFactory?.Invoke(conversionContext.GetFileType());
        });
        return this;
    }

    public IConversionSourceDocumentLoaded WithOptions(Func<string, FileType, Stream, LoadOptions> loadOptionsFactory)
    {
        builder.FromStreamFactory(delegate (ConversionLoader conversionContext)
        {
            return loadOptionsFactory?.Invoke(conversionContext.GetFileName(), conversionContext.GetFileType(), (Stream)conversionContext.GetStream());
        });
        return this;
    }

    public IConversionSourceDocumentLoaded WithOptions(Func<LoadContext, LoadOptions> loadOptionsFactory)
    {
        // Unlike the overloads above, the factory is called without a null check, so it must not
        // be null when the delegate runs.
        builder.FromStreamFactory((ConversionLoader cpuCtx) => loadOptionsFactory(cpuCtx.GetLoadContext()));
        return this;
    }

    public IConversionQuavaLioptionOrCompletedOrConvert ConvertTo(string targetPath)
    {
        builder.ToPath(targetPath);
        return this;
    }

    public IConversionQuavaLioptionOrCompletedOrConvert ConvertTo(Func<Stream> streamFactory)
    {
        // The SaveContext is ignored and the factory is called each time a target stream is
        // needed.
        builder.FromStreamFactory((SaveContext _) => streamFactory());
        return this;
    }

    public IConversionQuavaLioptionOrPageCompletedOrConvert ConvertByPageTo(Func<int, Stream> streamFactory)
    {
        builder.FromStreamFactory(delegate (SavePageContext context)
        {
            // Only the page number from the context reaches the caller's factory.
            return streamFactory(context.Page);
        });
        return this;
    }

    public IConversionQuavaLioptionOrCompletedOrConvert ConvertTo(Func<FileType, Stream> streamFactory)
    {
        builder.FromStreamFactory(delegate (SaveContext context)
        {
            // Passes the target format so the caller can, for example, pick a file extension per
            // format.
            return streamFactory(context.TargetFormat);
        });
        return this;
    }

    public IConversionQuavaLioptionOrPageCompletedOrConvert ConvertByPageTo(Func<int, FileType, Stream> streamFactory)
    {
        builder.FromStreamFactory(delegate (SavePageContext context)
        {
            return streamFactory(context.Page, context.TargetFormat);
        });
        return this;
    }

    public IConversionQuavaLioptionOrCompletedOrConvert ConvertTo(Func<SaveContext, Stream> streamFactory)
    {
        builder.FromStreamFactory(streamFactory);
        return this;
    }

    public IConversionQuavaLioptionOrPageCompletedOrConvert ConvertByPageTo(Func<SavePageContext, Stream> streamFactory)
    {
        builder.FromStreamFactory(streamFactory);
        return this;
    }

    public IConversionCompletedOrConvert WithOptions(QuavaLioptions quavaLioptions)
    {
        // The same QuavaLioptions instance is shared by every conversion context.
        builder.FromStreamFactory((ConvertContext convertCtx) => quavaLioptions);
        return this;
    }

    /// <summary>
    /// Explicit implementation, reached only through an IConversionConvertByPageOptions reference;
    /// it registers the same delegate as the public overload below but returns the by-page
    /// continuation.
    /// </summary>
    IConversionByPageCompletedOrConvert IConversionConvertByPageOptions.WithOptions(Func<string, FileType, QuavaLioptions> quavaLioptionsFactory)
    {
        builder.FromStreamFactory(delegate (ConvertContext convertCtx)
        {
            // A null factory gives null options rather than an exception.
            return quavaLioptionsFactory?.Invoke(convertCtx.SourceFileName, convertCtx.SourceFormat);
        });
        return this;
    }

    IConversionByPageCompletedOrConvert IConversionConvertByPageOptions.WithOptions(Func<ConvertContext, QuavaLioptions> quavaLioptionsFactory)
    {
        builder.FromStreamFactory(quavaLioptionsFactory);
        return this;
    }

    IConversionByPageCompletedOrConvert IConversionConvertByPageOptions.WithOptions(QuavaLioptions quavaLioptions)
    {
        builder.FromStreamFactory((ConvertContext convertCtx) => quavaLioptions);
        return this;
    }

    public IConversionCompletedOrConvert WithOptions(Func<string, FileType, QuavaLioptions> quavaLioptionsFactory)
    {
        builder.FromStreamFactory(delegate (ConvertContext convertCtx)
        {
            return quavaLioptionsFactory?.Invoke(convertCtx.SourceFileName, convertCtx.SourceFormat);
        });
        return this;
    }

    public IConversionCompletedOrConvert WithOptions(Func<ConvertContext, QuavaLioptions> quavaLioptionsFactory)
    {
        builder.FromStreamFactory(quavaLioptionsFactory);
        return this;
    }

    public IConversionQuavaLiorCompress OnConversionCompleted(Action<ConvertedContext> convertedGetter)
    {
        builder.OnConverted(convertedGetter);
        return this;
    }

    /// <summary>
    /// The delegate type picks the per-page OnConverted overload, so the callback receives one
    /// ConvertedPageContext per page.
    /// </summary>
    public IConversionQuavaLiorCompress OnConversionCompleted(Action<ConvertedPageContext> convertedGetter)
    {
        builder.OnConverted(convertedGetter);
        return this;
    }

    public IConversionQuavaLiorCompress OnConversionCompleted(Action<string, FileType, Stream> convertedGetter)
    {
        builder.OnConverted(delegate (ConvertedContext args)
        {
            // Unpacks the context into the three values; a null callback is skipped.
            convertedGetter?.Invoke(args.SourceFileName, args.ConvertedFormat, args.ConvertedStream);
        });
        return this;
    }

    public IConversionQuavaLiorCompress OnConversionCompleted(Action<string, FileType, int, Stream> convertedGetter)
    {
        builder.OnConverted(delegate (ConvertedPageContext args)
        {
            // Same as above with the page number added between format and stream.
            convertedGetter?.Invoke(args.SourceFileName, args.ConvertedFormat, args.Page, args.ConvertedStream);
        });
        return this;
    }

    public IConversionCompressResultCompletedOrConvert Compress(CompressionQuavaLioptions settings)
    {
        // Compression settings are recorded on the builder.
        builder.WithCompression(settings);
        return this;
    }

    public IConversionConvert OnCompressionCompleted(Action<Stream> compressedGetter)
    {
        // Registers a callback that receives the compressed result stream.
        builder.OnConverted(compressedGetter);
        return this;
    }

    [DebuggerNonUserCode]
    public void Convert(CancellationToken cancellationToken = default(CancellationToken))
    {
        // A fresh context and converter are built on each call; the cancellation token is passed
        // straight to the conversion.
        new DocumentConverter6(builder.BuildContext()).Convert(cancellationToken);
    }

    public PossibleConversions GetPossibleConversions()
    {
        // Builds its own context and converter, so this can run without Convert.
        return new DocumentConverter6(builder.BuildContext()).GetPossibleConversions();
    }

    public IDocumentInfo GetDocumentInfo()
    {
        return new DocumentConverter6(builder.BuildContext()).GetDocumentInfo();
    }

    public bool IsDocumentPasswordProtected()
    {
        // Same pattern as above: a new converter reports whether the loaded source needs a
        // password.
        return new DocumentConverter6(builder.BuildContext()).NeedsPassword();
    }
}
