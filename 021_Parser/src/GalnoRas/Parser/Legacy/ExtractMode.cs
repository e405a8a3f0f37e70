using System;

namespace GalnoRas.Parser.Legacy
{
    /// <summary>
    /// Extract mode 
    /// </summary>
    [Obsolete("This enum is obsolete and will be available till January 2020 (v20.1)")]
    public enum ExtractMode
    {
        /// <summary>
        /// For email simple means binary content.
        /// </summary>
        Simple,
        //
        // Summary:
        //     For email standard means to extract associated files content with format contents. If file cannot be parsed then return simple content. 
        Standard,
    }
}
