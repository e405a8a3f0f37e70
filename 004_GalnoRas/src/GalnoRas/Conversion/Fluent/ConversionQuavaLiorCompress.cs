using GalnoRas.Conversion.FileTypes;
using GalnoRas.Conversion.Options.Convert;
using System;
using System.IO;
using System.Threading;

namespace GalnoRas.Conversion.Fluent
{
    /// <summary>
    /// Describes the basic functionality of conversion completed by page operation.
    /// </summary>
    public interface IConversionByPageCompleted
    {
        /// <summary>
        /// Specifies the method that could be executed to notify that page stream has been converted.
        /// </summary>
        /// <param name="convertedPageStream">Method that should be raised on the event.</param>
        [Obsolete("The method is obsolete from v24.10. Will be removed in v25.1. Use the method with `Action<ConvertedPageContext>` parameter")]
        IConversionQuavaLiorCompress OnConversionCompleted(Action<string, FileType, int, Stream> convertedPageStream);

        /// <summary>
        /// Specifies the method that could be executed to notify that page stream has been converted.
        /// </summary>
        /// <param name="convertedPageStream">Method that should be raised on the event.</param>
        IConversionQuavaLiorCompress OnConversionCompleted(Action<ConvertedPageContext> convertedPageStream);
    }

    /// <summary>
    /// Describes the basic functionality of conversion completed operation.
    /// </summary>
    public interface IConversionCompleted
    {
        /// <summary>
        /// Specifies the method that could be executed to notify that stream has been converted.
        /// </summary>
        /// <param name="convertedFileStream">Method that should be raised on the event.</param>
        [Obsolete("The method is obsolete from v24.10. Will be removed in v25.1. Use the method with `Action<ConvertedContext>` parameter")]
        IConversionQuavaLiorCompress OnConversionCompleted(Action<string, FileType, Stream> convertedFileStream);

        /// <summary>
        /// Specifies the method that could be executed to notify that stream has been converted.
        /// </summary>
        /// <param name="convertedFileStream">Method that should be raised on the event.</param>
        IConversionQuavaLiorCompress OnConversionCompleted(Action<ConvertedContext> convertedFileStream);
    }

    /// <summary>
    /// Describes the basic functionality of compression conversion result operation.
    /// </summary>
    public interface IConversionCompressResult
    {
        /// <summary>
        /// Executes compression.
        /// </summary>
        /// <returns></returns>
        IConversionCompressResultCompletedOrConvert Compress(CompressionQuavaLioptions options);
    }

    /// <summary>
    /// Describes the basic functionality of compression conversion result operation completed operation.
    /// </summary>
    public interface IConversionCompressResultCompleted
    {
        /// <summary>
        /// Executes after compression.
        /// </summary>
        /// <returns></returns>
        IConversionConvert OnCompressionCompleted(Action<Stream> compressedDocumentStream);
    }

    /// <summary>
    /// Describes the basic functionality of conversion operation.
    /// </summary>
    public interface IConversionConvert
    {
        /// <summary>
        /// Executes converting. 
        /// </summary>
        /// <param name="cancellationToken">Cancellation token.</param>
        void Convert(CancellationToken cancellationToken = default);
    }

    /// <summary>
    /// Describes the basic functionality of conversion byPage operation.
    /// </summary>
    public interface IConversionConvertByPageOptions
    {
        /// <summary>
        /// Per-page variant that applies one fixed options object. It returns the by-page step, not
        /// the whole-file step of IConversionQuavaLioptions.
        /// </summary>
        IConversionByPageCompletedOrConvert WithOptions(QuavaLioptions quavaLioptions);

        /// <summary>
        /// Callers still compile against the string and FileType signature while this overload
        /// exists.
        /// </summary>
        [Obsolete("The method is obsolete from v24.10. Will be removed in v25.1. Use the method with `Func<ConvertContext, QuavaLioptions>` parameter")]
        IConversionByPageCompletedOrConvert WithOptions(Func<string, FileType, QuavaLioptions> quavaLioptionsProvider);
        /// <summary>
        /// The provider builds options from a ConvertContext, so they can differ for each
        /// conversion it is called for.
        /// </summary>
        IConversionByPageCompletedOrConvert WithOptions(Func<ConvertContext, QuavaLioptions> quavaLioptionsProvider);
    }

    /// <summary>
    /// Describes the basic functionality of conversion Configuration options operation.
    /// </summary>
    public interface IConversionQuavaLioptions
    {
        /// <summary>
        /// Whole-file counterpart of the by-page WithOptions, with one options object for the
        /// conversion.
        /// </summary>
        IConversionCompletedOrConvert WithOptions(QuavaLioptions quavaLioptions);

        /// <summary>
        /// Differs from the preferred overload only in taking a string and FileType instead of a
        /// ConvertContext.
        /// </summary>
        [Obsolete("The method is obsolete from v24.10. Will be removed in v25.1. Use the method with `Func<ConvertContext, QuavaLioptions>` parameter")]
        IConversionCompletedOrConvert WithOptions(Func<string, FileType, QuavaLioptions> quavaLioptionsProvider);
        /// <summary>
        /// Preferred provider overload; the delegate receives a ConvertContext and must return the
        /// options to use.
        /// </summary>
        IConversionCompletedOrConvert WithOptions(Func<ConvertContext, QuavaLioptions> quavaLioptionsProvider);
    }
}
