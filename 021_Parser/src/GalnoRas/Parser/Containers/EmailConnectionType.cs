namespace GalnoRas.Parser.Containers
{
    /// <summary>
    /// Defines possible connection types for mail services
    /// </summary>
    public enum EmailConnectionType
    {
        /// <summary>
        /// Exchange Web Services
        /// </summary>
        Ews,
        /// <summary>
        /// Post Office Protocol v3
        /// </summary>
        Pop,
        /// <summary>
        /// Internet Message Access Protocol v4 rev1
        /// </summary>
        Imap
    }
}
