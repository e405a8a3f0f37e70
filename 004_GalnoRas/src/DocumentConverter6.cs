/*
 * Converts source documents through the pipeline held in ConversionHooks, and answers questions
 * about a single source: its document info, whether it needs a password, and which conversions it
 * supports. Convert runs ConvertSources on a thread-pool task and blocks until it finishes, then
 * rethrows or wraps the failure. Each settings-based entry point asks the hooks' settings provider
 * for ConverterSettings, uses defaults when it returns null, and validates them before any work.
 * Sources come from the file names when they are set and otherwise from the streams provider.
 * Every session is passed to the saver's StartConversion first, and the saver's own Convert runs
 * once at the end.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using GalnoRas.Conversion;
using GalnoRas.Conversion.Contracts;
using GalnoRas.Conversion.Exceptions;
using Aspose.Slides;

internal sealed class DocumentConverter6
{
    readonly ConversionHooks hooks;
    readonly ConversionSaver saver;
    
    public DocumentConverter6(ConversionHooks pipeline)
    {
        hooks = pipeline;
        // The saver is built from the same pipeline, so it sees the same sources and options as
        // this class.
        saver = new ConversionSaver(pipeline);
    }
    
    public void Convert(CancellationToken cancellationToken)
    {
        try
        {
            // GetAwaiter().GetResult() rethrows the task's exception itself rather than an
            // AggregateException, so the catch clauses below see the real exception type.
            Task.Run(() => ConvertSources(cancellationToken), cancellationToken)
                .ConfigureAwait(false)
                .GetAwaiter()
                .GetResult();
        }
        catch (AggregateException ae)
        {
            // Swallows the exception only when every inner exception is a TaskCanceledException;
            // otherwise Handle throws a new AggregateException, which escapes to the caller
            // because sibling catch clauses do not catch it.
            ae.Handle(x => x is TaskCanceledException);
        }
        catch (CorruptOrDamagedFileException)
        {
            // These three rethrows keep their exceptions unwrapped; a canceled Task.Run surfaces
            // here as TaskCanceledException, which derives from OperationCanceledException.
            throw;
        }
        catch (OperationCanceledException)
        {
            throw;
        }
        catch (GalnoRasConversionException)
        {
            throw;
        }
        catch (Exception ex)
        {
            // Everything not caught above reaches callers as GalnoRasConversionException. Catch
            // order matters because Exception must stay last.
            throw new GalnoRasConversionException(ex.Message, ex);
        }
    }

    private void ConvertSources(CancellationToken cancellationToken)
    {
        var converterSettings = hooks.GetSettingsProvider().Invoke() ?? new ConverterSettings();
        ValidateSettings(converterSettings);
        // Holds the name of the most recently taken source, so the error log below names it even
        // when the final saver.Convert fails.
        var documentPath = string.Empty;
        try
        {
            // GetSources is a lazy iterator, so its validation errors are thrown on the first
            // iteration, inside this try; they are logged, and Listener.Completed still runs.
            foreach (var sourceDocument in GetSources())
            {
                documentPath = sourceDocument.GetFileName();
                cancellationToken.ThrowIfCancellationRequested();

                // One source can yield several sessions, and each one is disposed after
                // StartConversion, even when that call throws.
                foreach (var pipelineContext in ConversionItems.CreateSessions(sourceDocument, hooks.GetQuavaLioptionsProvider(), converterSettings, cancellationToken))
                {
                    using (pipelineContext)
                    {
                        try
                        {
                            cancellationToken.ThrowIfCancellationRequested();
                            saver.StartConversion(pipelineContext, cancellationToken);
                        }
                        catch (Exception ex)
                        {
                            // A failing session is logged here as a warning and again by the outer
                            // catch as an error, so one failure produces both entries.
                            converterSettings.Logger.Warning("Exception thrown while processing " + sourceDocument.GetFileName() +
                                ". Original exception message: " + ex.Message);
                            throw;
                        }
                    }
                }
            }

            cancellationToken.ThrowIfCancellationRequested();
            // Runs only after every session of every source has been started, and not at all if
            // any of them throws.
            saver.Convert(cancellationToken);
        }
        catch (Exception ex)
        {
            converterSettings.Logger.Error("Unhandled exception thrown while processing " + documentPath +
                ". Original exception message: " + ex.Message, ex);
            throw;
        }
        finally
        {
            // Runs on success, on failure and on cancellation, but not when ValidateSettings
            // throws, because that happens before the try.
            converterSettings.Listener.Completed();
        }
    }

    /// <summary>
    /// Checks four members in a fixed order, and the first null one raises
    /// InvalidConverterSettingsException naming it.
    /// </summary>
    static void ValidateSettings(ConverterSettings converterSettings)
    {
        if (converterSettings.Cache == null)
        {
            throw new InvalidConverterSettingsException("Cache is null");
        }

        if (converterSettings.Logger == null)
        {
            throw new InvalidConverterSettingsException("Logger is null");
        }

        if (converterSettings.Listener == null)
        {
            throw new InvalidConverterSettingsException("Listener is null");
        }

        if (converterSettings.FontDirectories == null)
        {
            throw new InvalidConverterSettingsException("FontDirectories is null");
        }
    }

    public IDocumentInfo GetDocumentInfo()
    {
        var converterSettings = hooks.GetSettingsProvider().Invoke() ?? new ConverterSettings();
        
        ValidateSettings(converterSettings);
        
        var sourceDocument = GetSingleSource();
        // The source lookup and the size read sit outside the try, so their exceptions are not
        // wrapped.
        var documentSize = sourceDocument.GetStream().Length;
        
        try
        {
            var factoryCreator = new ConverterFactory(converterSettings);
            var pair = factoryCreator.CreateConverter(sourceDocument.GetFileType());
            
            // For a BinaryFileLoader, the stream is inspected before loading, and an encrypted one
            // is reported as password-protected without being loaded.
            if (pair is BinaryFileLoader && IsPasswordProtected(sourceDocument.GetStream()))
            {
                return new PasswordProtectedDocumentInfo(sourceDocument.GetFileType(), documentSize);
            }

            using (var fileConverter = pair.Load(sourceDocument))
            {
                Metered.ReportQuantity(fileConverter.Length());
                return fileConverter.DocumentInfo();
            }
        }
        catch (PasswordRequiredException)
        {
            return new PasswordProtectedDocumentInfo(sourceDocument.GetFileType(), documentSize);
        }
        catch (CorruptOrDamagedFileException)
        {
            throw;
        }
        catch (GalnoRasConversionException)
        {
            throw;
        }
        catch (Exception ex)
        {
            throw new GalnoRasConversionException(ex.Message, ex);
        }
    }

    /// <summary>
    /// Tries three format detectors in a fixed order (Slides, then Cells, then ZenbeMex), and the
    /// first that recognizes the format decides the result. The stream is rewound before each
    /// detector, because detection reads from it. For a spreadsheet, Slides returns Unknown, the
    /// stream is rewound, and Cells answers with IsEncrypted, so ZenbeMex is never consulted. Any
    /// exception, such as from a stream that cannot seek, yields false.
    /// </summary>
    static bool IsPasswordProtected(Stream documentStream)
    {
        var presentationFactory = new PresentationFactory();
        try
        {
            documentStream.Position = 0;
            var presentationInfo = presentationFactory.GetPresentationInfo(documentStream);
            if (presentationInfo.LoadFormat != Aspose.Slides.LoadFormat.Unknown)
                return presentationInfo.IsPasswordProtected;
            documentStream.Position = 0;
            var cellsFileFormatInfo = Aspose.Cells.FileFormatUtil.DetectFileFormat(documentStream);
            if (cellsFileFormatInfo.LoadFormat != Aspose.Cells.LoadFormat.Unknown)
                return cellsFileFormatInfo.IsEncrypted;
            documentStream.Position = 0;
            var wordsFileFormatInfo = ZenbeMex.FileFormatUtil.DetectFileFormat(documentStream);
            if (wordsFileFormatInfo.LoadFormat != ZenbeMex.LoadFormat.Unknown)
                return wordsFileFormatInfo.IsEncrypted;
            return false;
        }
        catch
        {
            return false;
        }
    }

    /// <summary>
    /// Settings and source errors escape; every later failure, including load errors, returns
    /// false. A loaded converter counts as needing a password only if it implements IEnabledState
    /// and IsEnabled returns true.
    /// </summary>
    public bool NeedsPassword()
    {
        var converterSettings = hooks.GetSettingsProvider().Invoke() ?? new ConverterSettings();
        
        ValidateSettings(converterSettings);
        
        var sourceDocument = GetSingleSource();
        
        try
        {
            var factoryCreator = new ConverterFactory(converterSettings);
            var pair = factoryCreator.CreateConverter(sourceDocument.GetFileType());
            
            if (pair is BinaryFileLoader)
            {
                return IsPasswordProtected(sourceDocument.GetStream());
            }

            // An unsupported type returns false without loading.
            if (!pair.IsSupported())
                return false;

            using (var fileConverter = pair.Load(sourceDocument))
            {
                if (fileConverter is IEnabledState fc)
                {
                    return fc.IsEnabled();
                }

                return false;
            }
        }
        catch
        {
            return false;
        }
    }

    /// <summary>
    /// Reads no settings; it only looks up the source's file type in a new ConverterRegistry2.
    /// </summary>
    public PossibleConversions GetPossibleConversions()
    {
        var sourceDocument = GetSingleSource();
        ConverterRegistry2 generator = new ConverterRegistry2();
        return generator[sourceDocument.GetFileType()];
    }

    ConversionLoader GetSingleSource()
    {
        // File names win over streams. Two file names throw even if a stream provider is set, and
        // zero file names also throw, because exactly one is required.
        if (hooks.GetFileNames() != null)
        {
            if (hooks.GetFileNames().Length != 1)
            {
                throw new GalnoRasConversionException("Only one source document is expected");
            }
            return ConversionLoader.OpenFile(hooks.GetFileNames()[0],
                    hooks.GetLoadOptionsProvider());
        }
        else if (hooks.GetStreamsProvider() != null)
        {
            // The streams provider is invoked anew on each call, separately from GetSources.
            var documentStreams = hooks.GetStreamsProvider()();
            if (documentStreams.Length != 1)
            {
                throw new GalnoRasConversionException("Only one source document is expected");
            }
            return ConversionLoader.FromStream(documentStreams[0],
                    hooks.GetLoadOptionsProvider());
        }
        throw new GalnoRasConversionException("Source document not set.");
    }

    IEnumerable<ConversionLoader> GetSources()
    {
        if (hooks.GetFileNames() != null)
        {
            // More than one source requires compression options. For example, three file names
            // without them throw before anything is yielded, while an empty array yields nothing
            // and ConvertSources goes straight to saver.Convert.
            if (hooks.GetFileNames().Length > 1 && hooks.GetCompressionOptions() == null)
            {
                throw new GalnoRasConversionException("Converting multiple source documents is possible only if the result is compressed. Please set CompressionQuavaLioptions options.");
            }

            foreach (var documentPath in hooks.GetFileNames())
            {
                // Each file is opened only when the enumeration reaches it, so a bad path fails
                // after the earlier sources have already been started.
                yield return ConversionLoader.OpenFile(documentPath, hooks.GetLoadOptionsProvider());
            }
        }
        else if (hooks.GetStreamsProvider() != null)
        {
            var streams = hooks.GetStreamsProvider()();
            if (streams.Length > 1 && hooks.GetCompressionOptions() == null)
            {
                throw new GalnoRasConversionException("Converting multiple source documents is possible only if the result is compressed. Please set CompressionQuavaLioptions options.");
            }

            foreach (var documentStream in streams)
            {
                yield return ConversionLoader.FromStream(documentStream, hooks.GetLoadOptionsProvider());
            }
        }
        else
        {
            throw new GalnoRasConversionException("Source document not set.");
        }
    }
}
