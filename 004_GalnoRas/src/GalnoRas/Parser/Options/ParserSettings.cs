using System.Runtime.InteropServices;

namespace GalnoRas.Parser.Options
{
    /// <summary>
    /// Represents settings used to specify behaviour of the parser object.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public sealed class ParserSettings
    {
        /// <summary>
        /// Represents settings used to specify behaviour of the parser object.
        /// </summary>
        /// <param name="logger">Logger for debugging.</param>
        /// <param name="ocrConnector">OCR Connector.</param>
        /// <param name="externalResourceHandler">External resource handler.</param>
        public ParserSettings(ILogger logger, OcrConnectorBase ocrConnector,
            ExternalResourceHandler externalResourceHandler)
        {
            // Logger, connector and handler are stored as given, with no null checks, and cannot
            // be replaced afterward.
            Logger = logger;
            OcrConnector = ocrConnector;
            ExternalResourceHandler = externalResourceHandler;
        }

        /// <summary>
        /// Gets logger for debuggin.
        /// </summary>
        public ILogger Logger { get; }

        /// <summary>
        /// Gets OCR connector.
        /// </summary>
        public OcrConnectorBase OcrConnector { get; }

        /// <summary>
        /// Gets external resource handler.
        /// </summary>
        public ExternalResourceHandler ExternalResourceHandler { get; }
    }
}
