using System.Runtime.InteropServices;

namespace GalnoRas.Search.Common
{
    /// <summary>
    /// Represents document processing status in different operations.
    /// </summary>
    [ComVisible(false)]
    public enum DocumentStatus
    {
        /// <summary>
        /// Document is successfully processed.
        /// </summary>
        SuccessfullyProcessed,

        /// <summary>
        /// Document is skipped because of unknown format or lack of proper access rights.
        /// </summary>
        Skipped,

        /// <summary>
        /// Document is processed with error.
        /// </summary>
        ProcessedWithError
    }
}
