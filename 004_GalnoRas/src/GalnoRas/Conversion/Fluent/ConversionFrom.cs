using GalnoRas.Conversion.Contracts;
using GalnoRas.Conversion.Options;
using GalnoRas.Conversion.Options.Load;
using System;
using System.IO;

namespace GalnoRas.Conversion.Fluent
{
    /// <summary>
    /// Describes the basic functionality of loading a single file conversion operation.
    /// </summary>
    public interface IConversionFrom
    {
        /// <summary>
        /// Loads the file name for the operation.
        /// </summary>
        /// <param name="fileName">The file name.</param>
        IConversionLoadOptionsOrSourceDocumentLoaded Load(string fileName);
        /// <summary>
        /// Array overload of Load; it returns the same next step as the single-file overload, so
        /// both chain the same way.
        /// </summary>
        IConversionLoadOptionsOrSourceDocumentLoaded Load(string[] fileName);

        /// <summary>
        /// Uses stream for the operation.
        /// </summary>
        /// <param name="documentStreamProvider">The stream.</param>
        IConversionLoadOptionsOrSourceDocumentLoaded Load(Func<Stream> documentStreamProvider);
        /// <summary>
        /// Array counterpart of the stream-provider Load; it also takes a delegate rather than open
        /// streams, and returns the same next step.
        /// </summary>
        IConversionLoadOptionsOrSourceDocumentLoaded Load(Func<Stream[]> documentStreamProvider);
    }

    /// <summary>
    /// Describes the basic functionality of converter settings.
    /// </summary>
    public interface IConversionSettings
    {
        /// <summary>
        /// Sets settings for converter.
        /// </summary>
        /// <param name="settingsProvider">Converter settings.</param>
        IConversionFrom WithSettings(Func<ConverterSettings> settingsProvider);
    }

    /// <summary>
    /// Describes the basic functionality of loading a single file conversion options operation.
    /// </summary>
    public interface IConversionLoadOptions
    {
        /// <summary>
        /// Adds the load Configuration options to the operation. 
        /// </summary>
        /// <param name="loadOptions">The load options.</param>
        IConversionSourceDocumentLoaded WithOptions(LoadOptions loadOptions);

        /// <summary>
        /// Adds the load Configuration options to the operation. 
        /// </summary>
        /// <param name="loadOptionsProvider">The load options provider.</param>
        IConversionSourceDocumentLoaded WithOptions(Func<LoadOptions> loadOptionsProvider);

        /// <summary>
        /// Adds the load Configuration options to the operation. 
        /// </summary>
        /// <param name="loadOptionsProvider">The load options provider.</param>
        [Obsolete("The method is obsolete from v24.10. Will be removed in v25.1. Use the method with `Func<LoadContext, LoadOptions>` parameter")]
        IConversionSourceDocumentLoaded WithOptions(Func<FileTypes.FileType, LoadOptions> loadOptionsProvider);

        /// <summary>
        /// Adds the load Configuration options to the operation. 
        /// </summary>
        /// <param name="loadOptionsProvider">The load options provider.</param>
        [Obsolete("The method is obsolete from v24.10. Will be removed in v25.1. Use the method with `Func<LoadContext, LoadOptions>` parameter")]
        IConversionSourceDocumentLoaded WithOptions(Func<string, FileTypes.FileType, Stream, LoadOptions> loadOptionsProvider);
        /// <summary>
        /// The context replaces the separate FileType, string and Stream arguments of the obsolete
        /// provider overloads.
        /// </summary>
        IConversionSourceDocumentLoaded WithOptions(Func<LoadContext, LoadOptions> loadOptionsProvider);
    }

    /// <summary>
    /// Describes the basic functionality of converting a single file conversion operation.
    /// </summary>
    public interface IConversionTo
    {
        /// <summary>
        /// Loads the destination file name for the operation.
        /// </summary>
        /// <param name="fileName">Name of the destination file.</param>
        IConversionQuavaLioptionOrCompletedOrConvert ConvertTo(string fileName);

        /// <summary>
        /// Uses destination stream for the operation.
        /// </summary>
        /// <param name="convertedStreamProvider">The converted stream producer.</param>
        [Obsolete("The method is obsolete from v24.10. Will be removed in v25.1. Use the method with `Func<SaveContext, Stream>` parameter")]
        IConversionQuavaLioptionOrCompletedOrConvert ConvertTo(Func<Stream> convertedStreamProvider);

        /// <summary>
        /// Uses destination stream for the operation.
        /// </summary>
        /// <param name="convertedPageProvider">Converted pages stream producer.</param>
        [Obsolete("The method is obsolete from v24.10. Will be removed in v25.1. Use the method with `Func<SavePageContext, Stream>` parameter")]
        IConversionQuavaLioptionOrPageCompletedOrConvert ConvertByPageTo(Func<int, Stream> convertedPageProvider);

        /// <summary>
        /// Uses destination stream for the operation.
        /// </summary>
        /// <param name="convertedStreamProvider">The converted element stream producer.</param>
        [Obsolete("The method is obsolete from v24.10. Will be removed in v25.1. Use the method with `Func<SaveContext, Stream>` parameter")]
        IConversionQuavaLioptionOrCompletedOrConvert ConvertTo(Func<FileTypes.FileType, Stream> convertedStreamProvider);

        /// <summary>
        /// Uses destination stream for the operation.
        /// </summary>
        /// <param name="convertedStreamProvider">Converted pages stream producer.</param>
        [Obsolete("The method is obsolete from v24.10. Will be removed in v25.1. Use the method with `Func<SavePageContext, Stream>` parameter")]
        IConversionQuavaLioptionOrPageCompletedOrConvert ConvertByPageTo(Func<int, FileTypes.FileType, Stream> convertedStreamProvider);

        /// <summary>
        /// Determines the destination file type for the operation.
        /// </summary>
        /// <param name="convertedStreamProvider">The converted element stream producer</param>
        IConversionQuavaLioptionOrCompletedOrConvert ConvertTo(Func<SaveContext, Stream> convertedStreamProvider);

        /// <summary>
        /// Determines the destination file type for the operation.
        /// </summary>
        /// <param name="convertedStreamProvider">Converted pages stream producer.</param>
        IConversionQuavaLioptionOrPageCompletedOrConvert ConvertByPageTo(Func<SavePageContext, Stream> convertedStreamProvider);
    }

    /// <summary>
    /// Describes the basic functionality of get possible conversions operation
    /// </summary>
    public interface IConversionGetPossibleConversions
    {
        /// <summary>
        /// Query step that returns a PossibleConversions result rather than another fluent step
        /// interface.
        /// </summary>
        PossibleConversions GetPossibleConversions();
    }

    /// <summary>
    /// Describes the basic functionality of get document info operation
    /// </summary>
    public interface IConversionGetDocumentInfo
    {
        /// <summary>
        /// Returns the Conversion IDocumentInfo, not the Comparison or Editor interfaces of the
        /// same name.
        /// </summary>
        IDocumentInfo GetDocumentInfo();
    }

    /// <summary>
    /// Describes the basic functionality of is password operation
    /// </summary>
    public interface IConversionIsPasswordProtected
    {
        /// <summary>
        /// Query step that returns a plain bool rather than another fluent step interface.
        /// </summary>
        bool IsDocumentPasswordProtected();
    }
}
