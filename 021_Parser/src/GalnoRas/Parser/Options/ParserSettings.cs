using GalnoRas.Parser.Extensions;

namespace GalnoRas.Parser.Options
{
    /// <summary>
    /// Represents parser settings
    /// </summary>
    public sealed class ParserSettings
    {
        private ILogger logger;
        private OcrConnectorBase ocrConnector;
        private ExternalResourceHandler externalResourceHandler;

        /// <summary>
        /// Creates ParserSettings
        /// </summary>
        /// <param name="logger">Logger object for parser-related debug messages</param>
        /// <param name="ocrConnector">OCR provider implementation object for OCR conversion and template generation process</param>
        /// <param name="externalResourceHandler">External resources handlers object to handle external resources</param>
        public ParserSettings(ILogger logger, OcrConnectorBase ocrConnector, ExternalResourceHandler externalResourceHandler)
        {
            // Null values are stored as passed; setters are private so the settings cannot change
            // after construction.
            this.Logger = logger;
            this.OcrConnector = ocrConnector;
            this.ExternalResourceHandler = externalResourceHandler;
        }

        /// <summary>
        /// Logger object for parser-related debug messages
        /// </summary>
        public ILogger Logger
        {
            get => logger;
            private set => logger = value;
        }

        /// <summary>
        /// OCR provider implementation object for OCR conversion and template generation process
        /// </summary>
        public OcrConnectorBase OcrConnector
        {
            get => ocrConnector;
            private set => ocrConnector = value;
        }

        /// <summary>
        /// External resources handler object to handle external resources
        /// </summary>
        public ExternalResourceHandler ExternalResourceHandler
        {
            get => externalResourceHandler;
            private set => externalResourceHandler = value;
        }
    }
}
