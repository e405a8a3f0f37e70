using System;
using System.IO;
using GalnoRas.Conversion.Fluent;
using System.Runtime.InteropServices;

namespace GalnoRas.Conversion
{
    /// <summary>
    /// Entry point of Fluent API.
    /// </summary>
    [ComVisible(false)]
    public static class FluentConverter
    {
        /// <summary>
        /// Prepares the specified settings provider.
        /// </summary>
        /// <param name="settingsProvider">The settings provider.</param>
        public static IConversionFrom WithSettings(Func<ConverterSettings> settingsProvider)
        {
            // Each entry point creates a new builder, so separate fluent chains never share state.
            // The settings are passed as a delegate rather than as a value.
            var builder = new ConversionBuilder2();
            builder.WithSettings(settingsProvider);
            return builder;
        }

        /// <summary>
        /// Sets the source file name which must be converted.
        /// </summary>
        /// <param name="fileName">Source file name</param>
        public static IConversionLoadOptionsOrSourceDocumentLoaded Load(string fileName)
        {
            // A new builder per call. The returned interface limits what may be chained next: load
            // options or the loaded document.
            var builder = new ConversionBuilder2();
            builder.Load(fileName);
            return builder;
        }

        /// <summary>
        /// Sets the source file name(s) which must be converted. Used in case of multi-page file format.
        /// </summary>
        /// <param name="fileName">Source file name(s)</param>
        public static IConversionLoadOptionsOrSourceDocumentLoaded Load(string[] fileName)
        {
            // Array overload for multi-file sources. The array is handed to the builder as given.
            var builder = new ConversionBuilder2();
            builder.Load(fileName);
            return builder;
        }

        /// <summary>
        /// Use document stream instead of a particular physical storage.
        /// </summary>
        /// <param name="documentStreamProvider">Function, that provides Document Stream.</param>
        public static IConversionLoadOptionsOrSourceDocumentLoaded Load(Func<Stream> documentStreamProvider)
        {
            // The stream is supplied through a delegate. When it is invoked, and who disposes the
            // stream, is left to the builder.
            var builder = new ConversionBuilder2();
            builder.Load(documentStreamProvider);
            return builder;
        }

        /// <summary>
        /// Use document streams instead of a particular physical storage. Used in case of multi-page file format.
        /// </summary>
        /// <param name="documentStreamProvider">Function, that provides Document Streams.</param>
        public static IConversionLoadOptionsOrSourceDocumentLoaded Load(Func<Stream[]> documentStreamProvider)
        {
            // Multi-stream variant of the delegate overload above, for formats spread over several
            // streams.
            var builder = new ConversionBuilder2();
            builder.Load(documentStreamProvider);
            return builder;
        }
    }
}
