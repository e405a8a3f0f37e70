using System;

namespace GalnoRas.Parser.Legacy.Containers
{
    /// <summary>
    /// Obtains connection type and status
    /// </summary>
    [Obsolete("This enum is obsolete and will be available till January 2020 (v20.1)")]
    public enum EmailConnectionType
    {
        /// <summary>
        /// Connection type is using EWS.
        /// </summary>
        Ews,

        /// <summary>
        /// Connection type is using POP3.
        /// </summary>
        Pop,

        /// <summary>
        /// Connection type is using IMAP.
        /// </summary>
        Imap,
    }
}
